/*
 * Runs one spawned projectile effect. The spawner sets owner, targetsIHit, originalPData and
 * pData, then calls Initialize. Initialize launches a 2D or 3D rigidbody and builds a fresh Hit
 * from pData. FixedUpdate then calls DoUpdate every physics step, which homes and turns the body,
 * counts down the hit and block delays, and gathers targets from the owner or the locked list. It
 * runs CheckBlocking and CheckHit on those targets and fires child projectiles through ProcessPToP
 * and CreateP2P, which spawn and initialize further controllers the same way. Child trigger
 * callbacks fill the hit and blockable dictionaries and the ground flag, and ResetDataBeforePool
 * drops per-shot state before the pool reuses the object.
 */
using System;
using System.Collections.Generic;
using Battle.Enum;
using M;
using M.Effect;
using UnityEngine;
using DarkTonic.MasterAudio;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// Implements IOnTriggerTest to receive enter and exit callbacks from child OnTriggerTest
    /// components. Implements IResetDataBeforePool so a pooled instance loses the previous shot's
    /// data.
    /// </summary>
    public class ProjectileController : MonoBehaviour, IOnTriggerTest, IResetDataBeforePool
    {
        #region Variables

        /// <summary>
        /// 原始的Projectile資料
        /// </summary>
        [NonSerialized]
        public Projectile originalPData = null;

        /// <summary>
        /// 新做的pData
        /// 為了checkBlocking而需要動態新增的
        /// </summary>
        [NonSerialized]
        public Projectile pData = null;

        /// <summary>
        /// When set, CreateP2P copies its key into every child hit effect whose hitSoundKey is
        /// empty, but only for children that override hit effects.
        /// </summary>
        public DynamicGroupMasterAudioKey masterAudioKey;

        // 在Projectile施放時會呼叫到,當前owner單位
        [NonSerialized]
        /// <summary> 屬於哪一個Hit的 </summary>
        public IHit owner = null;

        /// <summary>
        /// Used in place of owner queries when getTargetType includes the LockTarget flag.
        /// CreateP2P hands this array on to the children it spawns.
        /// </summary>
        [NonSerialized]
        /// <summary> Hit的拉着走目標 </summary>
        public IHit[] targetsIHit = null;

        /// <summary>
        /// Read by the homing step in DoUpdate. While pData.moveToPosition is false and this target
        /// is alive, its ActorCenter overwrites moveToPosition on every step.
        /// </summary>
        [NonSerialized]
        /// <summary> Hit的移動至目標 </summary>
        public IHit moveToTarget = null;

        /// <summary> Hit移動至位置 </summary>
        public Vector3 moveToPosition = Vector3.zero;

        /// <summary> GameObject物件 </summary>
        protected GameObject m_gameObject = null;

        /// <summary> Transform物件 </summary>
        protected Transform m_transform = null;

        // Projectile施放出去時會被拷貝一份出來送到projectile prefab做控制
        protected Hit hit = null;
        /// <summary>
        /// Launch vector taken from pData.speed. In 2D it is converted to world space by this
        /// transform; in 3D it stays local and is applied as a relative force.
        /// </summary>
        protected Vector3 movement = Vector3.zero;
        protected Vector3 directionVector = new Vector3(1, 0, 0);
        protected Rigidbody myRigidbody = null;
        protected Rigidbody2D myRigidbody2D = null;
        protected float spaceBetweenHits = 0.1f;
        /// <summary>
        /// Homing turn rate in degrees per second, overwritten from pData.angleSpeed in Initialize.
        /// </summary>
        protected float angleSpeed = 360;

        /// <summary>
        /// Origin for impact push direction, child spawn positions and parenting. Awake falls back
        /// to this transform when it is left unassigned.
        /// </summary>
        [SerializeField]
        protected Transform projectileCenter = null;

        /// <summary> 延遲多久判定打擊 </summary>
        [NonSerialized]
        public float delayHit = 0f;

        /// <summary> 延遲多久判定格擋 </summary>
        [NonSerialized]
        public float delayBlock = 0f;

        /// <summary>
        /// True while the launch impulse waits out pData.delayPhysics. DoUpdate skips homing and
        /// speed rotation while it is set.
        /// </summary>
        protected bool delayPhysic = false;
        /// <summary>
        /// Set by a 2D trigger entering a collider tagged "Ground" and cleared on exit. DoUpdate
        /// only acts on it for 2D projectiles.
        /// </summary>
        protected bool hitGround = false;
        /// <summary>
        /// Once lockFirstTarget has produced a successful hit, DoUpdate tests only this target
        /// until it is gone.
        /// </summary>
        protected IHit hitLockTarget = null;
        /// <summary>
        /// Marks homing as finished. After it is set, the steering block never runs again for this
        /// shot.
        /// </summary>
        protected bool isMoveToTarget = false;
        protected bool destory = false;

        /// <summary>
        /// Templates for child projectiles. Initialize clones them into currentP2PData, so
        /// casted2P, p2pCastingTimes and threshold changes are made on the copies rather than on
        /// the templates.
        /// </summary>
        [HideInInspector]
        public Projectile[] P2PData = new Projectile[0];
        protected Projectile[] currentP2PData = new Projectile[0];

        protected OnTriggerTest[] onTriggerTests = new OnTriggerTest[0];
        /// <summary>
        /// Records which targets have already been sent a block check, so CheckBlocking reaches
        /// each target at most once until the record is cleared.
        /// </summary>
        protected HitStageObjectInfo blockableStageObjectInfo = new HitStageObjectInfo();
        /// <summary>
        /// Filled by the trigger callbacks and keyed by the HurtTrigger's owner. A repeated enter
        /// overwrites the entry instead of adding a duplicate.
        /// </summary>
        protected Dictionary<IHit, OnTriggerTest> _hitTargets = new Dictionary<IHit, OnTriggerTest>();
        public Dictionary<IHit, OnTriggerTest> hitTargets => _hitTargets;
        // 這個地方透過每個不同主體記錄的話，就能知道主體是否受到傷害造成時間判斷
        protected HitStageObjectInfo hitGameObjectInfo = new HitStageObjectInfo();
        /// <summary>
        /// Negative infinity means the rigidbody's own gravityScale has not been captured yet. The
        /// first captured value is kept so a pooled reuse without ignoreGravity can restore it
        /// after an earlier shot set it to zero.
        /// </summary>
        protected float originalGravityScale = float.NegativeInfinity;
        protected Dictionary<IHit, OnTriggerTest> _blockableTargets = new Dictionary<IHit, OnTriggerTest>();
        public Dictionary<IHit, OnTriggerTest> blockableTargets => _blockableTargets;

        /// <summary>
        /// fullPathHash of the owner animator's layer 0 state, captured in Initialize and compared
        /// on each Update.
        /// </summary>
        private int curState = 0;
        private Animator _ownerAnimatior = null;

        #endregion Variables

        #region Initialization

        // Use this for initialization
        protected virtual void Awake()
        {
            m_gameObject = gameObject;
            m_transform = transform;

            // Passing true includes inactive children, so triggers that are switched on later are
            // still in the list.
            onTriggerTests = GetComponentsInChildren<OnTriggerTest>(true);
            
            // 如果projectile的center不指定，則預設為相同於目前的transform
            if (!projectileCenter)
            {
                projectileCenter = this.transform;
            }
            projectileCenter.SetPositionZ(0);
        }

        // Use this for initialization
        protected virtual void Start()
        {
        }

        /// <summary>
        /// 重Projectile的Component直接施放時，需要呼叫這個初始化牽引
        /// </summary>
        public virtual void Initialize()
        {
            // Rebuilt on every Initialize, so each shot starts from copies of the P2PData
            // templates rather than from state a previous shot left behind.
            currentP2PData = new Projectile[P2PData.Length];
            for (int i = 0; i < P2PData.Length; i++)
            {
                currentP2PData[i] = CloneObject.Clone(P2PData[i]) as Projectile;
            }

            // Triggers that do not set their own layer are moved to the "Hit" layer.
            LayerMask hitLayermask = LayerMask.NameToLayer("Hit");
            for (int i = 0; i < onTriggerTests.Length; i++)
            {
                if (!onTriggerTests[i].autoSetLayer)
                    onTriggerTests[i].SetTriggerLayer(hitLayermask);
            }

            // pData must already be assigned here; it is dereferenced without a check.
            if (pData.isPhysics2D)
            {
                // Reuses an existing Rigidbody2D or adds one, so a prefab does not need to carry
                // one.
                if (myRigidbody2D == null)
                    myRigidbody2D = GetComponent<Rigidbody2D>();
                if (myRigidbody2D == null)
                    myRigidbody2D = m_gameObject.AddComponent<Rigidbody2D>();

                myRigidbody2D.isKinematic = false;
                if (float.IsNegativeInfinity(originalGravityScale))
                {
                    originalGravityScale = myRigidbody2D.gravityScale;
                }
                
                // ignoreGravity zeroes the scale. Otherwise the captured original is restored, so
                // a zero left by an earlier pooled shot does not persist.
                if (pData.ignoreGravity)
                    myRigidbody2D.gravityScale = 0;
                else
                    myRigidbody2D.gravityScale = originalGravityScale;
                
                // Leftover velocity from a previous use is cleared before the new impulse is
                // added.
                myRigidbody2D.velocity = Vector3.zero;
                angleSpeed = pData.angleSpeed;
                // TransformVector applies rotation and scale. For example, speed (5,0,0) on an
                // object with x scale -1 becomes (-5,0,0), so mirrored projectiles fly the other
                // way.
                movement = transform.TransformVector(pData.speed);
                myRigidbody2D.WakeUp();

                if (pData.delayPhysics > 0)
                {
                    delayPhysic = true;
                    // The delayed impulse checks that the rigidbody still exists, since the object
                    // may be destroyed before the delay ends. delayPhysic stays true if it was
                    // destroyed.
                    M.BaseISingleton<DelayActionManager>.I.DelayAction(() =>
                    {
                        if (myRigidbody2D)
                        {
                            myRigidbody2D.AddForce(movement, ForceMode2D.Impulse);

                            delayPhysic = false;
                        }
                    }, pData.delayPhysics);
                }
                else
                {
                    // Impulse mode changes velocity by movement divided by mass.
                    myRigidbody2D.AddForce(movement, ForceMode2D.Impulse);
                }
            }
            else
            {
                if (myRigidbody == null)
                    myRigidbody = GetComponent<Rigidbody>();
                if (myRigidbody == null)
                    myRigidbody = m_gameObject.AddComponent<Rigidbody>();

                myRigidbody.isKinematic = false;
                myRigidbody.useGravity = pData.ignoreGravity ? false : true;
                myRigidbody.velocity = Vector3.zero;

                // In 3D the speed stays in local space. AddRelativeForce with VelocityChange
                // applies it along the rigidbody's own axes and ignores mass.
                movement = pData.speed;
                angleSpeed = pData.angleSpeed;
                myRigidbody.WakeUp();
                if (pData.delayPhysics > 0)
                {
                    delayPhysic = true;
                    M.BaseISingleton<DelayActionManager>.I.DelayAction(() =>
                    {
                        if (myRigidbody)
                        {
                            delayPhysic = false;
                            myRigidbody.AddRelativeForce(movement, ForceMode.VelocityChange);
                        }
                    }, pData.delayPhysics);
                }
                else
                {
                    myRigidbody.AddRelativeForce(movement, ForceMode.VelocityChange);
                }
            }

            // Copied into fields so DoUpdate can count them down. delayBlock is only reset when a
            // blockable area exists.
            delayHit = pData.delayHit;
            if (pData.blockableArea != null)
            {
                delayBlock = pData.blockableArea.delayTime;
            }

            // A new Hit for each Initialize. Hit records in hitGameObjectInfo and targets'
            // LockHitOwner slots are matched against this object, so a new shot does not inherit
            // the old shot's hit records.
            hit = new Hit();
            hit.id = pData.id;
            hit.hurtId = pData.hurtId;
            hit.buffId = pData.buffId;
            hit.hitType = pData.hitType;
            hit.getTargetType = pData.getTargetType;
            hit.spaceBetweenHits = pData.spaceBetweenHits;
            hit.customSpaceBetweenHits = pData.customSpaceBetweenHits;
            hit.totalHits = pData.totalHits;
            hit.totalAllHits = pData.totalAllHits;
            hit.continuousHit = pData.continuousHit;
            hit.hitAnimation = pData.hitAnimation;
            hit.hitStrength = pData.hitStrength;
            hit.groundHit = pData.groundHit;
            hit.airHit = pData.airHit;
            hit.downHit = pData.downHit;
            hit.overrideHitEffects = pData.overrideHitEffects;
            hit.hitEffects = pData.hitEffects;
            hit.resetPreviousXPush = pData.resetPreviousXPush;
            hit.resetPreviousYPush = pData.resetPreviousYPush;
            hit.resetPreviousZPush = pData.resetPreviousZPush;
            hit.useForceDirection = pData.useForceDirection;
            hit.useForceDirPosOffset = pData.useForceDirPosOffset;
            hit.useForceDirY = pData.useForceDirY;
            hit.pushForce = pData.pushForce;
            hit.lockFirstTarget = pData.lockFirstTarget;
            hit.lockHitOwner = pData.lockHitOwner;
            hit.isChaos = pData.isChaos;
            hit.isAirForce = pData.isAirForce;

            blockableStageObjectInfo.ClearHitInfo();
            isMoveToTarget = false;
            // Requires owner and a RoleBase on its stage object. The state hash captured here is
            // what Update compares against.
            if (pData.removeOnAnimationChange)
            {
                _ownerAnimatior = owner.m_stageObject.GetComponent<RoleBase>().animator;
                curState = _ownerAnimatior.GetCurrentAnimatorStateInfo(0).fullPathHash;
            }
        }

        #endregion Initialization

        #region Finalization

        #endregion

        #region Early Update

        protected virtual void FixedUpdate()
        {
            // All movement and hit logic runs at the fixed physics step, not per rendered frame.
            DoUpdate(Time.fixedDeltaTime);
        }

        protected virtual void Update()
        {
            // Once the owner's animator leaves the state it was in when the shot started, the
            // effect is destroyed through EffectManager.
            if (pData != null && pData.removeOnAnimationChange)
            {
                if (curState != _ownerAnimatior.GetCurrentAnimatorStateInfo(0).fullPathHash)
                {
                    M.Effect.EffectManager.I.DestroyEffect(gameObject, true);
                }
            }
        }

        #endregion Early Update

        #region Main Update

        protected virtual void DoUpdate(float deltaTime)
        {
            // hit is null before Initialize and after ResetDataBeforePool, so an idle pooled
            // instance does nothing here.
            if (hit == null)
            {
                return;
            }
            if (!delayPhysic && pData != null)
            {
                if (!isMoveToTarget && (pData.moveToTarget || pData.moveToPosition))
                {
                    // This local records whether a live target supplied the position on this step.
                    // The field with the same name marks homing as finished.
                    bool isMoveToTarget = false;
                    // A fixed moveToPosition is left as set by the spawner. Otherwise the position
                    // follows the target's current center.
                    if (!pData.moveToPosition && moveToTarget != null && moveToTarget.m_transform)
                    {
                        moveToPosition = moveToTarget.ActorCenter;
                        isMoveToTarget = true;
                    }

                    if (pData.isPhysics2D)
                    {
                        Vector3 position = moveToPosition;
                        position.z = this.m_transform.position.z;
                        Vector3 dir = position - this.m_transform.position;
                        // Steering continues while the target is at least sqrt(0.1), about 0.32
                        // units, away. Closer than that, or with nothing to home on, homing ends
                        // for good.
                        if ((isMoveToTarget || pData.moveToPosition) && dir.sqrMagnitude >= 0.1f)
                        {
                            // Maximum turn per step in radians. With angleSpeed 360 and a fixed
                            // step of 0.02 s this is 7.2 degrees, about 0.126 rad. It uses
                            // Time.fixedDeltaTime rather than the deltaTime argument.
                            float step = angleSpeed * Mathf.Deg2Rad * Time.fixedDeltaTime;
                            Vector3 newDir = Vector3.RotateTowards(myRigidbody2D.velocity.normalized, dir.normalized, step, 0);
                            Quaternion rot = Quaternion.FromToRotation(myRigidbody2D.velocity.normalized, newDir);

                            // Only the z component of the turn is applied. The velocity therefore
                            // rotates in the XY plane and keeps its speed.
                            myRigidbody2D.velocity = Quaternion.Euler(0, 0, rot.eulerAngles.z) * (Vector3)myRigidbody2D.velocity;
                        }
                        else
                        {
                            this.isMoveToTarget = true;
                        }
                    }
                }

                // Turns the body so its world right axis points along the velocity. This stops
                // once grounded unless overgoGround is set.
                if (pData.rotateBySpeed && (pData.overgoGround || !hitGround))
                {
                    if (pData.isPhysics2D)
                    {
                        Vector3 newPosition = new Vector3(myRigidbody2D.velocity.x, myRigidbody2D.velocity.y, 0);
                        // The rotation from the current world right axis to the velocity is
                        // applied on top of the existing rotation.
                        Quaternion quat = Quaternion.FromToRotation(m_transform.TransformVector(Vector3.right), newPosition);
                        Quaternion newRot = quat * m_transform.rotation;

                        myRigidbody2D.velocity = newPosition;
                        m_transform.rotation = newRot;
                    }
                }
            }

            // The block delay counts down separately. The hit delay return below blocks targeting,
            // child projectiles and ground handling for that step.
            if (this.delayBlock > 0)
                delayBlock -= deltaTime;

            if (this.delayHit > 0)
            {
                delayHit -= deltaTime;
                return;
            }

            // Self-targeted projectiles skip target testing entirely but still run child
            // projectiles and ground handling.
            if (this.hit.getTargetType != GetTargetType.Self)
            {
                if (this.hit.disabled)
                    return;

                // totalAllHits caps hits summed over all targets. For example, with a cap of 3,
                // the third counted hit disables a non-continuous hit on the next step.
                if (!this.hit.continuousHit && this.hitGameObjectInfo.GetAllHitTimesInfo_Times(this.hit) >= hit.totalAllHits)
                {
                    this.hit.disabled = true;
                    return;
                }

                // With a locked target, only it is tested. It is skipped while IsLockHitOwner
                // reports true for this hit, and on a lockHitOwner hit this hit is written into
                // its slot 0.
                if (hitLockTarget != null && hitLockTarget.m_transform)
                {
                    if (!hitLockTarget.IsLockHitOwner(this.hit))
                    {
                        CheckBlocking(hitLockTarget);
                        CheckHit(hitLockTarget);
                        if (this.hit.lockHitOwner)
                        {
                            hitLockTarget.LockHitOwner[0] = this.hit;
                        }
                    }
                }
                else if (this.owner != null)
                {
                    // Blockable targets are processed before hit targets, so a target gets its
                    // block check in the same step, ahead of the hit.
                    IHit[] blockableTargets = new IHit[0];
                    if ((this.hit.getTargetType & GetTargetType.LockTarget) != 0)
                    {
                        blockableTargets = this.targetsIHit ?? new IHit[0];
                    }
                    else
                    {
                        blockableTargets = this.owner.GetBlockableTargets(this, this.hit.getTargetType);
                    }

                    for (int i = 0; i < blockableTargets.Length; i++)
                    {
                        var ihit = blockableTargets[i];
                        CheckBlocking(ihit);
                    }

                    IHit[] hitTargets = new IHit[0];
                    if ((this.hit.getTargetType & GetTargetType.LockTarget) != 0)
                    {
                        hitTargets = this.targetsIHit ?? new IHit[0];
                    }
                    else
                    {
                        hitTargets = this.owner.GetHitTargets(this, this.hit.getTargetType);
                        // Chaos hands the list to owner.RandomTargets. Otherwise the list is
                        // replaced by owner.SortByDistance's result. Order matters because the
                        // loop can stop after the first hit that locks a target or reaches the
                        // total cap.
                        if (this.hit.isChaos)
                        {
                            this.owner.RandomTargets(hitTargets);
                        }
                        else
                        {
                            hitTargets = this.owner.SortByDistance(hitTargets);
                        }
                    }

                    for (int i = 0; i < hitTargets.Length; i++)
                    {
                        // Targets for which IsLockHitOwner reports true for this hit are skipped.
                        if (hitTargets[i].IsLockHitOwner(this.hit))
                            continue;

                        if (!CheckHit(hitTargets[i]).isHit)
                            continue;

                        if (this.hit.lockFirstTarget)
                        {
                            hitLockTarget = hitTargets[i];
                        }

                        // The hit goes into slot 0 of the target's LockHitOwner when it already
                        // appears in any slot there, or when lockHitOwner is set.
                        if (Array.Exists(hitTargets[i].LockHitOwner, x => x == this.hit))
                        {
                            hitTargets[i].LockHitOwner[0] = this.hit;
                        }
                        else if (hit.lockHitOwner)
                        {
                            hitTargets[i].LockHitOwner[0] = this.hit;
                        }
                            

                        // After a target is locked, no further targets are tried on this step.
                        if (hitLockTarget != null && hitLockTarget.m_transform)
                        {
                            break;
                        }
                        else if (!this.hit.continuousHit && this.hitGameObjectInfo.GetAllHitTimesInfo_Times(this.hit) >= hit.totalAllHits)
                        {
                            this.hit.disabled = true;
                            return;
                        }
                    }
                }
            }

            // Child projectiles are checked only after hit testing for this step.
            if (currentP2PData != null)
            {
                if (this.delayHit > 0)
                    return;

                for (int i = 0; i < currentP2PData.Length; i++)
                {
                    Projectile p2p = currentP2PData[i];

                    if (p2p == null || p2p.casted2P)
                        continue;

                    // Delay children fire the first time a step gets past delayHit. HitGroundDelay
                    // is offered on every grounded 2D step until its casting count runs out.
                    ProcessPToP(p2p, Projectile.P2PTriggerType.Delay);
                    if (hitGround && pData.isPhysics2D)
                    {
                        ProcessPToP(p2p, Projectile.P2PTriggerType.HitGroundDelay);
                    }
                }
            }

            if (hitGround && pData.isPhysics2D)
            {
                if (pData.destroyOnHitGround)
                {
                    // A ground impact effect is spawned at the center with the center's rotation
                    // when one is configured, before the projectile is destroyed.
                    if (pData.hitGroundPrefabVo.hasData)
                    {
                        EffectManager.I.RegisterAssetPool(pData.hitGroundPrefabVo);
                        EffectManager.I.Create(pData.hitGroundPrefabVo.id, this.projectileCenter.position, this.projectileCenter.rotation, 1f, true);
                    }
                    EffectManager.I.DestroyEffect(gameObject, true);
                }

                // 不能穿越, 加上地面反作用力
                if (pData != null && !pData.overgoGround)
                {
                    if (myRigidbody2D.velocity.y < 0)
                    {
                        myRigidbody2D.velocity = Vector2.zero;
                    }

                    myRigidbody2D.AddForce(Physics2D.gravity * -1 * myRigidbody2D.mass * myRigidbody2D.gravityScale, ForceMode2D.Force);
                }
            }
        }

        /// <summary>
        /// Sends the target's own CheckBlocking at most once per target while its record exists in
        /// blockableStageObjectInfo. Initialize clears those records. Nothing is sent while
        /// delayBlock is positive or the blockable area is inactive.
        /// </summary>
        public virtual void CheckBlocking(IHit ihit)
        {
            if (delayBlock > 0)
                return;
            if (pData == null || !pData.blockableArea.active)
                return;

            float hitFloat;
            if (!this.blockableStageObjectInfo.GetHitInfo(m_gameObject, ihit.m_stageObject, out hitFloat))
            {
                this.blockableStageObjectInfo.SetHitInfo(m_gameObject, ihit.m_stageObject);
                ihit.CheckBlocking(owner.m_stageObject, this.hit);
            }

        }

        /// <summary>
        /// Gates the target, spawns the impact effect and temporarily rewrites pushForce. It
        /// dispatches by hitType, restores the push, records the cooldown and hit count, then
        /// offers hit-based child projectile triggers. Early exits return a freshly constructed
        /// GetHitResult.
        /// </summary>
        public GetHitResult CheckHit(IHit ihit)
        {
            GetHitResult result = new GetHitResult();

            // 尚在延遲中無法判定
            if (delayHit > 0)
                return result;

            if (pData == null)
                return result;

            // 目標尚未被bind
            if (ihit == null || !ihit.m_transform)
                return result;

            // A target whose remaining count from GetHitTimesInfo is zero or below is rejected.
            if (this.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits <= 0)
                return result;

            float hitDelayTime = 0f;
            // A true result means the target still has a cooldown record. The delayed
            // RemoveHitInfo scheduled below clears it.
            if (this.hitGameObjectInfo.GetHitInfo(this.hit, ihit.m_stageObject, out hitDelayTime))
                return result;

            //判斷敵方所在位置創建影響特效
            Vector3 actorCenter = ihit.ActorCenter;

            // ActorCenter is a world position here, as in the homing code.
            Vector3 pos = actorCenter;
            // The target's rotation is passed to the hit call, while the impact effect uses this
            // projectile's rotation.
            Quaternion rot = ihit.m_transform.rotation;

            if (this.pData.impactPrefabVo.hasData)
            {
                EffectManager.I.RegisterAssetPool(pData.impactPrefabVo);
                // The impact effect appears at the target's center, and its 2D rotation is then
                // matched to this projectile's transform.
                var effect = EffectManager.I.Create(pData.impactPrefabVo.id, EffectManager.I.m_Transform, pos, this.transform.rotation, 1f, true);
                EffManagers.Process2dEffectRotation(effect.transform, this.m_transform);
            }

            //暫存原hit發射時的設定值
            Vector3 originalPushForce = this.hit.pushForce.Value;
            // 做出hit發射時的修改暫存，影響hit結果後恢復
            // 1. 這個hit發射時往那個方向打，並且帶入forceVector
            // 2. hit發射時的direction，例如水平向右或向左
            // 3. 先讀取目前傳入受傷目標的目標位置，取得本身飛射經過往目標後的方向vector

            if (this.hit.useForceDirection)
            {
                // Direction runs from the center to the target. Without useForceDirY the center
                // takes the target's y and z, so the push is horizontal. Example: center (0,2,0),
                // target (3,0,0), no offset, push (10,5,0) gives (10,5,0); a target at (-3,0,0)
                // gives (-10,5,0).
                Vector3 fromObj = projectileCenter.position;
                if (!this.hit.useForceDirY)
                {
                    fromObj.y = ihit.m_transform.position.y;
                    fromObj.z = ihit.m_transform.position.z;
                }
                else
                {
                    fromObj.z = ihit.m_transform.position.z;
                }
                Vector3 targetDir = (ihit.m_transform.position - (fromObj + this.hit.useForceDirPosOffset)).normalized;

                this.hit.pushForce.Value = (targetDir * originalPushForce.x) + new Vector3(0, originalPushForce.y, 0);
            }
            else
            {
                // Without direction mode the local push vector is transformed by the center's
                // rotation and scale, so a mirrored center pushes the other way.
                this.hit.pushForce.Value = projectileCenter.TransformVector(originalPushForce);
            }

            // Hit types matching none of these branches leave the result at its default.
            if (this.hit.hitType == HitType.Normal || this.hit.hitType == HitType.OnlyTestHit || this.hit.hitType == HitType.NODamage || this.hit.hitType == HitType.HeroicPriority)
            {
                result = ihit.GetHit(this.owner.m_stageObject, this.hit, pos, rot);
            }
            else if (this.hit.hitType == HitType.Help)
            {
                result = ihit.GetHelp(this.owner.m_stageObject, this.hit, pos, rot);
            }
            else if (this.hit.hitType == HitType.Buff)
            {
                result = ihit.GetBuff(this.owner.m_stageObject, this.hit, pos, rot);
            }

            // 還原原本發射的方向力道
            this.hit.pushForce.Value = originalPushForce;

            if (result.isHit) 
            {
                // The owner is notified only on a successful hit.
                owner.OnHitInArm(this.hit);
            }

            // Normal and OnlyTestHit stop on a miss. Help, Buff and other types go on to the
            // cooldown and count bookkeeping even when the result is not a hit.
            if (this.hit.hitType == HitType.Normal || this.hit.hitType == HitType.OnlyTestHit)
            {
                // 攻擊沒生效
                if (!result.isHit)
                {
                    return result;
                }
            }
            // A cooldown record blocks this target until the delay ends: Small 0.1 s, Medium 0.3
            // s, High 0.7 s, Custom the configured value, and 0.3 s otherwise. The locals pin this
            // shot's Hit and record object for the delayed removal, even if ResetDataBeforePool
            // replaces the fields.
            if (this.hit.continuousHit || this.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits > 1)
            {
                float waitTimeHit = 0.3f;
                this.hitGameObjectInfo.SetHitInfo(this.hit, ihit.m_stageObject);
                if (hit.spaceBetweenHits == Sizes.Small)
                {
                    waitTimeHit = 0.1f;
                }
                else if (hit.spaceBetweenHits == Sizes.Medium)
                {
                    waitTimeHit = 0.3f;
                }
                else if (hit.spaceBetweenHits == Sizes.High)
                {
                    waitTimeHit = 0.7f;
                }
                else if (hit.spaceBetweenHits == Sizes.Custom)
                {
                    waitTimeHit = this.hit.customSpaceBetweenHits;
                }
                Hit delayHit = this.hit;
                IHit opStageObject = ihit;
                var hitGameObjectInfo = this.hitGameObjectInfo;
                M.BaseISingleton<DelayActionManager>.I.DelayAction(() => hitGameObjectInfo.RemoveHitInfo(delayHit, opStageObject.m_stageObject), waitTimeHit);
            }

            // Hits are counted unless the hit is continuous with at most one remaining. When the
            // total reaches totalAllHits and destroyOnHitOver is set, the effect's lifetime is set
            // to zero.
            if (!this.hit.continuousHit || this.hitGameObjectInfo.GetHitTimesInfo(this.hit, ihit.m_stageObject).currentHits > 1)
            {
                this.hitGameObjectInfo.SetHitTimesInfo(this.hit, ihit.m_stageObject);
                if (this.hitGameObjectInfo.GetAllHitTimesInfo_Times(this.hit) >= this.hit.totalAllHits && this.pData.destroyOnHitOver)
                {
                    var effController = transform.GetComponent<EffectController>();
                    if (effController)
                    {
                        effController.SetLifeTime(0f);
                    }
                }
            }


            // Hit-based child triggers are offered after every successful Normal or OnlyTestHit
            // hit, and after every dispatch of the other hit types.
            if (currentP2PData != null)
            {
                for (int i = 0; i < currentP2PData.Length; i++)
                {
                    Projectile p2p = currentP2PData[i];

                    if (p2p == null || p2p.casted2P)
                        continue;

                    ProcessPToP(p2p, Projectile.P2PTriggerType.FirstHitTargetDealy);
                    ProcessPToP(p2p, Projectile.P2PTriggerType.HitTargetDelay);
                    ProcessPToP(p2p, Projectile.P2PTriggerType.HitTargetTimes);
                    ProcessPToP(p2p, Projectile.P2PTriggerType.HitAnyDelay);
                }
            }

            return result;
        }

        /// <summary>
        /// Acts only when the offered trigger type matches the child's own type. Delay types
        /// schedule spawns, while HitTargetTimes spawns at once when hit-count thresholds are
        /// reached.
        /// </summary>
        public virtual void ProcessPToP(Projectile p2p, Projectile.P2PTriggerType triggerType)
        {
            if (triggerType == p2p.p2pTriggerType)
            {
                if (p2p.p2pTriggerType == Projectile.P2PTriggerType.Delay)
                {
                    // Delay fires once and schedules one spawn per castingTimes entry. For
                    // example, {0, 0.5} gives two children, at 0 s and 0.5 s.
                    p2p.casted2P = true;
                    for (int i = 0; i < p2p.castingTimes.Length; i++)
                    {
                        // Owner, data and targets are captured now for the delayed spawn.
                        // CreateP2P still runs on this controller, so positions come from where
                        // projectileCenter is when the delay ends.
                        Projectile _p2p = p2p;
                        IHit _owner = this.owner;
                        Projectile _pData = this.pData;
                        IHit[] _targetsIHit = this.targetsIHit;
                        M.BaseISingleton<DelayActionManager>.I.DelayAction(() =>
                        {
                            this.CreateP2P(_owner, _p2p, _pData, _targetsIHit);
                        }, p2p.castingTimes[i]);
                    }
                }
                else if (p2p.p2pTriggerType == Projectile.P2PTriggerType.HitTargetDelay || p2p.p2pTriggerType == Projectile.P2PTriggerType.HitAnyDelay || p2p.p2pTriggerType == Projectile.P2PTriggerType.FirstHitTargetDealy || p2p.p2pTriggerType == Projectile.P2PTriggerType.HitGroundDelay)
                {
                    // Each matching event uses one casting; the child is marked cast at zero. For
                    // example, count 2 with delays {0.2}: the first event schedules one spawn and
                    // leaves 1, and the second schedules another and marks it cast.
                    p2p.p2pCastingTimes--;
                    if (p2p.p2pCastingTimes <= 0)
                    {
                        p2p.casted2P = true;
                    }
                    for (int i = 0; i < p2p.p2pDelayTriggerTime.Length; i++)
                    {
                        Projectile _p2p = p2p;
                        IHit _owner = this.owner;
                        Projectile _pData = this.pData;
                        IHit[] _targetsIHit = this.targetsIHit;
                        M.BaseISingleton<DelayActionManager>.I.DelayAction(() =>
                        {
                            this.CreateP2P(_owner, _p2p, _pData, _targetsIHit);
                        }, p2p.p2pDelayTriggerTime[i]);
                    }
                }
                else if (p2p.p2pTriggerType == Projectile.P2PTriggerType.HitTargetTimes)
                {
                    // Each threshold at or below the total hit count spawns one child at once and
                    // is set to -1 so it never fires again. For example, {2,4} at total 2 spawns
                    // once and stays uncast, then spawns again at 4 and is marked cast.
                    bool triggerAllOver = true;
                    for (int i = 0; i < p2p.p2pTimesTrigger.Length; i++)
                    {
                        if (p2p.p2pTimesTrigger[i] > 0)
                        {
                            if (this.hitGameObjectInfo.GetAllHitTimesInfo_Times(this.hit) >= p2p.p2pTimesTrigger[i])
                            {
                                IHit _owner = this.owner;
                                Projectile _pData = this.pData;
                                IHit[] _targetsIHit = this.targetsIHit;
                                this.CreateP2P(_owner, p2p, _pData, _targetsIHit);
                                p2p.p2pTimesTrigger[i] = -1;
                            }
                            else
                            {
                                triggerAllOver = false;
                            }
                        }
                    }
                    p2p.casted2P = triggerAllOver;
                }
            }
        }

        /// <summary>
        /// Chooses spawn targets, an optional target transform, the source body, the position with
        /// its offset and the rotation. It spawns the prefab, sets its scale, lifetime and
        /// parenting, then configures and initializes the child controller. It returns early
        /// without an owner.
        /// </summary>
        public virtual void CreateP2P(IHit owner, Projectile projectile, Projectile pData, IHit[] targetsIHit)
        {
            if (owner == null)
                return;
                
            bool callTarget = false;
            bool isNewTransform = false;
            Transform sourceBody = null;
            Transform targetBody = null;

            IHit[] realSpawnTargets = new IHit[0];
            // The LockTarget flag on either the spawn or the hit target type reuses the passed
            // targets instead of asking the owner.
            if ((projectile.spawnProjectileTargetType & GetTargetType.LockTarget) != 0 || (projectile.getTargetType & GetTargetType.LockTarget) != 0)
            {
                realSpawnTargets = targetsIHit;
            }
            else
            {
                realSpawnTargets = owner.GetSpawnTargets(projectile.spawnProjectileTargetType);
            }
            // When any placement option refers to the target, the first live target's transform
            // becomes targetBody.
            if (projectile.basedUpon == GameObjectBasedUpon.Target || projectile.baseUponPosition == GameObjectBasedUpon.Target || projectile.baseUponRotation == GameObjectBasedUpon.Target)
            {
                IHit[] targets = realSpawnTargets;

                callTarget = true;
                if (targets.Length > 0)
                {
                    for (int i = 0; i < targets.Length; i++)
                    {
                        if (targets[i] != null && targets[i].m_transform)
                        {
                            targetBody = targets[i].m_transform;
                            isNewTransform = true;
                            break;
                        }
                    }
                }
                // With no live target, a temporary transform is placed 2 units along the center's
                // scaled right axis, at the center's x and this transform's y. With lossy scale
                // (-1,1,1) it lands 2 units to the left. Destroy is deferred, so it stays usable
                // during this call.
                if (!isNewTransform)
                {
                    var _tObj = new GameObject("tObj");

                    Vector2 _selfPos = new Vector2(projectileCenter.position.x, m_transform.position.y);
                    targetBody = _tObj.transform;
                    targetBody.rotation = projectileCenter.rotation;
                    targetBody.localScale = projectileCenter.lossyScale;
                    Vector3 t = targetBody.TransformVector(Vector3.right) * Mathf.Clamp(2, 0f, 5);
                    targetBody.position = new Vector3(_selfPos.x + t.x, _selfPos.y + t.y, 0);
                    UnityEngine.Object.Destroy(_tObj);
                }

            }

            if (projectile.basedUpon == GameObjectBasedUpon.Self)
            {

                // The source is the center, or a marked descendant named by customBodyPart when
                // one is found.
                if (string.IsNullOrEmpty(projectile.customBodyPart))
                {
                    sourceBody = projectileCenter;
                }
                else
                {
                    FindGameObjectMark findGO = projectileCenter.SearchComponent<FindGameObjectMark>(projectileCenter.gameObject, projectile.customBodyPart);
                    if (!findGO)
                    {
                        sourceBody = projectileCenter;
                    }
                    else
                    {
                        sourceBody = findGO.transform;
                    }
                }
            }
            else if (projectile.basedUpon == GameObjectBasedUpon.Target)
            {
                if (callTarget && !isNewTransform)
                {
                    sourceBody = targetBody;
                }
                if (string.IsNullOrEmpty(projectile.customBodyPart))
                {
                    sourceBody = targetBody;
                }
                else
                {
                    // For target-based spawns, the marked part is searched under the target's
                    // object and falls back to the target itself.
                    FindGameObjectMark findGO = projectileCenter.SearchComponent<FindGameObjectMark>(targetBody.gameObject, projectile.customBodyPart);
                    if (!findGO)
                    {
                        sourceBody = targetBody;
                    }
                    else
                    {
                        sourceBody = findGO.transform;
                    }
                }
            }

            // A Self offset is rotated and scaled by the source body. A Root offset uses the
            // target or the center depending on baseUponPosition. Any other space adds the offset
            // in world space.
            Vector3 position = sourceBody.position;
            if (projectile.positionOffSetSpace == Space.Self)
            {
                position += sourceBody.TransformVector(projectile.positionOffSet);
            }
            else if (projectile.positionOffSetSpace == Space.Root)
            {
                Transform _process = null;
                if (projectile.baseUponPosition == GameObjectBasedUpon.Target)
                {
                    _process = targetBody;
                }
                else if (projectile.baseUponPosition == GameObjectBasedUpon.Self)
                {
                    _process = projectileCenter;
                }
                position += _process.TransformVector(projectile.positionOffSet);
            }
            else
            {
                position += projectile.positionOffSet;
            }

            Quaternion rotation = Quaternion.identity;
            IHit firstTarget = null;
            Transform rootTransform = null;
            // The first live target from the owner's lock list is used for aiming and homing.
            if (projectile.lookAtTarget || projectile.moveToTarget)
            {
                IHit[] lockTargets = owner.GetSpawnTargets(GetTargetType.LockTarget);
                for (int i = 0; i < lockTargets.Length; i++)
                {
                    if (lockTargets[i].m_transform)
                    {
                        firstTarget = lockTargets[i];
                        break;
                    }
                }
            }
            if (projectile.lookAtTarget && firstTarget != null)
            {
                Vector3 firstTargetPos = firstTarget.ActorCenter;
                firstTargetPos.z = position.z;
                Vector3 direction = firstTargetPos - position;

                // Maps the source's world right axis onto the direction to the target, with z
                // flattened to the spawn position.
                rotation = Quaternion.FromToRotation(sourceBody.TransformVector(Vector3.right), direction);
                rootTransform = sourceBody;
            }
            // Without aiming, the configured euler angles pass through TransformRotateVector2D of
            // the source body, or of the target or center chosen by baseUponRotation.
            if (!projectile.lookAtTarget || firstTarget == null)
            {
                if (projectile.rotationSpace == Space.Self)
                {
                    rotation = sourceBody.TransformRotateVector2D(projectile.rotation.eulerAngles);
                    rootTransform = sourceBody;
                }
                else if (projectile.rotationSpace == Space.Root)
                {
                    Transform _process = null;
                    if (projectile.baseUponRotation == GameObjectBasedUpon.Target)
                    {
                        _process = targetBody;
                    }
                    else if (projectile.baseUponRotation == GameObjectBasedUpon.Self)
                    {
                        _process = projectileCenter;
                    }
                    rotation = _process.TransformRotateVector2D(projectile.rotation.eulerAngles);
                    rootTransform = _process;
                }
            }

            GameObject newEffectGO = null;
            bool startSpawn = projectile.projectilePrefabVo.hasData;
            // Empty sound keys are filled in before the prefab check, so the data is changed even
            // when nothing spawns.
            if (masterAudioKey != null && projectile.overrideHitEffects && projectile.hitEffects != null)
            {
                for (int i = 0; i < projectile.hitEffects.Length; i++)
                {
                    if (string.IsNullOrEmpty(projectile.hitEffects[i].hitSoundKey))
                    {
                        projectile.hitEffects[i].hitSoundKey = masterAudioKey.key;
                    }
                }
            }            

            // Without a prefab nothing is spawned, and no child controller is set up.
            if (!startSpawn)
            {
                return;
            }

            EffectManager.I.RegisterAssetPool(projectile.projectilePrefabVo);
            newEffectGO = EffectManager.I.Create(projectile.projectilePrefabVo.id, position, rotation, 1f, true);

            M.BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(gameObject, newEffectGO);

            var ec = newEffectGO.GetComponent<EffectController>();

            if (rootTransform != null)
            {
                EffManagers.Process2dEffectRotation(ec.m_Transform, rootTransform);
            }
            ec.UseLimit = false;

            // Absolute values keep a mirrored parent from giving negative particle scale. The y
            // component doubles as the single size factor.
            Vector3 lossScale = transform.lossyScale;
            lossScale.x = Mathf.Abs(lossScale.x);
            lossScale.y = Mathf.Abs(lossScale.y);
            lossScale.z = Mathf.Abs(lossScale.z);

            ec.SetParticleScale(lossScale, lossScale.y);

            // Lifetime is distance over speed, so distance 10 at speed (5,0,0) lasts 2 s.
            // Otherwise duration is used when positive, and the effect's own lifetime is left
            // alone.
            if (projectile.distance > 0f && projectile.speed.magnitude > 0f)
            {
                ec.SetLifeTime(projectile.distance / projectile.speed.magnitude);
            }
            else if (projectile.duration > 0f)
            {
                ec.SetLifeTime(projectile.duration);
            }


            if (projectile.parent == Space.Self)
            {
                Vector3 pos = ec.m_Transform.position - sourceBody.position;
                // Parenting is skipped when the source is the temporary transform created above,
                // which is destroyed at the end of the frame. The effect keeps its current offset
                // from the transform it follows.
                if (!callTarget || isNewTransform || targetBody != sourceBody)
                {
                    ec.SetTarget(sourceBody, pos);
                }
            }
            else if (projectile.parent == Space.Root)
            {
                if (projectile.basedUpon == GameObjectBasedUpon.Target)
                {
                    if (!callTarget || isNewTransform || targetBody != sourceBody)
                    {
                        Vector3 pos = ec.m_Transform.position - targetBody.position;
                        ec.SetTarget(targetBody, pos);
                    }
                }
                else if (projectile.basedUpon == GameObjectBasedUpon.Self)
                {
                    Vector3 pos = ec.m_Transform.position - projectileCenter.position;
                    ec.SetTarget(projectileCenter, pos);
                }
            }

            // Reuses a controller already on the prefab or adds one.
            ProjectileController pc = newEffectGO.GetComponent<ProjectileController>();
            if (!pc)
            {
                pc = newEffectGO.AddComponent<ProjectileController>();
            }

            // A child with no id takes the parent's id.
            if (string.IsNullOrEmpty(projectile.id))
            {
                projectile.id = pData.id;
            }

            // Without a live target the homing flags are cleared on the passed projectile before
            // it is cloned, so the child does not home.
            if (projectile.moveToTarget)
            {
                if (firstTarget != null)
                {
                    pc.moveToTarget = firstTarget;
                    pc.moveToPosition = firstTarget.ActorCenter;
                }
                else
                {
                    projectile.moveToPosition = false;
                    projectile.moveToTarget = false;
                }
            }

            if (projectile.moveToPosition)
            {
                if (firstTarget != null)
                {
                    pc.moveToPosition = firstTarget.ActorCenter;
                }
                else
                {
                    projectile.moveToPosition = false;
                }
            }

            projectile.isChaos = pData.isChaos;
            // Pull-in parts are switched on and given the owner and spawn targets. Under chaos
            // they take the target type of the original data, or of pData when there is none.
            PullInController[] pullIn = pc.GetComponentsInChildren<PullInController>(true);
            for (int i = 0; i < pullIn.Length; i++)
            {
                pullIn[i].gameObject.SetActive(true);
                pullIn[i].owner = owner;
                pullIn[i].LockTarget = realSpawnTargets;
                if (pData.isChaos)
                {
                    pullIn[i].getTargetType = (this.originalPData ?? pData).getTargetType;
                }
            }

            // All fields must be in place before Initialize, which reads pData and owner. The
            // child works on a clone prepared by InitializeData.
            pc.originalPData = projectile;
            pc.owner = owner;
            pc.targetsIHit = realSpawnTargets;
            pc.pData = projectile.Clone();
            pc.pData.InitializeData();
            pc.Initialize();
        }

        #endregion Main Update

        #region Implementation of IOnTriggerTest

        /// <summary>
        /// Callbacks from triggers that belong to another controller are ignored. The trigger type
        /// decides which dictionary receives the hurt owner.
        /// </summary>
        public void OnTriggerTestEnter(OnTriggerTest owner, Collider other)
        {
            if (owner.controller != m_gameObject)
                return;

            HurtTrigger hurtTrigger = other.GetComponent<HurtTrigger>();
            if (hurtTrigger != null && hurtTrigger.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets[hurtTrigger.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[hurtTrigger.owner] = owner;
                        break;
                }
            }
        }

        public void OnTriggerTestStay(OnTriggerTest owner, Collider other)
        {
        }

        /// <summary>
        /// Removes the hurt owner from the dictionary that matches the trigger type.
        /// </summary>
        public void OnTriggerTestExit(OnTriggerTest owner, Collider other)
        {
            HurtTrigger hurtTrigger = other.GetComponent<HurtTrigger>();
            if (hurtTrigger != null && hurtTrigger.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(hurtTrigger.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(hurtTrigger.owner);
                        break;
                }
            }
        }

        public void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
        {
            if (owner.controller != m_gameObject)
                return;
            // Ground contact sets the flag and returns before any HurtTrigger lookup.
            if (other.CompareTag("Ground"))
            {
                hitGround = true;
                return;
            }

            HurtTrigger hurtTrigger = other.GetComponent<HurtTrigger>();
            if (hurtTrigger != null && hurtTrigger.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets[hurtTrigger.owner] = owner;
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets[hurtTrigger.owner] = owner;
                        break;
                }
            }
        }

        public void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
        {
        }

        /// <summary>
        /// Mirrors the 2D enter. Leaving ground clears hitGround, and leaving a hurt trigger
        /// removes its owner.
        /// </summary>
        public void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
        {
            if (owner.controller != m_gameObject)
                return;
            if (other.CompareTag("Ground"))
            {
                hitGround = false;
                return;
            }

            HurtTrigger hurtTrigger = other.GetComponent<HurtTrigger>();
            if (hurtTrigger != null && hurtTrigger.owner != null)
            {
                switch (owner.triggerType)
                {
                    case OnTriggerType.Hit:
                        _hitTargets.Remove(hurtTrigger.owner);
                        break;
                    case OnTriggerType.Blockable:
                        _blockableTargets.Remove(hurtTrigger.owner);
                        break;
                }
            }
        }

        #endregion

        #region IResetDataBeforePool

        /// <summary>
        /// Creates fresh dictionaries and hit records instead of clearing them, so delayed
        /// RemoveHitInfo calls that captured the old record object cannot touch the next shot's
        /// data. A null hit keeps DoUpdate idle until the next Initialize.
        /// </summary>
        public virtual void ResetDataBeforePool()
        {
            this.hitGround = false;
            this.originalPData = null;
            this.pData = null;
            this.currentP2PData = new Projectile[0];
            this.owner = null;
            this.targetsIHit = null;
            this.hit = null;
            this.directionVector = new Vector3(1, 0, 0);
            this.blockableStageObjectInfo = new HitStageObjectInfo();
            this._hitTargets = new Dictionary<IHit, OnTriggerTest>();
            this._blockableTargets = new Dictionary<IHit, OnTriggerTest>();
            this.hitLockTarget = null;
            this.hitGameObjectInfo = new HitStageObjectInfo();
        }

        #endregion
    }
}
