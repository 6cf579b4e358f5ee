/*
 * Moves a camera after a PersonModel along x, pulls it along z by the target's distance from x =
 * 0, and sets which way it faces. Start caches the transform and the starting position, which
 * every Style_ method reads, so Start must run before any of them. The base Update is empty, and a
 * subclass calls one Style_ method per frame, as CameraFollowA does with Style_LRRL3. isLimit,
 * backupLookPos, limitType and tempTargetX carry over between frames. The clamped styles use them
 * to hold the facing while x is clamped and, in Style_LRRL and Style_LRRL3, to ease it back
 * afterwards.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    //摄像机跟随,
    public class CameraFollow : MonoBehaviour
    {
        /// <summary>
        /// Lerp rate for position: each frame the camera covers deltaTime × speedscale of the
        /// remaining gap. For example, 1/60 × 20 is about 0.33 of the gap. At 1 or more, Lerp
        /// clamps the fraction and the camera snaps to the target.
        /// </summary>
        public float speedscale = 20f;
        /// <summary>
        /// z offset added per unit of the target's |x|. With x = ±10 and 0.23, the camera target
        /// moves 2.3 away from the starting z before distance scales it.
        /// </summary>
        public float sfscale = 0.23f;
        public PersonModel targetObject;
        /// <summary>
        /// Lead factor used only by Style_LRR, where camera x = target x × (1 + this).
        /// </summary>
        public float camOffsetXScale = 0.7f;
        /// <summary>
        /// Multiplies the whole target z, starting z included, so a value of 1 leaves it unchanged.
        /// </summary>
        public float distance = 1f;
        /// <summary>
        /// Height added to the look point in Style_Roll, Style_LRRL and Style_LRRL2.
        /// </summary>
        public float lookatoffset = 5f;
        /// <summary>
        /// Clamp for camera x in the LRRL styles, with x as the minimum and y as the maximum. The
        /// default of (5, 5) pins camera x at 5.
        /// </summary>
        public Vector2 xrange = new Vector2(5f, 5f);
        /// <summary>
        /// Pitch in degrees forced onto the camera after the look step in the LRR and LRRL styles,
        /// so only yaw and roll come from LookAt.
        /// </summary>
        public float lookXR;
        /// <summary>
        /// Lead factor for the LRRL styles, where camera x = target x × (1 + this). For example, 10
        /// × 1.7 = 17 before clamping.
        /// </summary>
        public float targetPosX = 0.7f;
        
        /// <summary>
        /// Which xrange edge clamped the camera this frame. Style_LRRL and Style_LRRL2 reset it to
        /// None at the start of each call.
        /// </summary>
        private LimitType limitType;
        private float rolly;
        private Transform transf;
        private Vector3 targetPos;
        /// <summary>
        /// Starting position saved by Start, whose z is the base that sfscale and distance adjust.
        /// </summary>
        private Vector3 orginPos;
        /// <summary>
        /// Set on a clamped frame and cleared only once the facing has eased back, so it stays set
        /// after the clamp itself ends.
        /// </summary>
        private bool isLimit;
        private Vector3 backupLookPos;
        private float tempTargetX;
        /// <summary>
        /// Rotation easing rate for Style_LRRL3. At 60 fps the camera closes about 1/60 of the
        /// remaining turn each frame.
        /// </summary>
        private float deltaTimePar = 1f;

        #region Unity回调
        private void Start()
        {
            this.transf = base.transform;
            this.orginPos = this.transf.position;
            this.limitType = LimitType.None;
            this.isLimit = false;
        }
        /// <summary>
        /// Turns the camera deltaTime × timescale of the way from its current rotation toward the
        /// rotation that takes vec1 onto vec2.
        /// </summary>
        private Quaternion roll(Vector3 vec1, Vector3 vec2, float timescale)
        {
            return Quaternion.Lerp(this.transf.transform.rotation, Quaternion.FromToRotation(vec1, vec2), Time.deltaTime * timescale);
        }
        /// <summary>
        /// Follows with a fixed lead of half the target's x, and looks at the target raised by
        /// lookatoffset, with no pitch override.
        /// </summary>
        private void Style_Roll()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            // For example, a target x of 4 gives a camera x of 6.
            this.targetPos.x = this.targetObject.transform.position.x + this.targetObject.transform.position.x * 0.5f;
            // For example, a starting z of −10, a target x of 10 and an sfscale of 0.23 give −7.7,
            // which distance then multiplies.
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
            this.transf.LookAt(this.targetObject.transform.position + Vector3.up * this.lookatoffset);
        }
        protected void Style_LRR()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            this.targetPos.x = this.targetObject.transform.position.x + this.targetObject.transform.position.x * this.camOffsetXScale;
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
            Vector3 position = this.targetObject.transform.position;
            this.transf.LookAt(position);
            // Keeps LookAt's yaw and roll but replaces its pitch with lookXR.
            Vector3 eulerAngles = this.transf.eulerAngles;
            eulerAngles.x = this.lookXR;
            this.transf.rotation = Quaternion.Euler(eulerAngles);
        }
        private void Style_LRRL()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            this.targetPos.x = this.targetObject.transform.position.x + this.targetObject.transform.position.x * this.targetPosX;
            this.limitType = LimitType.None;
            Vector3 vector = this.targetObject.transform.position + Vector3.up * this.lookatoffset;
            // On either edge the look point is saved and isLimit is set. No LookAt runs below on a
            // clamped frame, so the camera keeps its facing apart from the pitch.
            if (this.targetPos.x < this.xrange.x)
            {
                this.targetPos.x = this.xrange.x;
                this.limitType = LimitType.Left;
                this.backupLookPos = vector;
                this.isLimit = true;
            }
            if (this.targetPos.x > this.xrange.y)
            {
                this.targetPos.x = this.xrange.y;
                this.limitType = LimitType.Right;
                this.backupLookPos = vector;
                this.isLimit = true;
            }
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
            if (this.limitType == LimitType.None)
            {
                if (this.isLimit)
                {
                    // Once the clamp ends, the saved look point moves 5 × deltaTime of the way
                    // toward the live one each frame, turning the camera gradually. When the two
                    // are within 0.1 units, direct LookAt takes over, and the remaining distance
                    // is logged on every frame of this phase.
                    this.backupLookPos = Vector3.Lerp(this.backupLookPos, vector, Time.deltaTime * 5f);
                    this.transf.LookAt(this.backupLookPos);
                    if (Vector3.Distance(this.backupLookPos, vector) < 0.1f)
                    {
                        this.isLimit = false;
                    }
                    Debug.Log("limit : " + Vector3.Distance(this.backupLookPos, vector));
                }
                else
                {
                    this.transf.LookAt(vector);
                }
            }
            Vector3 eulerAngles = this.transf.eulerAngles;
            eulerAngles.x = this.lookXR;
            this.transf.rotation = Quaternion.Euler(eulerAngles);
        }
        /// <summary>
        /// Clamps like Style_LRRL but has no easing. Clamped frames record tempTargetX, and a full
        /// LookAt runs whenever no edge clamps.
        /// </summary>
        private void Style_LRRL2()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            this.targetPos.x = this.targetObject.transform.position.x + this.targetObject.transform.position.x * this.targetPosX;
            // Reset on every call, so the switch below only sees a clamp found in this same call,
            // with tempTargetX just read from the current target x.
            this.limitType = LimitType.None;
            Vector3 vector = this.targetObject.transform.position + Vector3.up * this.lookatoffset;
            if (this.targetPos.x < this.xrange.x)
            {
                this.targetPos.x = this.xrange.x;
                this.limitType = LimitType.Left;
                this.backupLookPos = vector;
                this.tempTargetX = this.targetObject.transform.position.x;
            }
            if (this.targetPos.x > this.xrange.y)
            {
                this.targetPos.x = this.xrange.y;
                this.limitType = LimitType.Right;
                this.backupLookPos = vector;
                this.tempTargetX = this.targetObject.transform.position.x;
            }
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
            if (this.limitType == LimitType.None)
            {
                this.transf.LookAt(vector);
            }
            else
            {
                switch (this.limitType)
                {
                    case LimitType.Left:
                        if (this.targetObject.transform.position.x > this.tempTargetX)
                        {
                            this.transf.LookAt(vector);
                        }
                        break;
                    case LimitType.Right:
                        if (this.targetObject.transform.position.x < this.tempTargetX)
                        {
                            this.transf.LookAt(vector);
                        }
                        break;
                }
            }
            Vector3 eulerAngles = this.transf.eulerAngles;
            eulerAngles.x = this.lookXR;
            this.transf.rotation = Quaternion.Euler(eulerAngles);
        }
        /// <summary>
        /// Clamps like Style_LRRL, but after a clamp it eases the rotation itself back toward the
        /// target instead of easing a look point.
        /// </summary>
        protected void Style_LRRL3()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            this.targetPos.x = this.targetObject.transform.position.x + this.targetObject.transform.position.x * this.targetPosX;
            bool flag = false;
            // Looks at the target's own position without lookatoffset, unlike Style_LRRL.
            Vector3 position = this.targetObject.transform.position;
            if (this.targetPos.x < this.xrange.x)
            {
                this.targetPos.x = this.xrange.x;
                flag = true;
                this.isLimit = true;
                this.backupLookPos = position;
            }
            if (this.targetPos.x > this.xrange.y)
            {
                this.targetPos.x = this.xrange.y;
                flag = true;
                this.isLimit = true;
                this.backupLookPos = position;
            }
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
            if (!flag)
            {
                // After a clamp ends, the rotation closes deltaTimePar × deltaTime of the
                // remaining turn each frame, and hands over to direct LookAt once it is within 0.5
                // degrees.
                if (this.isLimit)
                {
                    Quaternion b = Quaternion.LookRotation(this.targetObject.transform.position - this.transf.position);
                    this.transf.rotation = Quaternion.Lerp(this.transf.rotation, b, Time.deltaTime * this.deltaTimePar);
                    if (Quaternion.Angle(this.transf.rotation, b) < 0.5f)
                    {
                        this.isLimit = false;
                    }
                }
                else
                {
                    this.transf.LookAt(position);
                }
            }
            Vector3 eulerAngles = this.transf.eulerAngles;
            eulerAngles.x = this.lookXR;
            this.transf.rotation = Quaternion.Euler(eulerAngles);
        }
        private void Style_LR()
        {
            if (this.targetObject == null)
            {
                return;
            }
            float num = Mathf.Abs(this.targetObject.transform.position.x) * this.sfscale;
            this.targetPos = this.transf.position;
            // Tracks target x one to one, with no lead or clamp, and leaves rotation untouched.
            this.targetPos.x = this.targetObject.transform.position.x;
            this.targetPos.z = this.orginPos.z + num;
            this.targetPos.z *= this.distance;
            this.transf.position = Vector3.Lerp(this.transf.position, this.targetPos, Time.deltaTime * this.speedscale);
        }
        /// <summary>
        /// Left empty; a subclass supplies its own Update that calls one of the styles.
        /// </summary>
        private void Update()
        {
        }
        #endregion
    }
}
