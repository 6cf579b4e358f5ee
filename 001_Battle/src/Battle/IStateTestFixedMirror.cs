/*
 * Animator state callbacks for StateTestFixedMirror, one on entering or testing and one on exit,
 * each returning a bool result.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;

namespace Battle
{
	public interface IStateTestFixedMirror
	{
		bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest);

		bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest);
	}
}
