/*
 * Plays an AudioClip through SoundManager's 2D key sound, and PlayAudio only forwards to Play;
 * when test is set, the clip plays on a local AudioSource instead.
 */
using UnityEngine;
using M;
using M.Common;

public class SoundInAnimation : MonoBehaviour {
    bool test = false;

    public void Play(AudioClip ac) {
        if (!test) {
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(ac);
        } else {
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            if (audio == null)
                audio = gameObject.AddComponent<AudioSource>();
            audio.clip = ac;
            audio.Play();
        }
    }

    public void PlayAudio(AudioClip ac) {
        Play(ac);
    }

}
