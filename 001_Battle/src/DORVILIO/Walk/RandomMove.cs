using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Wanders an object over the ground. It waits 2 to 4 seconds, then picks a ground point by
    /// casting a ray downward near its current position. If the point lies in the optional area, it
    /// walks there in a straight line at speed 5 and flips its x scale to face the direction of
    /// travel. On arrival it plays "Idle", or "Idle2" on every randomIdleNum-th arrival, and waits
    /// again.
    /// </summary>
    public class RandomMove : MonoBehaviour
    {
        public Animator animator;
        public RendererOrder order;
        public NoWalkArea area;
        private Vector3 targetPos;
        private Vector3 orginPos;
        public float yoffset = 0.3f;
        public int randomIdleNum = 3;
        private float speed = 5f;
        private bool isWalking;
        private float curTime;
        private float moveTime;

        /// <summary>
        /// Time since the last arrival; it resets only on arrival, so it stays past the wait while
        /// walking.
        /// </summary>
        private float randTime;
        private float randTargetTime;
        /// <summary>
        /// Arrivals since the last "Idle2". With randomIdleNum 3, arrivals 1 and 2 play "Idle" and
        /// arrival 3 plays "Idle2" and resets the count.
        /// </summary>
        private int curRandomIdleNum;
        void Start()
        {
            isWalking = false;
            targetPos = transform.position;
            orginPos = targetPos;

            randTime = 0;
            MakeRandTargetTime();
        }

        void MakeRandTargetTime()
        {
            randTargetTime = Random.Range(2f, 4f);
        }

        void Update()
        {
            randTime += Time.deltaTime;
            // While waiting, neither walking nor picking a target happens.
            if (randTime < randTargetTime) return;
            if (isWalking)
            {
                curTime += Time.deltaTime;
                // Vector3.Lerp clamps its t at 1, and the step below snaps to the target once the
                // time runs out.
                transform.position = Vector3.Lerp(orginPos, targetPos, curTime / moveTime);

                if (curTime > moveTime)
                {
                    isWalking = false;
                    orginPos = targetPos;
                    transform.position = targetPos;
                    curRandomIdleNum++;
                    if (curRandomIdleNum >= randomIdleNum)
                    {
                        ani_idle();
                        curRandomIdleNum = 0;
                    }
                    else
                    {
                        ani_idle("Idle");
                    }
                    randTime = 0;
                    MakeRandTargetTime();
                }
            }
            else
            {
                Vector3 o;
                // insideUnitCircle returns any point in the unit disc, so the offset lies within a
                // radius drawn between 2 and 5 and can be shorter than 2.
                var pxz = Random.insideUnitCircle * Random.Range(2f, 5f);
                o.x = pxz.x;
                o.z = pxz.y;
                // Starting 5 units above the object lets the downward ray reach ground that is
                // higher or lower than it.
                o.y = 5f;

                o = transform.position + o;

                Ray ray = new Ray(o, Vector3.down);

                Debug.DrawRay(ray.origin, ray.direction, Color.green);

                RaycastHit hit;
                // On a miss, or a target outside the area, nothing changes and a new point is
                // tried on the next frame.
                if (Physics.Raycast(ray, out hit))
                {
                    targetPos = hit.point + Vector3.up * yoffset;

                    if (area != null && !area.IsArea(targetPos)) { return; }

                    // Moving toward lower x sets scale x to -y; any other direction sets it to +y.
                    if (targetPos.x - orginPos.x < 0)
                    {
                        var vec = transform.localScale;
                        vec.x = vec.y * -1;
                        transform.localScale = vec;
                    }
                    else
                    {
                        var vec = transform.localScale;
                        vec.x = vec.y;
                        transform.localScale = vec;
                    }

                    // Travel time is distance over speed: a target 4 units away takes 0.8 seconds.
                    moveTime = Vector3.Distance(orginPos, targetPos) / speed;
                    curTime = 0;
                    if (!isWalking)
                    {
                        ani_walk();
                    }
                    isWalking = true;
                    orginPos = transform.position;
                }
            }

        }

        void ani_idle(string _action = "Idle2")
        {
            animator.PlayInFixedTime(_action);
        }

        void ani_walk()
        {
            animator.PlayInFixedTime("Run");
        }

    }
}
