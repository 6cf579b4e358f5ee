using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using LitJson;
using Battle.Enum;

namespace Battle.Commom
{
    /// <summary>
    /// 击中的特效
    /// </summary>
    [System.Serializable]
    public class HitEffectOptions
    {
        /// <summary>
        /// Picks the kind of effect spawned on hit.
        /// </summary>
        public EffectType type;
        //------设置特效元素
        /// <summary>
        /// 是否使用Key值去选择特效信息
        /// </summary>
        public bool useDynamicKey = false;
        /// <summary>
        /// 特效生成的位置
        /// </summary>
        public EffectBodyBones effectbasedUpon = EffectBodyBones.Center;
        /// <summary>
        /// 特效隔离层
        /// </summary>
        public int layer = 10;
        /// <summary>
        /// Offset from the bone chosen by effectbasedUpon.
        /// </summary>
        public Vector3 effectOffset;
        //特效资源信息
        /// <summary>
        /// 击中的特效 string 格式
        /// </summary>
        public string hitParticleName;
        /// <summary>
        /// 击中的特效 string 格式
        /// </summary>
        public EffGobj hitParticleVo = new EffGobj();
        /// <summary>
        /// 击中的特效 gameObj 格式
        /// </summary>
        public GameObject hitParticle;
        //------设置时间
        public float duration = -1f;
        //------设置声音
        public bool isSound3D = true;
        /// <summary>
        /// The key is used when useDynamicKey is set. Otherwise hitSoundName is used.
        /// </summary>
        public string hitSoundKey = string.Empty;
        public string hitSoundName = string.Empty;
        
        //------设置击中时场景动作
        /// <summary>
        /// 冻住时间
        /// </summary>
        public float freezingTime = 0.2f;
        /// <summary>
        /// 是否场景震动
        /// </summary>
        public ShakeType shakeType = ShakeType.None;
        /// <summary>
        /// 震动次数
        /// </summary>
        public float shakeDensity = 0.2f;
        /// <summary>
        /// 震动时间
        /// </summary>
        public float shakeTime = 0.15f;
    }

}
