using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityAnim = UnityEngine.Animation;
using com.ootii.Physics;
using LitJson;

namespace Battle
{
    /// <summary>
    /// 连接的动画
    /// </summary>
    [System.Serializable]
    public class LinkAnimation
    {
        /// <summary>
        /// 条件 击中
        /// </summary>
        public bool conditionHit;
        /// <summary>
        /// 条件 施放时间
        /// </summary>
        public bool conditionCastingTime;
        /// <summary>
        /// 动画名字
        /// </summary>
        public string stateName = string.Empty;
        /// <summary>
        /// 释放时间
        /// </summary>
        public float castingTime = -1;
    }

}
