using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using com.ootii.Physics;
using LitJson;
using Battle.Enum;
using Battle.Commom;

namespace Battle
{
    /// <summary>
    /// Serialized hit settings. Auto-properties such as active, doEnd and disabled are runtime
    /// state and are not saved by Unity serialization.
    /// </summary>
    [System.Serializable]
    public class Hit
    {
        /// <summary>
        /// 效果id（造成伤害）
        /// </summary>
        public int hurtId = 0;
        /// <summary>
        /// 伤害对象
        /// </summary>
        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Trigger;
        /// <summary>
        /// 攻击力 只做为基础值配置在这 通常由技能的数据计算
        /// </summary>
        public float hitPower = 10;
        /// <summary>
        /// 伤害范围
        /// </summary>
        public HitTriggerInfo[] hitTriggers = new HitTriggerInfo[] { new HitTriggerInfo() };
        /// <summary>
        /// 是否产生伤害
        /// </summary>
        public bool active { get; set; }
        /// <summary>
        /// Runtime-only, like active. It is not part of the saved data.
        /// </summary>
        public bool doEnd { get; set; }

        /// <summary>
        /// 击中的状态只会持续一段时间
        /// </summary>
        public bool disabled { get; set; }
        /// <summary>
        /// 伤害活跃开始时间
        /// </summary>
        [FormerlySerializedAs("activeNormalTimeBegin")]
        public float activeTimeBegin = 0;
        /// <summary>
        /// 伤害活跃结束时间
        /// </summary>
        [FormerlySerializedAs("activeNormalTimeEnd")]
        public float activeTimeEnd = 1f;
        //===================================
        /// <summary>
        /// 伤害类型
        /// </summary>
        public HitType hitType;
        /// <summary>
        /// 击中的目标id(基本已取消)
        /// </summary>
        public string id = string.Empty;
        /// <summary>
        /// 击中的目标buff
        /// </summary>
        public string buffId = string.Empty;
        //====================================
        /// <summary>
        /// 可以多角色击打同一对象
        /// </summary>
        public int totalAllHits = 1;
        /// <summary>
        /// 击打同一角色次数
        /// </summary>
        public int totalHits = 1;
        /// <summary>
        /// 每次击中间隔
        /// </summary>
        public Sizes spaceBetweenHits;
        /// <summary>
        /// 当设置m_spaceBetweenHits = Sizes.ci时才生效
        /// </summary>
        public float customSpaceBetweenHits = 0.15f;
        /// <summary>
        /// 地面上是否有效果
        /// </summary>
        public bool groundHit = true;
        /// <summary>
        /// 空中中是否有效果
        /// </summary>
        public bool airHit = true;
        /// <summary>
        /// 倒地时是否还造成影响
        /// </summary>
        public bool downHit;
        /// <summary>
        /// 眩晕的时候是击中造成效果
        /// </summary>
        public bool stunHit = true;
        /// <summary>
        /// 打到墙角是否继续击打
        /// </summary>
        public bool cornerPush = true;
        /// <summary>
        /// 是否覆盖击中母类效果
        /// </summary>
        public bool overrideHitEffects;
        //====================================
        /// <summary>
        /// 击中特效的大小，强弱
        /// </summary>
        public HitStrengh hitStrength;
        //==================================
        /// <summary>
        /// 是否受击目标震动
        /// </summary>
        public ShakeType hitShakeType = ShakeType.None;
        /// <summary>
        /// 震动次数
        /// </summary>
        public float shakeDensity = 0.2f;
        /// <summary>
        /// 震动时间
        /// </summary>
        public float shakeTime = 0.2f;
        /// <summary>
        /// 击中特效
        /// </summary>
        public HitEffectOptions[] hitEffects = new HitEffectOptions[0];
        //===================================================
        /// <summary>
        /// 击中推力
        /// </summary>
        public Force pushForce = new Force();
        /// <summary>
        /// 击中重置X轴推力
        /// </summary>
        public bool resetPreviousXPush = false;
        /// <summary>
        /// Y and Z counterparts of resetPreviousXPush.
        /// </summary>
        public bool resetPreviousYPush = false;
        public bool resetPreviousZPush = false;
        public Vector3 hitPos = Vector3.zero;
        //===================================================
        public bool useForceDirection;
        /// <summary>
        /// Same meaning as in PullInController: when false, the direction ignores the vertical
        /// offset.
        /// </summary>
        public bool useForceDirY;
        /// <summary>
        /// Added to the center position before the force direction is taken.
        /// </summary>
        public Vector3 useForceDirPosOffset;
        //=========================
        /// <summary>
        /// !!!!！angular velocity（角速度）和angular speed（角速率）不是同一类量的名称。！！！！！！
        /// </summary>
        public Force appliedForce = new Force();
        /// <summary>
        /// These flags pair with appliedForce the same way the resetPrevious*Push flags pair with
        /// pushForce.
        /// </summary>
        public bool appliedForceOnce = true;
        public bool resetPreviousX = false;
        public bool resetPreviousY = false;
        public bool resetPreviousZ = false;
        public bool isAirForce = true;
        //===================================================
        public HitAnimation hitAnimation = HitAnimation.Default;
        /// <summary>
        /// 是否检测所有对象，隔属性是否生效
        /// </summary>
        public bool lockFirstTarget = false;
        /// <summary>
        /// Set together with lockFirstTarget to keep the hit bound to a single owner or target.
        /// </summary>
        public bool lockHitOwner = false;
        //===================================================
        /// <summary>
        /// 越级连续击打特效
        /// </summary>
        public bool continuousHit = false;
        //===================================================
        [Obsolete("暂时不需要看情况,以后或许会再使用")]
        public bool isLastHit { get; set; }

        /// <summary>
        /// Runtime-only state and not serialized.
        /// </summary>
        public bool isChaos { get; set; }
    }
}
