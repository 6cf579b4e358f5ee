/*
 * Pulls targets toward a center point on each physics step for a limited time after an optional
 * delay, then destroys or deactivates its own object. FixedUpdate advances currentTime and calls
 * CheckPullIn, which takes targets either from the LockTarget array or from owner.GetHitTargets,
 * skips some of them, and builds a force for each one from pullInForce. That force is scaled down
 * or clamped near the center and a clone of it goes to the target's ApplyForce; CheckActive then
 * ends the lifetime. The targets pulled in the latest pass stay in lastHit so their forces can be
 * reset on destroy. Separately, the trigger-test callbacks keep the hitTargets and
 * blockableTargets maps filled from HurtTrigger colliders.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.ootii.Physics;
using Battle.Enum;
using DG.Tweening;
using LitJson;
using UnityEngine;

namespace Battle
{
    public class PullInController : MonoBehaviour, IOnTriggerTest
    {
        /// <summary>
        /// 当前持有者
        /// </summary>
        public IHit owner;

        /// <summary>
        /// 被拉取者
        /// </summary>
        public IHit[] LockTarget;
        
        /// <summary>
        /// 施放不检测方式
        /// </summary>
        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.Target;

        /// <summary>
        /// 拉取是否设置为锁定对象
        /// </summary>
        public bool setHitLockTarget;
        /// <summary>
        /// 拉取时的被拉取对象是否设置拉取者
        /// </summary>
        public bool setPullInOwner;
        /// <summary>
        /// 此目标状态的持续时间 DOTween
        /// <summary>
        public float duration = 0.02f;
        /// <summary>
        /// 延迟时间
        /// </summary>
        public float delayTime;

        /// <summary>
        /// 偏移疑点
        /// </summary>
        public Transform pullInCenter;
        
        public bool useForceDirY;
        public bool useForceDirection;
        public Vector3 forcePosOffset;
        public float gravityScale = 1;
        
        /// <summary>
        /// 拉取目标一定距离时 停止拉取
        /// </summary>
        public bool useStopDistance = true;
        /// <summary>
        /// 拉取的距离
        /// </summary>
        public float stopDistance = 0.1f;
        /// <summary>
        /// 拉取的力
        /// </summary>
        public Force pullInForce = new Force();
        

        /// <summary>
        /// Set only when setHitLockTarget is on; later passes then pull only this target, for as
        /// long as its transform exists and it reports this object through IsLockPullInOwner.
        /// </summary>
        protected IHit hitLockTarget;

        /// <summary>
        /// 存储击中对象 Hit类型  可阻挡FwUIIndicator 但不另算攻击力
        /// <summary>
        protected Dictionary<IHit, OnTriggerTest> _hitTargets = new Dictionary<IHit, OnTriggerTest>();

        /// <summary>
        /// 存储击中对象 BlockableHit 可阻挡FwUIIndicator 且另算攻击力
        /// <summary>
        protected Dictionary<IHit, OnTriggerTest> _blockableTargets = new Dictionary<IHit, OnTriggerTest>();

        /// <summary>
        /// Seconds of fixed steps since the last enable, compared with delayTime to start pulling
        /// and with duration + delayTime to end.
        /// </summary>
        protected float currentTime;
        //自动销毁
        public bool autoDestroy = true;
        /// <summary>
        /// When this and autoDestroy are both on, each target pulled in the last pass gets
        /// ApplyForce(null, true, true, true) just before the object is destroyed.
        /// </summary>
        public bool resetForceOndestroy;
        /// <summary>
        /// Targets pulled in the most recent CheckPullIn pass; it is cleared at the start of each
        /// pass, so it never holds targets from older steps.
        /// </summary>
        public List<IHit> lastHit = new List<IHit>();
        
        #region Properties

        public Transform m_Transform { get; protected set; }
        public Dictionary<IHit, OnTriggerTest> hitTargets
        {
            get { return _hitTargets; }
        }
        public Dictionary<IHit, OnTriggerTest> blockableTargets
        {
            get { return _blockableTargets; }
        }
        #endregion


        /// <summary>
        /// Makes the object follow target at a fixed world offset; both Update and FixedUpdate copy
        /// the position, and a null target stops the following.
        /// </summary>
        public void SetTarget(Transform target, Vector3 offset)
        {
            m_Target = target;
            m_TargetPositionOffset = offset;
        }

        private void OnEnable()
        {
            // Restarts the delay and the lifetime when a controller deactivated by CheckActive is
            // enabled again.
            currentTime = 0;
        }

        void OnDisable()
        {
            // New maps are assigned instead of clearing the old ones, so anything still holding
            // the maps from hitTargets or blockableTargets keeps the old contents, and the next
            // enable starts with empty maps.
            _blockableTargets = new Dictionary<IHit, OnTriggerTest>();
            _hitTargets = new Dictionary<IHit, OnTriggerTest>();
        }
        
        void Awake()
        {
            m_Transform = transform;
            // With no center assigned, the pull aims at this object's own transform.
            if (pullInCenter == null)
            {
                pullInCenter = m_Transform;
            }
            // Passing true also finds inactive children; every Rigidbody2D found is set never to
            // sleep.
            var rigids = transform.GetComponentsInChildren<Rigidbody2D>(true);
            for (var i = 0;i < rigids.Length; i++)
            {
                rigids[i].sleepMode = RigidbodySleepMode2D.NeverSleep;
            }
        }

        private Transform m_Target;
        private Vector3 m_TargetPositionOffset = Vector3.zero;
        protected void Update()
        {
            if (m_Target != null)
            {
                m_Transform.position = m_Target.position + m_TargetPositionOffset;
            }
        }
       
        
        public void CheckActive()
        {
            // Example with a fixed step of 0.02, duration 0.02 and delayTime 0: after one step
            // currentTime is 0.02, which is not greater, so the pull runs on a second step and the
            // object ends after that step.
            if (currentTime > duration + delayTime)
            {
                if (autoDestroy)
                {
                    ResetForceOnDestroy();
                    Destroy(gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Called when [fixed update].
        /// </summary>
        protected void FixedUpdate()
        {
            if (m_Target != null)
            {
                m_Transform.position = m_Target.position + m_TargetPositionOffset;
            }
            // Time advances before the pull, so on the first step currentTime already equals
            // fixedDeltaTime when it is compared with delayTime.
            currentTime += Time.fixedDeltaTime;
            CheckPullIn();
            // This runs after CheckPullIn, so the step that crosses the end time still pulls once
            // before the object is removed.
            CheckActive();                
        }

        protected void ResetForceOnDestroy()
        {
            if (resetForceOndestroy)
            {
                // The paired decrement and increment leave i at 0, so each pass handles the first
                // element and then removes it until the list is empty.
                for (int i = 0; i < lastHit.Count; i--, i++)
                {
                    // Targets whose game object is gone are only removed, without ApplyForce.
                    if (lastHit[i] != null && lastHit[i].m_gameObject)
                    {
                        lastHit[i].ApplyForce(null, true, true, true);
                    }
                    lastHit.RemoveAt(i);
                }
            }
        }

        public void CheckPullIn()
        {
            // Nothing is pulled until owner is assigned and delayTime has elapsed; CheckActive
            // still runs, so a controller without an owner simply times out.
            if (owner == null || currentTime < delayTime)
            {
                return;
            }
            if (lastHit.Count > 0)
            {
                lastHit.Clear();
            }
            // With no locked target, or one whose transform is gone, targets are searched again;
            // otherwise only the locked target is handled.
            if (hitLockTarget == null || !hitLockTarget.m_transform)
            {
                IHit[] _arr = null;
                // The LockTarget flag selects the preset LockTarget array instead of asking the
                // owner for targets.
                if ((getTargetType & GetTargetType.LockTarget) != 0)
                    _arr = LockTarget;
                else
                    _arr = owner.GetHitTargets(this, getTargetType);

                for (int i = 0; i < _arr.Length; i++)
                {
                    RoleBase _role = _arr[i] as RoleBase;
                    // The as cast yields null for a target that is not a RoleBase, and reading
                    // realSteelBody then throws into the empty catch, so only RoleBase targets
                    // with realSteelBody set are skipped.
                    try
                    {
                        if(_role.realSteelBody)
                            continue;
                    }catch{}

                    // In this search a target that reports this object through IsLockPullInOwner
                    // is skipped, while the locked-target branch below pulls only when it does.
                    if (_arr[i].IsLockPullInOwner(gameObject))
                    {
                        continue;
                    }

                    CheckPullIn(_arr[i]);
                    if (setHitLockTarget)
                    {
                        hitLockTarget = _arr[i];
                    }
                    // Writes this object into the first slot of the target's LockPullInOwner when
                    // it already appears anywhere in that array or when setPullInOwner is on.
                    if (Array.Exists(_arr[i].LockPullInOwner, (x) => { return x == gameObject; }))
                    {
                        _arr[i].LockPullInOwner[0] = gameObject;
                    }
                    else if (setPullInOwner)
                    {
                        _arr[i].LockPullInOwner[0] = gameObject;
                    }
                    
                    lastHit.Add(_arr[i]);
                    // Once a target has been locked, the search stops, so only the first eligible
                    // target is pulled in that pass.
                    if (hitLockTarget != null && hitLockTarget.m_transform)
                        break;
                }
            }
            else
            {
                if (!hitLockTarget.IsLockPullInOwner(gameObject))
                {
                    return;
                }
                CheckPullIn(hitLockTarget);
                if (Array.Exists(hitLockTarget.LockPullInOwner, (x) => { return x == gameObject; }))
                {
                    hitLockTarget.LockPullInOwner[0] = gameObject;
                }
                else if (setPullInOwner)
                {
                    hitLockTarget.LockPullInOwner[0] = gameObject;
                }
                
                lastHit.Add(hitLockTarget);
            }
        }
        public void CheckPullIn(IHit ihit)
        {
            // The configured value is kept here and restored at the end, because the steps below
            // overwrite pullInForce.Value for each target.
            var tempF = pullInForce.Value;
            bool rx=false , ry=false;
            bool stop = false;
            if (useForceDirection)
            {
                var _center = pullInCenter.position;
                var pos = _center + forcePosOffset;
                // Without useForceDirY the reference point takes the target's y and z, so the pull
                // direction is purely horizontal; with it only z is matched and the pull can also
                // be vertical.
                if (!useForceDirY)
                {
                    pos.y = ihit.ActorCenter.y;
                    pos.z = ihit.ActorCenter.z;
                }
                else
                {
                    pos.z = ihit.ActorCenter.z;
                }
                // The direction runs from the reference point to the target, so a negative x in
                // the configured force pulls the target toward the center.
                var _forceDir = ihit.ActorCenter - pos;
                var _isForward = tempF.x > 0 ? false : true;
                // Example: with the target 2 units to the right and tempF (-10, 3, 0), the force
                // becomes (-10, 3, 0), pointing left toward the center plus the configured
                // vertical part.
                pullInForce.Value = _forceDir.normalized * (tempF.x) + new Vector3(0,tempF.y,0);
                // Near the center the force is scaled down by distance and the remaining distance
                // decides the case; with stopDistance 0 or useStopDistance off, the force is used
                // unchanged.
                if (useStopDistance && stopDistance > 0)
                {
                    var dist = _forceDir.magnitude;
                    if (dist <= stopDistance)
                    {
                        rx = ry = stop = true;
                        // Inside stopDistance the factor is at most 0.5 and all three flags are
                        // set; for example, stopDistance 0.1 and dist 0.05 give 0.05 / 0.2 = 0.25.
                        pullInForce.Value = pullInForce.Value * ( dist / (stopDistance * 2));
                    }
                    else if ((dist / stopDistance) < 3)
                    {
                        // Between one and three stop distances the factor runs from 1/3 up to 1;
                        // for example, dist 0.2 with stopDistance 0.1 gives 0.2 / 0.3, about 0.67.
                        pullInForce.Value = pullInForce.Value * (dist / (stopDistance * 3));
                    }
                    else if(_isForward)
                    { 
                        // Farther out, the velocity limit applies only when the force points
                        // toward the center, here when tempF.x is zero or negative.
                        LimitVelocity(ihit, pullInForce, pos, ref rx, ref ry,gravityScale);
                    }
                }
            }
            else
            {
                var _center = pullInCenter.position;
                var pos = _center + forcePosOffset;
                if (!useForceDirY)
                {
                    pos.y = ihit.ActorCenter.y;
                    pos.z = ihit.ActorCenter.z;
                }
                else
                {
                    pos.z = ihit.ActorCenter.z;
                }
                // The configured force is read in the center's local space and converted to world
                // space, scale included.
                pullInForce.Value = pullInCenter.TransformVector(tempF);
                var _forceDir = pullInForce.Value.normalized;
                var _nextPosDir = ihit.ActorCenter - pos;
                // Forward means the force opposes the vector from the reference point to the
                // target, that is, it points from the target back toward the center.
                var _isForward =Vector3.Dot(_forceDir, _nextPosDir.normalized) < 0 ? true : false;
                
                if (useStopDistance && stopDistance > 0)
                {
                    var dist = _nextPosDir.magnitude;
                    if (dist <= stopDistance)
                    {
                        rx = ry = stop = true;
                        pullInForce.Value = pullInForce.Value * (dist / (stopDistance * 2));
                    }
                    else if ((dist / stopDistance) < 3)
                    {
                        pullInForce.Value = pullInForce.Value * (dist / (stopDistance * 3));
                    }
                    else if(_isForward)
                    {
                        LimitVelocity(ihit, pullInForce, pos,ref rx, ref ry,gravityScale);
                    }
                }
            }

            Force f = null;
            // ApplyForce receives a clone, since pullInForce itself is reset to the configured
            // value right after.
            f = CloneObject.Clone(pullInForce) as Force;
            
            ihit.ApplyForce(f, rx, ry, stop);
            // The extra gravity scale used in the velocity prediction is also stored on the
            // target's stage object.
            ihit.m_stageObject.pullInGravityScale = gravityScale;
            pullInForce.Value = tempF;
        }

        /// <summary>
        /// 保证速度能正确跳到目标位置
        /// </summary>
        /// <param name="ihit"></param>
        /// <param name="pullInForce"></param>
        /// <param name="ownerPos"></param>
        public static void LimitVelocity(IHit ihit, Force pullInForce , Vector3 ownerPos,ref bool rx ,ref bool ry , float gravityScale)
        {
            // hPos is the vertical gap and vPos the horizontal gap to the reference point; when
            // useForceDirY is off, the caller has already set ownerPos.y to the target's y, so
            // hPos is 0 and the vertical force is always zeroed.
            var hPos = Mathf.Abs( ihit.ActorCenter.y - ownerPos.y);
            var vPos = Mathf.Abs(ihit.ActorCenter.x - ownerPos.x);
           
            // For each force mode the movement over one fixed step is predicted from the current
            // velocity, the force and, vertically, gravity; if it would overshoot the gap, the
            // target is eased toward ownerPos, that axis of the force is zeroed and its flag is
            // set.
            if (pullInForce.Type == ForceMode.Force)
            {
                if (hPos > 0.00001f)
                {
                    // Force mode: velocity times the step plus half the step times the
                    // acceleration from force over mass and gravity scaled by both the body's and
                    // this controller's gravity scale.
                    var v = Math.Abs(ihit.m_stageObject.m_rigidbody2d.velocity.y * Time.fixedDeltaTime +
                                     (0.5f * Time.fixedDeltaTime *
                                      ((pullInForce.Value.y / ihit.m_stageObject.m_rigidbody2d.mass) +
                                       (Physics2D.gravity.y * ihit.m_stageObject.m_rigidbody2d.gravityScale*gravityScale))));
                    if (v > hPos)
                    {
                        var spv = 0f;
                        // spv starts at 0 on each call, so SmoothDamp with a 0.05 smooth time over
                        // one fixed step moves y part of the way toward ownerPos rather than onto
                        // it.
                        ihit.m_transform.SetPositionY(Mathf.SmoothDamp(ihit.m_transform.position.y, ownerPos.y, ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        ry = true;
                        pullInForce.Value.y = 0;
                    }
                }
                else
                {
                    // A gap of at most 0.00001 counts as already reached.
                    pullInForce.Value.y = 0;
                    ry = true;
                }
                
                if (vPos > 0.00001f)
                {
                    // The horizontal prediction leaves out gravity.
                    var v = Math.Abs(ihit.m_stageObject.m_rigidbody2d.velocity.x * Time.fixedDeltaTime +
                                     (0.5f * Time.fixedDeltaTime * (pullInForce.Value.x / ihit.m_stageObject.m_rigidbody2d.mass)));
                    if (v > vPos)
                    {
                        var spv = 0f;
                        ihit.m_transform.SetPositionX(Mathf.SmoothDamp(ihit.m_transform.position.x, ownerPos.x, ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        rx = true;
                        pullInForce.Value.x = 0;
                    }
                }
                else
                {
                    rx = true;
                    pullInForce.Value.x = 0;
                }
            }
            else if (pullInForce.Type == ForceMode.Impulse)
            {
                if (hPos > 0.00001f)
                {
                    // Impulse mode adds the full force over mass to the velocity before scaling by
                    // one step.
                    var v = ihit.m_stageObject.m_rigidbody2d.velocity.y  +
                            (pullInForce.Value.y / ihit.m_stageObject.m_rigidbody2d.mass) +
                            (Physics2D.gravity.y * ihit.m_stageObject.m_rigidbody2d.gravityScale*gravityScale);
                    v = Mathf.Abs(v * Time.fixedDeltaTime);
                    if (v > hPos)
                    {
                        var spv = 0f;
                        ihit.m_transform.SetPositionY(Mathf.SmoothDamp(ihit.m_transform.position.y, ownerPos.y, ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        ry = true;
                        pullInForce.Value.y = 0;
                    }
                }
                else
                {
                    pullInForce.Value.y = 0;
                    ry = true;
                }

                if (vPos > 0.00001f)
                {
                    var v = ihit.m_stageObject.m_rigidbody2d.velocity.x  +
                            (pullInForce.Value.x / ihit.m_stageObject.m_rigidbody2d.mass);
                    v = Mathf.Abs(v * Time.fixedDeltaTime);
                    if (v > vPos)
                    {
                        var spv = 0f;
                        ihit.m_transform.SetPositionX(Mathf.SmoothDamp(ihit.m_transform.position.x, ownerPos.x, ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        rx = true;
                        pullInForce.Value.x = 0;
                    }
                }
                else
                {
                    rx = true;
                    pullInForce.Value.x = 0;
                }
            }
            else if (pullInForce.Type == ForceMode.VelocityChange)
            {
                if (hPos > 0.00001f)
                {
                    // VelocityChange mode adds the force value directly to the velocity, with no
                    // division by mass.
                    var v = ihit.m_stageObject.m_rigidbody2d.velocity.y+
                            (pullInForce.Value.y) +
                            (Physics2D.gravity.y * ihit.m_stageObject.m_rigidbody2d.gravityScale*gravityScale);
                    v = Mathf.Abs(v * Time.fixedDeltaTime);                    
                    if (v > hPos)
                    {
                        var spv = 0f;
                        ihit.m_transform.SetPositionY( Mathf.SmoothDamp(ihit.m_transform.position.y, ownerPos.y,ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        ry = true;
                        pullInForce.Value.y = 0;
                    }
                }
                else
                {
                    pullInForce.Value.y = 0;
                    ry = true;
                }
                
                if (vPos > 0.00001f)
                {
                    // Horizontal VelocityChange prediction: the current velocity plus the force
                    // value, times one fixed step.
                    var v = ihit.m_stageObject.m_rigidbody2d.velocity.x +
                            (pullInForce.Value.x);
                    v = Mathf.Abs(v * Time.fixedDeltaTime);
                    if (v > vPos)
                    {
                        var spv = 0f;
                        ihit.m_transform.SetPositionX(Mathf.SmoothDamp(ihit.m_transform.position.x, ownerPos.x, ref spv, 0.05f, float.PositiveInfinity, Time.fixedDeltaTime));
                        rx = true;
                        pullInForce.Value.x = 0;
                    }
                }
                else
                {
                    rx = true;
                    pullInForce.Value.x = 0;
                }
            }
        }


        #region OnTriggerTest interface
        /// <summary>
        /// Called when [trigger enter].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestEnter(OnTriggerTest owner, Collider other)
        {
            // Only colliders with a HurtTrigger that has an owner count; that owner is mapped to
            // the trigger test that reported it.
            HurtTrigger _other = other.GetComponent<HurtTrigger>();
            if (_other != null && _other.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        // A repeated enter overwrites the earlier reporting trigger for the same
                        // owner; trigger types other than Hit and Blockable are ignored.
                        _hitTargets[_other.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[_other.owner] = owner;
                        break;
                }
            }
        }

        /// <summary>
        /// Called when [trigger stay].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestStay(OnTriggerTest owner, Collider other)
        { }

        /// <summary>
        /// Called when [trigger exit].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestExit(OnTriggerTest owner, Collider other)
        {
            // Exit removes the owner from the map that matches the reporting trigger's type.
            HurtTrigger _other = other.GetComponent<HurtTrigger>();
            if (_other != null && _other.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(_other.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(_other.owner);
                        break;
                }
            }
        }

        /// <summary>
        /// Called when [trigger enter2 d].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
        {
            // The 2D callbacks fill the same maps as the 3D ones.
            HurtTrigger _other = other.GetComponent<HurtTrigger>();
            if (_other != null && _other.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets[_other.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[_other.owner] = owner;
                        break;
                }
            }
        }

        /// <summary>
        /// Called when [trigger stay2 d].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
        { }

        /// <summary>
        /// Called when [trigger exit2 d].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="other">The other.</param>
        public void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
        {
            // The 2D exit likewise removes the owner from the map that matches the trigger's type.
            HurtTrigger _other = other.GetComponent<HurtTrigger>();
            if (_other != null && _other.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(_other.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(_other.owner);
                        break;
                }
            }
        }
        #endregion

    }
}
