using com.ootii.Messages;
using UnityEngine;

namespace DORVILIO.Walk
{
    [System.Serializable]
    public enum ActionType
    {
        /// <summary>
        /// 移动
        /// </summary>
        Move = 0,
        /// <summary>
        /// 动作
        /// </summary>
        Action = 1
    }
    /// <summary>
    /// None = 2 means no limit.
    /// </summary>
    internal enum LimitType
    {
        /// <summary>
        /// 左边限制
        /// </summary>
        Left=0,
        /// <summary>
        /// 右边限制
        /// </summary>
        Right=1,
        None=2
    }
    /// <summary>
    /// 角色数据
    /// </summary>
    public struct MapWalkData
    {
        /// <summary>
        /// Private and never set here.
        /// </summary>
        private Vector3 position;
    }
}
