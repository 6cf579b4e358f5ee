/*
 * Relays animation events from a cover sequence to the Cover component and tracks a static
 * world-connection flag. Start clears the flag and ConnectWorld sets it. LogoPlayComplete starts
 * the playlist audio, enables every non-null scene animator, then notifies Cover.
 */
using static VelvaRaSDK;
using M;
using M.Common;
using UnityEngine;

public class CoverAnimation : MonoBehaviour
{
    [SerializeField] private Animator[] sceneAnimators;
    [SerializeField] private GameObject sceneCover;
    [SerializeField] private GameObject planeP;
    [SerializeField] private Cover cover;
    [SerializeField] private AudioClip audioClip;

    void Start()
    {
        isConnectWorld = false;
    }

    public void PlayLogoSound()
    {
    }

    public void LogoPlayComplete()
    {
        SoundManager.I.PlayKeyList("PlaylistController", audioClip);
        foreach (var anim in sceneAnimators)
        {
            // Unassigned or destroyed array slots compare equal to null in Unity and are skipped.
            if(anim != null)
                anim.enabled = true;
        }
        cover.LogoPlayComplete();
    }

    public void PlayRpg()
    {
    }

    public void PlaySceneAnim()
    {
        cover.PlaySceneAnim(true);
    }

    public void RPGEnd()
    {
        cover.RPGEnd();
    }

    public void ConnectWorld()
    {
        isConnectWorld = true;
    }

    /// <summary>
    /// Static, so all instances share one value; each Start resets it to false.
    /// </summary>
    public static bool isConnectWorld = false;
}
