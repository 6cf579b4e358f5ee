/*
 * Serializable settings for spawning an effect object: the prefab given by name, object or
 * EffGobj, a layer mask, a duration, the target type that spawns it, and the base, parent space,
 * offset and rotation used to place it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using LitJson;
using Battle.Enum;
using Battle.Commom;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// 施放效果对象信息
    /// </summary>
    [System.Serializable]
    public class ParticleInfo
    {
        public string prefabName;
        public GameObject prefab;
        public EffGobj prefabVo = new EffGobj();
        /// <summary>
        /// A mask value of 1 sets only bit 0, so only layer 0 is selected by default.
        /// </summary>
        public LayerMask Lyaer = 1;
        public float duration = -1;
        public GameObjectBasedUpon basedUpon;
        public GetTargetType spawnEffectTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;
        public Space parent = Space.Self;
        /// <summary>
        /// 偏移设置中心点加上的偏移
        /// </summary>
        public GameObjectBasedUpon baseUponRotation;
        public GameObjectBasedUpon baseUponPosition;
        public Space positionOffSetSpace = Space.Self;
        public Vector3 positionOffSet;
        public Space rotationSpace = Space.Root;
        public Quaternion rotation;
        public string customBodyPart;
    }
}
