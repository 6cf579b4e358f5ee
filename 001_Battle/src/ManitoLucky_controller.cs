/*
 * Plays its first clip once as a 2D key sound when it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using M.Common;

public class ManitoLucky_controller : MonoBehaviour {
    [SerializeField] private AudioClip[] music;

    // Use this for initialization
    void Start() {
        SoundManager.I.PlayKeySound2D(music[0]);
    }
}
