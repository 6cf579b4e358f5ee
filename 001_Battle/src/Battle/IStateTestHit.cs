/*
 * Gets the animator, state info and layer with a StateTestHit, then creates hit triggers,
 * returning the new GameObject through the out parameter.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;
using Battle.Enum;

namespace Battle
{
	/// <summary>
	/// 状态机状态碰撞体得接口
	/// </summary>
	public interface IStateTestHit
	{
		bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestHit stateTest);
		bool ISCreateHitTrigger(HitTriggerInfo hitTriggerInfo, out GameObject create);
	}
}
