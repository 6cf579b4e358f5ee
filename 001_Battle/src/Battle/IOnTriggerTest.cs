using System.Collections.Generic;
using UnityEngine;
using Battle.Effect;

namespace Battle
{
    /// <summary>
    /// trigger类请求接口
    /// </summary>
    public interface IOnTriggerTest
    {
        /// <summary>
        /// 目标对象列表
        /// </summary>
        Dictionary<IHit, OnTriggerTest> hitTargets { get; }

        /// <summary>
        /// Kept apart from hitTargets; filled from the blockable side.
        /// </summary>
        Dictionary<IHit, OnTriggerTest> blockableTargets { get; }

        /// <summary>
        /// 碰撞进入
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestEnter(OnTriggerTest owner, Collider other);

        /// <summary>
        /// 碰撞逗留
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestStay(OnTriggerTest owner, Collider other);

        /// <summary>
        /// 碰撞退出
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestExit(OnTriggerTest owner, Collider other);

        /// <summary>
        /// 碰撞进入
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other);

        /// <summary>
        /// 碰撞逗留
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other);

        /// <summary>
        /// 碰撞退出
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="other"></param>
        void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other);
    }
}
