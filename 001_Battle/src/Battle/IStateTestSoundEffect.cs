/*
 * Tests a sound effect state with animator data, and separately plays a SoundEffect and returns a
 * bool.
 */
using UnityEngine;
using Battle.SMBehaviour.Common;
using Common;

namespace Battle
{
    public interface IStateTestSoundEffect
    {
        bool ISTestSoundEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestSoundEffect stateTest);
        bool ISPlaySoundEffect(SoundEffect soundEffect);
    }
}
