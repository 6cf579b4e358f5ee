/*
 * Holds the serializable settings for one projectile: which prefabs to spawn, where and how it
 * moves, when it casts, how many times and how hard it hits, and how a second-player copy is
 * triggered. A few private fields and auto-properties carry runtime casting state alongside that
 * configuration. Clone builds a new instance from the configured fields. It shares arrays and
 * other reference members with the source instead of copying them, and any field it does not list
 * comes back at its declared default.
 */
using UnityEngine;
using System;
using Battle.Enum;
using Space = Battle.Enum.Space;

namespace Battle
{
    [Serializable]
    public class Projectile
    {
        public string id = string.Empty;
        public string buffId = string.Empty;
        public int hurtId;

        /// <summary>
        /// GetTargetType values are combined with bitwise OR, so the type is used as a set of
        /// flags; this default and the next differ only in their last flag.
        /// </summary>
        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Trigger;
        public GetTargetType spawnProjectileTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;

        public HitType hitType;
        /// <summary>
        /// 當出手的動畫狀態改變，是否移除該物件
        /// </summary>
        public bool removeOnAnimationChange;
        /// <summary>
        /// Each prefab is kept three ways: by name, as a GameObject and as an EffGobj.
        /// StateTestProjectile_SObject.needPrefabs reads only the three EffGobj fields.
        /// </summary>
        public string projectilePrefabName;
        public string impactPrefabName;
        public string hitGroundPrefabName;
        /// <summary>
        /// 檢視時轉換使用
        /// </summary>
        public GameObject projectilePrefab;
        public GameObject impactPrefab;
        public GameObject hitGroundPrefab;

        /// <summary>
        /// Clone does not copy the EffGobj fields, so a clone starts with fresh, empty instances
        /// here.
        /// </summary>
        public EffGobj projectilePrefabVo = new EffGobj();

        public EffGobj impactPrefabVo = new EffGobj();
        public EffGobj hitGroundPrefabVo = new EffGobj();

        public string customBodyPart;


        /// <summary>
        /// Position offset where the projectile will be instantiated relatively to the Weapon.
        /// </summary>
        public Vector3 positionOffSet;

        /// <summary>
        /// 如果此變數是Weapon而offSet.Space是Self, 
        /// 則物件產生的位置為Weapon.transform.position
        /// </summary>
        public Space positionOffSetSpace = Space.Self;

        /// <summary>
        /// Is the projectile 2d or 3d ?
        /// </summary>
        public bool isPhysics2D = true;

        /// <summary>
        /// Will the projectile be affected by the gravity ?
        /// </summary>
        public bool ignoreGravity = true;

        /// <summary>
        /// Delay the projectile activation of physics
        /// </summary>
        public float delayPhysics;

        public Vector3 speed = new Vector3(0, 0, 0);
        public float angleSpeed = 360;
        public bool rotateBySpeed;

        public bool moveToTarget;
        public bool moveToPosition;


        /// <summary>
        /// Space refers to Battle.Enum.Space through the alias at the top of the file. This avoids
        /// a clash with UnityEngine.Space, since both namespaces are imported.
        /// </summary>
        public Space rotationSpace = Space.Root;
        public Quaternion rotation = Quaternion.identity;

        public float distance = -1;
        public float duration = -1;

        /// <summary>
        /// 播完Projectile指定的特效後一併刪除物件<para/>
        /// 目前單位是該特效的第幾個特效，若該特效有多個的話
        /// </summary>
        public int destroyInEffId = -1;

        /// <summary>
        /// impactPrefab的發展時間， 時間到刪除impactPrefab
        /// </summary>
        public float impactDuration = -1;

        /// <summary>
        /// 該身體部位哪一個是攻擊為主是該身體部位物件才會有判斷的東西
        /// </summary>
        public GameObjectBasedUpon basedUpon = GameObjectBasedUpon.Owner;
        public bool lookAtTarget;
        public GameObjectBasedUpon baseUponRotation = GameObjectBasedUpon.Owner;
        public GameObjectBasedUpon baseUponPosition = GameObjectBasedUpon.Owner;
        public Space parent = Space.Nothing;

        /// <summary>
        /// FormerlySerializedAs lets Unity load data saved under the old field name into
        /// castingTimes, so renaming the field again would need a matching attribute. The default
        /// is a single cast at 0.02.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("castingNormalizedTimes")]
        public float[] castingTimes = { 0.02f };
        public BlockArea blockableArea = new BlockArea();

        /// <summary>
        /// 持續打擊的參數<para/>
        /// 連續攻擊否
        /// </summary>
        public bool continuousHit;
        public Sizes spaceBetweenHits = Sizes.Medium;

        /// <summary>
        /// 持續打擊的參數<para/>
        /// spaceBetweenHits為Custom時的時間
        /// </summary>
        public float customSpaceBetweenHits = 0.15f;

        /// <summary>
        /// 持續打擊的參數<para/>
        /// 單一物件可打幾下
        /// </summary>
        public int totalAllHits = 1;

        /// <summary>
        /// 持續打擊的參數，單次可打幾下
        /// </summary>
        public int totalHits = 1;

        /// <summary>
        /// 打第一個目標之後就鎖定，不會再打別的目標
        /// </summary>
        public bool lockFirstTarget;

        /// <summary>
        /// 打第一個目標之後，該出手狀態isHit就會強制為true
        /// </summary>
        public bool lockHitOwner;


        public bool destroyOnHitOver = true;

        public float delayHit;

        public bool destroyOnHitGround = false;
        public bool overgoGround = true;
        public bool projectileCollision = false;
        public bool resetPreviousHitStun = true;

        public float hitStunOnHit = 0.2f;
        public float hitStunOnBlock = 0.2f;

        public bool overrideHitEffects = false;
        /// <summary>
        /// 對射判斷
        /// </summary>
        public bool groundHit = false;

        /// <summary>
        /// 對射判斷
        /// </summary>
        public bool airHit = false;

        /// <summary>
        /// 對射判斷
        /// </summary>
        public bool downHit = false;
        public float damageOnHit = 1;
        public bool damageScaling;

        /// <summary>
        /// Private and unmarked, so Unity's serializer skips it; it holds runtime state only and is
        /// reached through the casted property.
        /// </summary>
        bool[] _casted;

        /// <summary>
        /// Also runtime-only; Clone copies neither this nor _casting.
        /// </summary>
        bool _firstCast;

        bool _casting;
        /// <summary>
        /// A plain wrapper over _casting with no extra logic, like casted and firstCast below.
        /// </summary>
        public bool casting
        {
            get { return _casting; }
            set { _casting = value; }
        }

        /// <summary>
        /// Empty by default rather than null, so the loops in needPrefabs can read Length without a
        /// null check.
        /// </summary>
        public Commom.HitEffectOptions[] hitEffects = { };

        public bool resetPreviousXPush = true;
        public bool resetPreviousZPush = true;
        public bool resetPreviousYPush = true;

        public com.ootii.Physics.Force pushForce = new com.ootii.Physics.Force();


        public bool useForceDirection = false;
        public bool useForceDirY = false;
        public Vector3 useForceDirPosOffset;

        //推到空中和推到地板附近，沒有打在氣墊上的衝擊力道
        public bool isAirForce = true;

        public HitStrengh hitStrength = HitStrengh.Medium;

        public HitAnimation hitAnimation = HitAnimation.Normal;

        /// <summary>
        /// Auto-properties such as this one and isChaos are not serialized by Unity, and Clone does
        /// not copy them.
        /// </summary>
        public bool casted2P { get; set; }

        /// <summary>
        /// Clone copies none of the p2p settings, so a clone gets these declared defaults: one
        /// delay of 0.02 and one trigger count of 1.
        /// </summary>
        public P2PTriggerType p2pTriggerType = P2PTriggerType.FirstHitTargetDealy;
        public int p2pCastingTimes = 1;
        public float[] p2pDelayTriggerTime = { 0.02f };
        public int[] p2pTimesTrigger = { 1 };//2P喇到1P該次才觸發

        /// <summary>
        /// 2P設定的Projectile是否需要隨1P顯示
        /// </summary>
        public bool isChaos { get; set; }

        public bool[] casted
        {
            get { return _casted; }
            set { _casted = value; }
        }

        public bool firstCast
        {
            get { return _firstCast; }
            set { _firstCast = value; }
        }

        /// <summary>
        /// The copy is shallow: castingTimes and hitEffects are the same array objects in both
        /// instances, so editing an element through either one changes the other. The prefab
        /// GameObjects are also copied as references to the same objects.
        /// </summary>
        public Projectile Clone()
        {
            return new Projectile()
            {
                //Base
                castingTimes = this.castingTimes,
                blockableArea = this.blockableArea,

                hitEffects = this.hitEffects,
                pushForce=this.pushForce,

                //IDataFormPool

                id = this.id,
                hurtId = this.hurtId,
                buffId = this.buffId,

                //BaseInfo

                getTargetType = this.getTargetType,
                spawnProjectileTargetType = this.spawnProjectileTargetType,
                hitType = this.hitType,

                removeOnAnimationChange = this.removeOnAnimationChange,

                projectilePrefabName = this.projectilePrefabName,
                impactPrefabName = this.impactPrefabName,
                hitGroundPrefabName = this.hitGroundPrefabName,
                projectilePrefab = this.projectilePrefab,
                impactPrefab = this.impactPrefab,
                hitGroundPrefab = this.hitGroundPrefab,
                customBodyPart = this.customBodyPart,

                //PositionInfo

                positionOffSet = this.positionOffSet,
                positionOffSetSpace = this.positionOffSetSpace,


                //Physics
                isPhysics2D = this.isPhysics2D,
                ignoreGravity = this.ignoreGravity,
                delayPhysics = this.delayPhysics,

                speed = this.speed,
                angleSpeed = this.angleSpeed,
                rotateBySpeed = this.rotateBySpeed,

                moveToTarget = this.moveToTarget,
                moveToPosition = this.moveToPosition,

                rotationSpace = this.rotationSpace,
                rotation = this.rotation,

                distance = this.distance,
                duration = this.duration,

                destroyInEffId = this.destroyInEffId,
                impactDuration = this.impactDuration,

                basedUpon = this.basedUpon,
                lookAtTarget = this.lookAtTarget,
                baseUponRotation = this.baseUponRotation,
                baseUponPosition = this.baseUponPosition,
                parent = this.parent,

                continuousHit = this.continuousHit,
                spaceBetweenHits = this.spaceBetweenHits,
                customSpaceBetweenHits = this.customSpaceBetweenHits,


                lockFirstTarget = this.lockFirstTarget,
                lockHitOwner = this.lockHitOwner,

                totalAllHits = this.totalAllHits,
                totalHits = this.totalHits,

                destroyOnHitOver = this.destroyOnHitOver,

                destroyOnHitGround = this.destroyOnHitGround,
                overgoGround = this.overgoGround,
                projectileCollision = this.projectileCollision,

                resetPreviousHitStun = this.resetPreviousHitStun,

                hitStunOnHit = this.hitStunOnHit,
                hitStunOnBlock = this.hitStunOnBlock,

                overrideHitEffects = this.overrideHitEffects,
                groundHit = this.groundHit,
                airHit = this.airHit,
                downHit = this.downHit,

                damageOnHit = this.damageOnHit,
                damageScaling = this.damageScaling,
                delayHit = this.delayHit,

                useForceDirection = this.useForceDirection,
                useForceDirY = this.useForceDirY,
                useForceDirPosOffset = this.useForceDirPosOffset,

                resetPreviousZPush = this.resetPreviousZPush,
                resetPreviousYPush = this.resetPreviousYPush,
                resetPreviousXPush = this.resetPreviousXPush,

                hitStrength = this.hitStrength,

                isAirForce = this.isAirForce,
                hitAnimation = this.hitAnimation

            };
        }

        #region initalization
        public void InitializeData()
        {
        }
        #endregion initalization

        /// <summary>
        /// Nested inside Projectile, so outside code names it Projectile.P2PTriggerType.
        /// </summary>
        public enum P2PTriggerType
        {
            Delay,
            HitTargetDelay,
            HitGroundDelay,
            HitAnyDelay,
            FirstHitTargetDealy,//若使用P2P第一下有成功delay後都會跟著出現
            HitTargetTimes,
        }
    }
}
