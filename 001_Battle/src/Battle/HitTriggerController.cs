/*
 * Moves a hit volume along with an optional followed transform, lets it expire, and applies its
 * hit to the targets chosen each physics step. FixedUpdate counts down the hit delay, advances the
 * active time and calls CheckHit(data), which picks targets through the owner and tests each one
 * with CheckHit(data, ihit). Per-target bookkeeping lives in data.hitGameObjectInfo: a hit-info
 * entry blocks repeat hits on a target until a delayed removal, and a hit-times count disables the
 * hit when it runs out. Trigger callbacks keep the hurt-trigger owners now overlapping, split into
 * hit and blockable sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Helpers;
using M;
using Battle.SObject;

namespace Battle
{
    public class HitTriggerController : MonoBehaviour, IOnTriggerTest
    {
        /// <summary>
        /// Source of the hit: supplies target queries and ordering, receives recoil force and
        /// OnHitInArm, and gives the push direction reference.
        /// </summary>
        public IHit owner;
        public Hit hit;
        public HitTriggerInfo hitTriggerInfo;
        /// <summary>
        /// Set in Awake; UpdateTargetPosition writes through it, so SetTarget needs Awake to have
        /// run first.
        /// </summary>
        public Transform m_Transform { get; protected set; }
        private Transform m_Target;
        private Vector3 m_TargetPositionOffset = Vector3.zero;
        /// <summary>
        /// When non-null and its transform is alive, CheckHit tests only this target instead of
        /// searching.
        /// </summary>
        protected IHit hitLockTarget;
        /// <summary>
        /// Used as the candidate list when the hit's getTargetType includes the LockTarget flag.
        /// </summary>
        public IHit[] LockTarget;
        public bool isChaos;
        /// <summary>
        /// Fixed-step seconds counted only once delayHit has run out; CheckActive compares it
        /// against duration.
        /// </summary>
        protected float activeTime;
        public StateTestHit_SObject data;


        /// <summary>
        /// Keyed by the hurt trigger's owner, valued by the sub-trigger that reported it; entering
        /// again overwrites, so each target appears at most once.
        /// </summary>
        protected Dictionary<IHit, OnTriggerTest> _hitTargets = new Dictionary<IHit, OnTriggerTest>();
        public Dictionary<IHit, OnTriggerTest> hitTargets { get { return _hitTargets; } }
        protected Dictionary<IHit, OnTriggerTest> _blockableTargets = new Dictionary<IHit, OnTriggerTest>();
        public Dictionary<IHit, OnTriggerTest> blockableTargets { get { return _blockableTargets; } }



        public void SetTarget(Transform target, Vector3 offset)
        {
            m_Target = target;
            m_TargetPositionOffset = offset;
            UpdateTargetPosition();
        }

        private void OnEnable()
        {
            // Reset so a re-enabled object gets its full duration again.
            activeTime = 0.0f;
            UpdateTargetPosition();
        }

        private void OnDisable()
        {
            // Only the blockable set is cleared here; _hitTargets keeps its entries across disable
            // and enable.
            _blockableTargets = new Dictionary<IHit, OnTriggerTest>();
        }

        void Awake()
        {
            m_Transform = base.transform;
        }

        protected void Update()
        {
            UpdateTargetPosition();
        }

        protected void FixedUpdate()
        {
            UpdateTargetPosition();
            // The delay counts down on the hitTriggerInfo object itself. With delayHit 0.05 and a
            // step of 0.02 it reads 0.03, 0.01, then -0.01, and activeTime starts growing on that
            // third step.
            if (hitTriggerInfo.delayHit > 0)
            {
                hitTriggerInfo.delayHit -= Time.fixedDeltaTime;
            }
            if (hitTriggerInfo.delayHit <= 0)
                activeTime += Time.fixedDeltaTime;
            CheckActive();


            // Only triggers with a positive duration test for hits here.
            if (hitTriggerInfo != null && hitTriggerInfo.duration > 0)
            {
                CheckHit(data);
            } 
        }

        protected void LateUpdate()
        {
            // Checked again each frame, so an end through hit.doEnd is noticed between physics
            // steps.
            CheckActive();
        }










        /// <summary>
        /// A duration of zero or less means the object lives until hit.doEnd is set; otherwise it
        /// lives until activeTime reaches duration, e.g. 0.5 s is 25 steps of 0.02 after the delay.
        /// </summary>
        protected void CheckActive()
        {
            if (hitTriggerInfo != null)
            {
                if (hitTriggerInfo.duration <= 0)
                {
                    if (hit != null && hit.doEnd)
                    {
                        Destroy(gameObject);
                    }
                }
                else if (activeTime >= hitTriggerInfo.duration)
                {
                    Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// The offset is added in world space and is not rotated with the target.
        /// </summary>
        protected void UpdateTargetPosition()
        {
            if (m_Target != null)
            {
                m_Transform.position = m_Target.position + m_TargetPositionOffset;
            }
        }







        /// <summary>
        /// Returns early when the hit is disabled, its total is used up, or it is still delayed;
        /// then tests either the locked target or a freshly chosen, ordered list.
        /// </summary>
        public void CheckHit(StateTestHit_SObject data)
        {
            if(data == null)
                return;
            if (hit.disabled)
            {
                return;
            }
            // A non-continuous hit is capped by its hit count over all targets; once reached, the
            // disabled flag stops every later call.
            if (!hit.continuousHit && data.hitGameObjectInfo.GetAllHitTimesInfo_Times(hit) >= hit.totalAllHits)
            {
                hit.disabled = true;
                return;
            }
            if (hitTriggerInfo.delayHit > 0)
            {
                return;
            }
            if (this.hitLockTarget == null || !this.hitLockTarget.m_transform)
            {
            	IHit[] targets;
                // getTargetType is a flag set, so LockTarget and LeastHp are tested by bitwise
                // AND.
                if ((this.hit.getTargetType & Battle.Enum.GetTargetType.LockTarget) != 0)
                {
                    targets = this.LockTarget;
                }
                else
                {
                    targets = this.owner.GetHitTargets(this,this.hit.getTargetType);
                    if(this.hit.isChaos){
                        // The return value is not assigned, so only changes made to the array
                        // itself take effect here, while the distance sort replaces the array.
                        this.owner.RandomTargets(targets);
                    }else{
                        targets = this.owner.SortByDistance(targets);
                    }
                    // The least-HP filter runs after ordering, on the already ordered list.
                    if ((this.hit.getTargetType & Battle.Enum.GetTargetType.LeastHp) != 0)
                    {
                        targets = this.owner.LeastHpTargets(targets);
                    }
                }

                for (int i = 0; i < targets.Length; i++)
                {
                    // Targets whose lock already names this hit are skipped in this search path.
                    if (targets[i].IsLockHitOwner(this.hit))
                    {
                        continue;
                    }
                    // With two or more candidates, HeroicPriority skips those with controlRole
                    // set; a lone candidate is still tested.
                    if(targets.Length >= 2 && this.hit.hitType == Battle.Enum.HitType.HeroicPriority 
                        && targets[i].Data.controlRole){
                        continue;
                    }
                    if (!this.CheckHit(data, targets[i]).isHit)
                    {
                        continue;
                    }
                    // Records only the first target that is actually hit as the owner's skill
                    // lock.
                    if (this.hit.lockFirstTarget)
                    {
                        this.owner.SkillLockTargets = new IHit[] { targets[i] };
                    }
                    data.isHit = true;
                    // Slot 0 of the target's LockHitOwner becomes this hit when the hit is already
                    // in that array or when lockHitOwner is set.
                    if (Array.Exists<object>(
                            targets[i].LockHitOwner,
                            (object x) => 
                            {
                                return x == this.hit;
                            }
                        ))
                    {
                        targets[i].LockHitOwner[0] = this.hit;
                    }
                    else if (this.hit.lockHitOwner)
                    {
                        targets[i].LockHitOwner[0] = this.hit;
                    }
                    // Rechecked after every success so the loop stops as soon as the total is
                    // reached.
                    if (!this.hit.continuousHit)
                    {
                        if (data.hitGameObjectInfo.GetAllHitTimesInfo_Times(hit) >= hit.totalAllHits)
                        {
                            this.hit.disabled = true;
                            return;
                        }
                    }

                    // Stops searching once a live lock target exists.
                    if (this.hitLockTarget != null && this.hitLockTarget.m_transform)
                    {
                        break;
                    }
                }
            }
            else if (!this.hitLockTarget.IsLockHitOwner(this.hit))
            {
                if (this.CheckHit(data, this.hitLockTarget).isHit)
                {
                    data.isHit = true;
                }
                if (Array.Exists<object>(
                        this.hitLockTarget.LockHitOwner,
                        (object x) => 
                        {
                            return x == this.hit;
                        }
                    ))
                {
                    this.hitLockTarget.LockHitOwner[0] = this.hit;
                }
                else if (this.hit.lockHitOwner)
                {
                    this.hitLockTarget.LockHitOwner[0] = this.hit;
                }
            }
        }

        /// <summary>
        /// Returns a fresh result, unchanged, when the target is gone, has no hits left, or still
        /// has a hit-info entry from a recent hit.
        /// </summary>
        public GetHitResult CheckHit(StateTestHit_SObject data, IHit ihit)
        {
            GetHitResult result = new GetHitResult();
            if (ihit == null || !ihit.m_transform || data.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits <= 0)
            {
                return result;
            }
            float oldY = 0;
            if (data.hitGameObjectInfo.GetHitInfo(this.hit, ihit.m_stageObject, out oldY))
            {
                return result;
            }
            bool oldIsLandOnPlatform = false;
            bool oldLockMaxVelocityY = false;
            bool oldEndForce = false;
            // pushForce is rewritten for this target and restored afterwards, since the same Hit
            // object serves every target.
            Vector3 oldPushForce = this.hit.pushForce.Value;
            
            // The x of the stored pushForce becomes the push along the owner-to-target direction
            // and y stays vertical. Owner (0,0,0), target (3,4,0), pushForce (5,2,0): with
            // useForceDirY the direction is (0.6,0.8,0) and the push (3,6,0); without it y is
            // taken from the target, giving (1,0,0) and (5,2,0).
            if(this.hit.useForceDirection){
                Vector3 currentPos = this.owner.m_transform.position;
                if(!this.hit.useForceDirY){
                    currentPos.y = ihit.m_transform.position.y;
                    currentPos.z = ihit.m_transform.position.z;
                }else{
                    currentPos.z = ihit.m_transform.position.z;
                }
                Vector3 forDirection = (ihit.m_transform.position - (currentPos + this.hit.useForceDirPosOffset)).normalized;
                // An x of zero or less counts as a pull toward the owner, which gets its velocity
                // limited.
                bool isNegative = oldPushForce.x > 0?false:true;
                this.hit.pushForce.Value = forDirection * oldPushForce.x + new Vector3(0, oldPushForce.y, 0);
                
                if(isNegative){
                    PullInController.LimitVelocity(ihit, this.hit.pushForce, currentPos
                        , ref oldIsLandOnPlatform, ref oldLockMaxVelocityY, 1);
                }
            }else{
                // Otherwise the stored local pushForce is turned into world space by the owner's
                // transform.
                this.hit.pushForce.Value = this.owner.m_transform.TransformVector(oldPushForce);
            }
            if (this.hit.hitType == Battle.Enum.HitType.Hit || this.hit.hitType == Battle.Enum.HitType.OnlyTestHit || this.hit.hitType == Battle.Enum.HitType.NODamage || this.hit.hitType == Battle.Enum.HitType.HeroicPriority)
            {
                BoxCollider2D ownerCollider = this.owner.m_gameObject.GetComponent<BoxCollider2D>();
                // Damaging types report the hit position as the centre of the owner's
                // BoxCollider2D bounds.
                this.hit.hitPos = ownerCollider.bounds.center;
                result = ihit.GetHit(this.owner.m_stageObject, this.hit, ihit.m_transform.position, ihit.m_transform.rotation);
                if (result.isHit)
                {
                    // The clone is converted to world space and applied to the owner, leaving the
                    // stored force in local space.
                    com.ootii.Physics.Force clone = CloneObject.Clone(this.hit.appliedForce) as com.ootii.Physics.Force;
                    clone.Value = this.owner.m_transform.TransformVector(clone.Value);
                    owner.ApplyForce(clone, this.hit.resetPreviousX, this.hit.resetPreviousY, this.hit.resetPreviousZ);

                    if (this.hit.appliedForceOnce)
                    {
                        // Zeroing the stored force means later successful hits apply no force to
                        // the owner.
                        this.hit.appliedForce.Value = Vector3.zero;
                    }
                }
            }
            else if (this.hit.hitType == Battle.Enum.HitType.Help)
            {
                result = ihit.GetHelp(this.owner.m_stageObject, this.hit, ihit.m_transform.position, ihit.m_transform.rotation);
            }
            else if (this.hit.hitType == Battle.Enum.HitType.Buff)
            {
                result = ihit.GetBuff(this.owner.m_stageObject, this.hit, ihit.m_transform.position, ihit.m_transform.rotation);
            }
            this.hit.pushForce.Value = oldPushForce;
            if (result.isHit)
            {
                owner.OnHitInArm(this.hit);
            }
            // Hit and OnlyTestHit stop here on a miss; the other types go on to record the hit
            // even when it missed.
            if (this.hit.hitType == Battle.Enum.HitType.Hit || this.hit.hitType == Battle.Enum.HitType.OnlyTestHit)
            {
                if (!result.isHit)
                {
                    return result;
                }
            }
            // Records a hit-info entry that blocks this target until it is removed after
            // replaceTime; e.g. Small gives 0.1 s, and sizes not listed keep 0.3 s.
            if (this.hit.continuousHit || data.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits > 1)
            {
                float replaceTime = 0.3f;
                data.hitGameObjectInfo.SetHitInfo(this.hit, ihit.m_stageObject);
                if (this.hit.spaceBetweenHits == Battle.Enum.Sizes.Small)
                {
                    replaceTime = 0.1f;
                }
                else if (this.hit.spaceBetweenHits == Battle.Enum.Sizes.Medium)
                {
                    replaceTime = 0.3f;
                }
                else if (this.hit.spaceBetweenHits == Battle.Enum.Sizes.High)
                {
                    replaceTime = 0.7f;
                }
                else if (this.hit.spaceBetweenHits == Battle.Enum.Sizes.Custom)
                {
                    replaceTime = this.hit.customSpaceBetweenHits;
                }
                // Copied into locals so the delayed callback uses these values as they are now
                // instead of reading this component's fields later.
                Hit _delayHit = this.hit;
                IHit _opStageObject = ihit;
                HitStageObjectInfo _hitGameObjectInfo = data.hitGameObjectInfo;
                DelayActionManager.I.DelayAction(delegate
                {
                    _hitGameObjectInfo.RemoveHitInfo(_delayHit, _opStageObject.m_stageObject);
                }, replaceTime);
            }
            // Non-continuous hits always count against the target; continuous ones count only
            // while more than one hit remains. If the count reaches zero the whole hit is
            // disabled.
            if (!this.hit.continuousHit || data.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits > 1)
            {
                data.hitGameObjectInfo.SetHitTimesInfo(this.hit, ihit.m_stageObject);
                if (data.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits <= 0)
                {
                    this.hit.disabled = true;
                }
            }
            return result;

        }

        // 触发进入
        public void OnTriggerTestEnter(OnTriggerTest owner, Collider other)
        {
            // Only colliders with a HurtTrigger that has an owner are recorded, sorted by the
            // reporting sub-trigger's type; other types are ignored.
            var target = other.GetComponent<HurtTrigger>();
            if (target != null && target.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets[target.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[target.owner] = owner;
                        break;
                }
            }
        }

        // 触发维持
        public void OnTriggerTestStay(OnTriggerTest owner, Collider other)
        {
        }

        // 触发退出
        public void OnTriggerTestExit(OnTriggerTest owner, Collider other)
        {
            // Removal goes by target owner alone, so leaving any one sub-trigger of that type
            // drops the entry.
            var target = other.GetComponent<HurtTrigger>();
            if (target != null && target.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(target.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(target.owner);
                        break;
                }
            }
        }

        // 触发进入
        public void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
        {
            // Same handling as the 3D callback, feeding the same two dictionaries.
            var target = other.GetComponent<HurtTrigger>();
            if (target != null && target.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets[target.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[target.owner] = owner;
                        break;
                }
            }
        }

        // 触发维持
        public void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
        {
        }

        // 触发退出
        public void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
        {
            // Same handling as the 3D exit, removing from the same dictionaries.
            var target = other.GetComponent<HurtTrigger>();
            if (target != null && target.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(target.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(target.owner);
                        break;
                }
            }
        }
    }
}
