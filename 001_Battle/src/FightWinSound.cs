/*
 * Plays the win screen's star sounds through MasterAudio; the first two methods play the same
 * clip.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class FightWinSound : MonoBehaviour
{
    public void SoundStart1()
    {
        MasterAudio.PlaySound("Winstar1");
    }
    
    public void SoundStart2()
    {
        MasterAudio.PlaySound("Winstar1");
    }
    
    public void SoundStart3()
    {
        MasterAudio.PlaySound("Winstar2");
    }
}
