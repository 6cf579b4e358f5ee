using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using com.ootii.Physics;
using LitJson;
using Battle.Enum;
using Battle.Commom;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// 施放范围对象
    /// </summary>
    [System.Serializable]
    public class HitTriggerInfo
    {

        /// <summary>
        /// Alternatives for naming the trigger prefab: this string, the prefab reference, or the
        /// EffGobj below.
        /// </summary>
        public string triggerPrefabName;
        /// <summary>
        /// 击打范围预设
        /// </summary>
        public GameObject triggerPrefab;
        public EffGobj triggerPrefabVo = new EffGobj();
        /// <summary>
        /// Filters which targets the spawned trigger may affect.
        /// </summary>
        public GetTargetType spawnTriggerTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;
        /// <summary>
        /// 击打范围预设存活时间
        /// </summary>
        public float duration = -1;

        /// <summary>
        /// Runtime state only. Unity does not serialize auto-properties.
        /// </summary>
        public bool makeTrigger { get; set; }

        /// <summary>
        /// 自定义身体部位
        /// </summary>
        public string customBodyPart;
        /// <summary>
        /// 生成偏移
        /// </summary>
        public Vector3 castingOffSet;
        /// <summary>
        /// 生成旋转方向
        /// </summary>
        public Quaternion rotation;
        /// <summary>
        /// 自定义身体部位
        /// </summary>
        public GameObjectBasedUpon basedUpon;
        /// <summary>
        /// Rotation and position can each follow a different base than basedUpon.
        /// </summary>
        public GameObjectBasedUpon baseUponRotation;
        /// <summary>
        /// The Space alias used in this file is Battle.Enum.Space, not UnityEngine.Space.
        /// </summary>
        public GameObjectBasedUpon baseUponPosition;
        /// <summary>
        /// 是否作为子对象
        /// </summary>
        public Space parent;
        /// <summary>
        /// 生成偏移
        /// </summary>
        public Space castingOffSetSpace = Space.Self;
        /// <summary>
        /// 旋转方向
        /// </summary>
        public Space rotationSpace = Space.Root;

        /// <summary>
        /// 延迟生成碰撞范围
        /// </summary>
        public float delayHit;
    }
}
