/*
 * When this component is disabled, it puts back the saved key, bus name, bus index and playlist
 * loop flag on its pool creator, sound group and playlist, and clears their first clips. It then
 * files its game object in a shared dictionary under its hashcode, and removes it from there when
 * destroyed. The original values and references must be set before the disable runs; any that are
 * still null are skipped.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

public class DynamicSoundGroupTrack : MonoBehaviour
{
    /// <summary>
    /// Every group object is renamed to this fixed name on disable, not to a saved name.
    /// </summary>
    protected const string originalName = "_";
    private List<SoundGroupVariation> m_soundGroupVariations = new List<SoundGroupVariation>();

    public int hashcode { get; set; }
    public DynamicSoundGroup dynamicSoundGroup { get; set; }
    public MasterAudio.Playlist playlist { get; set; }
    public DynamicSoundGroupPoolCreator dynamicSoundGroupPoolCreator { get; set; }

    public string originalKey { get; set; }
    public string originalBusName { get; set; }
    public int originalBusIndex { get; set; }
    public bool originalListLoop { get; set; }
    public MasterAudioGroup masterAudioGroup { get; set; }

    public List <SoundGroupVariation> soundGroupVariations
    {
        get { return m_soundGroupVariations; }
        set { m_soundGroupVariations = value; }

    }


    void OnDisable()
    {
        if (dynamicSoundGroupPoolCreator != null)
        {
            // Only the first bus is restored, and an empty bus list is left alone.
            if (dynamicSoundGroupPoolCreator.groupBuses.Count > 0)
            {
                dynamicSoundGroupPoolCreator.groupBuses[0].busName = originalBusName;
            }
            dynamicSoundGroupPoolCreator.key = originalKey;
        }

        if (dynamicSoundGroup != null)
        {
            dynamicSoundGroup.gameObject.name = originalName;
            dynamicSoundGroup.busIndex = originalBusIndex;


            if (dynamicSoundGroup.groupVariations.Count > 0)
            {
                // Setting the clip to null drops the first variation's reference to its audio
                // clip.
                dynamicSoundGroup.groupVariations[0].VarAudio.clip = null;
            }
        }

        if(playlist != null)
        {
            if(playlist.MusicSettings.Count > 0)
            {
                // Only the first music entry is reset.
                playlist.MusicSettings[0].clip = null;
                playlist.MusicSettings[0].isLoop = originalListLoop;
            }
           
        }

        List<GameObject> gameobjList;
        // The first disable for a hashcode creates its list, and later disables add to that list.
        if (MasterAudioExtensions.dynamicGameObjectDict.TryGetValue(hashcode, out gameobjList))
        {
            gameobjList.Add(gameObject);
        }
        else
        {
            gameobjList = new List<GameObject>();
            gameobjList.Add(gameObject);
            MasterAudioExtensions.dynamicGameObjectDict[hashcode] = gameobjList;
        }
    }

    void OnDestroy()
    {
        List<GameObject> gameobjList;
        if (MasterAudioExtensions.dynamicGameObjectDict.TryGetValue(hashcode, out gameobjList))
        {
            // Keeps a destroyed object from being handed out again; RemoveAll takes every
            // match, and a missing key changes nothing.
            gameobjList.RemoveAll(g => g == gameObject);
        }
    }
}
