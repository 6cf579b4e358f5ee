/*
 * Hands the given audio clip to the sound manager to play as a 2D key sound.
 */
using M.Common;
using UnityEngine;

/// <summary>
/// 动画拖动声音
/// </summary>
public class AnimatorDragAudio : MonoBehaviour
{
    public void PlayPointSoundAC(AudioClip audioClips)
    {
        SoundManager.I.PlayKeySound2D(audioClips);
    }
}
