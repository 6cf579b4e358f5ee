/*
 * Paired animator callbacks for a StateTestPropertyEvent, one for testing and one for exit, each
 * taking the animator, state info and layer.
 */
using Battle.SMBehaviour.Common;
using UnityEngine;

namespace Battle
{
    public interface ITestStatePropertyEvent
    {
        bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest);
        bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest);
    }
}
