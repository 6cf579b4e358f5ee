/*
 * Single animator callback that tests a StateTestPullIn and returns a bool.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;

namespace Battle
{
	public interface IStateTestPullIn
	{
		bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest);
	}
}
