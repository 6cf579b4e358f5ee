/*
 * Tests a particle effect state, then creates a StateParticleEffect and returns the created
 * GameObject through the out parameter.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;

namespace Battle
{
    public interface IStateTestParticleEffect
    {
        bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestParticleEffect stateTest);
        bool ISCreateEffect(StateParticleEffect effect, out GameObject create);
    }
}
