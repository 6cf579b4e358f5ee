/*
 * Plays one audio clip, or a one-song playlist, through MasterAudio. Each call clones or reuses a
 * prefab that carries a DynamicSoundGroupPoolCreator, edits the prefab's first group or playlist
 * entry, runs CreateItems and then starts playback. A DynamicSoundGroupTrack added to an instance
 * marks it as poolable and records the prefab's settings before they are overridden. For sounds
 * played with no parent, a UniRx per-frame subscription waits for the playing variation to stop,
 * then deactivates the instance under MasterAudioPool or destroys it. The clip-only overloads load
 * a fixed prefab from Resources and forward to the prefab overloads, with static scratch fields
 * carrying objects between the steps of one call.
 */
using System;
using DarkTonic.MasterAudio;
using UniRx;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Every field is static, so the pool lists, the two parent transforms and the scratch references
/// are shared by all callers of every overload.
/// </summary>
public static class MasterAudioExtensions
{
    /// <summary>
    /// Value returned by every play method: the instance that was used, plus MasterAudio's own
    /// result for the sound.
    /// </summary>
    public struct PlaySoundResult
    {
        /// <summary>
        /// The clone or pooled instance. A watcher or the failure branch may later deactivate or
        /// destroy it, so a holder should test it before use.
        /// </summary>
        public GameObject dynamicObject;
        /// <summary>
        /// Left null by the playlist overload, and null whenever the MasterAudio play call returned
        /// null.
        /// </summary>
        public DarkTonic.MasterAudio.PlaySoundResult soundResult;
    }
    /// <summary>
    /// A default struct with both fields null. It is returned when the clip passed to a clip-only
    /// overload is null, or when the prefab passed to a prefab overload is null.
    /// </summary>
    public static readonly PlaySoundResult NullResult = new PlaySoundResult();

    /// <summary>
    /// Idle instances for each prefab, keyed by the prefab's own GetHashCode. GetPoolDynamicObject
    /// only removes entries from the front of a list; no method here adds to the lists.
    /// </summary>
    public static Dictionary<int, List<GameObject>> dynamicGameObjectDict = new Dictionary<int, List<GameObject>>();
    private static Transform m_dynamicMasterAudioParent = null;

    /// <summary>
    /// Parent for instances that should end with the scene. It is not marked DontDestroyOnLoad, so
    /// a scene load destroys it and its children. Unity's overloaded != then treats the destroyed
    /// object as null, and the getter creates a fresh one.
    /// </summary>
    public static Transform DynamicMasterAudioParent
    {
        get
        {
            if (m_dynamicMasterAudioParent != null)
            {
                return m_dynamicMasterAudioParent;
            }

            // Created on first use only, then cached in the backing field above.
            var parent = new GameObject("DynamicMasterAudioParent");
            m_dynamicMasterAudioParent = parent.transform;
            return m_dynamicMasterAudioParent;
        }
    }

    /// <summary>
    /// Resources paths of the default prefabs used by the clip-only overloads: one for 2D sounds,
    /// one for 3D sounds and one for playlists.
    /// </summary>
    public const string PATH2D = "MasterAudio/M2DS";
    public const string PATH3D = "MasterAudio/M3DS";
    public const string PATHLIST = "MasterAudio/MPL";

    /// <summary>
    /// Root for pooled instances, both those that should persist across scenes and those that have
    /// finished playing. Every use of it sits behind usePool being true, which means
    /// GetPoolDynamicObject has already run and created it.
    /// </summary>
    public static Transform MasterAudioPool = null;
    /// <summary>
    /// Out target for the dictionary lookup in GetPoolDynamicObject.
    /// </summary>
    static List<GameObject> tempPoolList;
    /// <summary>
    /// Scratch references that pass objects between the steps of one play call. The play methods
    /// null the references they used just before returning, so the per-frame lambdas rely on
    /// captured locals instead of these fields.
    /// </summary>
    private static DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator tempDynamicSoundGroupPoolCreator = null;
    private static DynamicSoundGroupTrack tempDynamicSoundGroupTrack = null;
    private static GameObject tempObject = null;
    private static DynamicSoundGroup tempDynamicSoundGroup = null;
    private static DarkTonic.MasterAudio.MasterAudio.Playlist tempPlaylist = null;
    private static string tempName = string.Empty;

    /// <summary>
    /// Returns an idle instance of the prefab when its list has one, and otherwise a new clone. It
    /// also writes the prefab's hash into hashCode so the caller can record which list the instance
    /// belongs to. For example, a prefab hashing to 701 whose list holds [A, B] returns A and
    /// leaves [B]. With no list, or an empty one, it returns Instantiate(prefab).
    /// </summary>
    static GameObject GetPoolDynamicObject(GameObject gameobject, ref int hashCode)
    {
        // The pool root is created lazily. It carries a MasterAudioPoolObjTrack and is kept across
        // scene loads, so instances parented to it survive scene changes.
        if (MasterAudioPool == null)
        {
            MasterAudioPool = new GameObject("MasterAudioObjPool", typeof(MasterAudioPoolObjTrack)).transform;
            GameObject.DontDestroyOnLoad(MasterAudioPool.gameObject);
        }

        // This hashes the prefab, not an instance, so every clone of one prefab shares a single
        // list.
        hashCode = gameobject.GetHashCode();
        if (dynamicGameObjectDict.TryGetValue(hashCode, out tempPoolList))
        {
            if (tempPoolList.Count > 0)
            {
                // The front entry is taken and removed, so the same idle instance is never handed
                // out twice from the list.
                tempObject = tempPoolList[0];
                tempPoolList.RemoveAt(0);

                return tempObject;
            }
            else
            {
                // There is a list but it is empty, so a new, untracked clone is returned. The
                // caller decides whether to mark it for pooling.
                return GameObject.Instantiate(gameobject);
            }
        }
        else
        {
            // The prefab has no list at all, so this branch behaves the same as an empty list.
            return GameObject.Instantiate(gameobject);
        }
    }

    /// <summary>
    /// Playlist call for a bare clip. A null clip returns NullResult before anything is loaded. The
    /// PATHLIST prefab is loaded on every call and forwarded with pooling on; if the load finds
    /// nothing, the overload below returns NullResult.
    /// </summary>
    public static PlaySoundResult PlayKeyList(this DarkTonic.MasterAudio.MasterAudio masterAudio, AudioClip clip, string playListName = null, string key = null, Transform parent = null, bool? isLoop = null, bool destroyOnLoad = true)
    {
        if (clip == null)
            return NullResult;

        tempObject = Resources.Load<GameObject>(PATHLIST);
        return PlayKeyList(masterAudio, tempObject, clip, playListName, key, parent, isLoop, true, destroyOnLoad);
    }

    /// <summary>
    /// Plays the instance's first playlist with its first song replaced by clip. Unlike the sound
    /// overloads it sets up no watcher, so the instance stays active until the caller handles it.
    /// soundResult is always null.
    /// </summary>
    public static PlaySoundResult PlayKeyList(this DarkTonic.MasterAudio.MasterAudio masterAudio, GameObject dynamicList, AudioClip clip, string playListName = null, string key = null, Transform parent = null, bool? isLoop = null, bool usePool = true, bool destroyOnLoad = true)
    {
        if (dynamicList == null)
            return NullResult;

        // Stays -1 when pooling is off. Only pooled instances get the prefab hash, which is the
        // key of their pool list.
        int hashcode = -1;
        if (usePool)
        {
            tempObject = GetPoolDynamicObject(dynamicList, ref hashcode);
        }
        else
        {
            tempObject = GameObject.Instantiate(dynamicList);
        }

        bool usePoolDynamicObj = false;

        // An instance that already has a DynamicSoundGroupTrack was set up on an earlier call. Its
        // stored creator and playlist are reused instead of populating again.
        if (usePool)
        {
            tempDynamicSoundGroupTrack = tempObject.GetComponent<DynamicSoundGroupTrack>();
            if (tempDynamicSoundGroupTrack != null)
            {
                usePoolDynamicObj = true;
                tempDynamicSoundGroupPoolCreator = tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupPoolCreator.canUseKey = true;
                tempPlaylist = tempDynamicSoundGroupPoolCreator.musicPlaylists[0];
            }
        }

        // For a fresh instance, the creator comes from the object itself. PopulateGroupData runs
        // before musicPlaylists[0] is read.
        if (!usePoolDynamicObj)
        {
            tempDynamicSoundGroupPoolCreator = tempObject.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>();
            tempDynamicSoundGroupPoolCreator.PopulateGroupData();
            tempPlaylist = tempDynamicSoundGroupPoolCreator.musicPlaylists[0];
        }

        // Only a fresh instance reaches this check. Whether the prefab's first song already has a
        // clip decides if this instance may join the pool at all.
        if (usePool && !usePoolDynamicObj)
        {
            if (tempPlaylist.MusicSettings[0].clip != null)
            {
                //0番目の音がenableだった。　enableのオブジェクトをプールに入れていなかったらからのオブジェクトが参照できない様
                usePool = false;
            }
            else
            {
                // The track records the prefab hash, the creator, the creator's current key and
                // the first song's loop flag before the overrides below change them.
                tempDynamicSoundGroupTrack = tempObject.AddComponent<DynamicSoundGroupTrack>();
                tempDynamicSoundGroupTrack.hashcode = hashcode;
                tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator = tempDynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupTrack.originalKey = tempDynamicSoundGroupPoolCreator.key;
                tempDynamicSoundGroupTrack.playlist = tempPlaylist;
                tempDynamicSoundGroupTrack.originalListLoop = tempPlaylist.MusicSettings[0].isLoop;
            }
        }

        // When usePool is still true here, the track is never null: it was either found on a
        // reused instance or just added. Activating it covers an instance that was deactivated
        // when it was returned to the pool.
        if (usePool)
        {
            tempDynamicSoundGroupTrack.gameObject.SetActive(true);
        }

        // A null or empty key is replaced by the instance's hash as text, so separate instances
        // get separate keys. For example, an instance hash of 52817 gives the key "52817".
        if (string.IsNullOrEmpty(key))
        {
            tempDynamicSoundGroupPoolCreator.key = tempObject.GetHashCode().ToString();
        }
        else
        {
            tempDynamicSoundGroupPoolCreator.key = key;
        }

        // A null clip keeps whatever clip the first song already has.
        if (clip != null)
        {
            tempPlaylist.MusicSettings[0].clip = clip;
        }

        // With no value, the prefab's loop flag stays as it is; true or false overwrites it.
        if (isLoop.HasValue)
        {
            tempPlaylist.MusicSettings[0].isLoop = isLoop.Value;
        }

        // Here CreateItems always gets true, whatever usePool is. The sound overloads pass usePool
        // instead.
        tempDynamicSoundGroupPoolCreator.CreateItems(true);
        // Lifetime choice. A persistent pooled instance goes under MasterAudioPool, a persistent
        // unpooled one is marked DontDestroyOnLoad itself, and anything else goes under
        // DynamicMasterAudioParent and ends with the scene.
        if (!destroyOnLoad)
        {
            if (usePool)
            {
                tempObject.transform.SetParent(MasterAudioPool);
            }
            else
            {
                GameObject.DontDestroyOnLoad(tempObject);
            }
        }
        else
        {
            tempObject.transform.SetParent(MasterAudioExtensions.DynamicMasterAudioParent);
        }

        // With no controller name, the playlist is started by its own name only. Otherwise it is
        // started on the named controller.
        if (string.IsNullOrEmpty(playListName))
        {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist(tempPlaylist.playlistName);
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist(playListName, tempPlaylist.playlistName);
        }

        // A caller-given parent is applied after playback starts and replaces the lifetime parent
        // chosen above.
        if (parent != null)
        {
            tempDynamicSoundGroupPoolCreator.transform.SetParent(parent);
        }
        // The instance is copied to a local before the scratch fields are cleared, because it is
        // what the method returns.
        var result = tempObject;
        tempDynamicSoundGroupTrack = null;
        tempDynamicSoundGroupPoolCreator = null;
        tempPlaylist = null;
        tempObject = null;
        return new PlaySoundResult() { dynamicObject = result, soundResult = null };

    }

    /// <summary>
    /// 3D sound at a fixed point for a bare clip. A null clip returns NullResult; otherwise the
    /// PATH3D prefab is loaded and the call is forwarded with pooling on.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DAtVector3( this DarkTonic.MasterAudio.MasterAudio masterAudio, AudioClip clip, string busName, Vector3 sourcePosition, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool destroyOnLoad = true)
    {
        if (clip == null)
            return NullResult;

        tempObject = Resources.Load<GameObject>(PATH3D);
        return PlayKeySound3DAtVector3(masterAudio, tempObject, clip, busName, sourcePosition, key: key, parent: parent, volumePercentage: volumePercentage, pitch: pitch, delaySoundTime: delaySoundTime, variationName: variationName, destroyOnLoad:destroyOnLoad);
    }

    /// <summary>
    /// Same as the point overload, but the sound is placed at sourceTrans through the
    /// transform-based prefab overload.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DAtTransform( this DarkTonic.MasterAudio.MasterAudio masterAudio, AudioClip clip, string busName, Transform sourceTrans, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool destroyOnLoad = true)
    {
        if (clip == null)
            return NullResult;

        tempObject = Resources.Load<GameObject>(PATH3D);
        return PlayKeySound3DAtTransform(masterAudio, tempObject, clip, busName, sourceTrans, key: key, parent: parent, volumePercentage: volumePercentage, pitch: pitch, delaySoundTime: delaySoundTime, variationName: variationName, destroyOnLoad:destroyOnLoad);
    }

    /// <summary>
    /// Same again, forwarding to the overload that makes the sound follow sourceTrans.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DFollowTransform( this DarkTonic.MasterAudio.MasterAudio masterAudio, AudioClip clip, string busName, Transform sourceTrans, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool destroyOnLoad = true)
    {
        if (clip == null)
            return NullResult;

        tempObject = Resources.Load<GameObject>(PATH3D);
        return PlayKeySound3DFollowTransform(masterAudio, tempObject, clip, busName, sourceTrans, key: key, parent: parent, volumePercentage: volumePercentage, pitch: pitch, delaySoundTime: delaySoundTime, variationName: variationName, destroyOnLoad:destroyOnLoad);
    }

    /// <summary>
    /// Plays the first group of the instance at sourcePosition. After setup, the instance is
    /// cleaned up by a per-frame watcher, by the failure branch, or not at all when a parent is
    /// given.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DAtVector3( this DarkTonic.MasterAudio.MasterAudio masterAudio, GameObject dynamicSound, AudioClip clip, string busName, Vector3 sourcePosition, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool usePool = true, bool destroyOnLoad = true)
    {
        if (dynamicSound == null)
            return NullResult;

        int hashcode = -1;
        if (usePool)
        {
            // The pooled path records the prefab hash through hashcode for the track added below.
            tempObject = GetPoolDynamicObject(dynamicSound, ref hashcode);
        }
        else
        {
            tempObject = GameObject.Instantiate(dynamicSound);
        }

        bool usePoolDynamicObj = false;

        if (usePool)
        {
            // A track on the instance means it was set up before. Its creator and first group are
            // reused as they are.
            tempDynamicSoundGroupTrack = tempObject.GetComponent<DynamicSoundGroupTrack>();
            if (tempDynamicSoundGroupTrack != null)
            {
                usePoolDynamicObj = true;
                tempDynamicSoundGroupPoolCreator = tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupPoolCreator.canUseKey = true;
                // The first group in GroupsToCreate is the only group this method edits and plays.
                tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
            }
        }

        if (!usePoolDynamicObj)
        {
            // A fresh instance populates its group data before GroupsToCreate[0] is read.
            tempDynamicSoundGroupPoolCreator = tempObject.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>();
            tempDynamicSoundGroupPoolCreator.PopulateGroupData();
            tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
        }

        // A fresh instance whose first variation already has a clip stays unpooled for this call.
        // Otherwise it is marked poolable below.
        if (usePool && !usePoolDynamicObj)
        {
            if (tempDynamicSoundGroup.groupVariations[0].VarAudio.clip != null)
            {
                //0番目の音がenableだった。　enableのオブジェクトをプールに入れていなかったらからのオブジェクトが参照できない様
                usePool = false;
            }
            else
            {
                // Besides the key, the track saves the group's bus index and the first bus name
                // before the bus override changes them. The group gets a back-reference to the
                // track.
                tempDynamicSoundGroupTrack = tempObject.AddComponent<DynamicSoundGroupTrack>();
                tempDynamicSoundGroupTrack.hashcode = hashcode;
                tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator = tempDynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupTrack.originalKey = tempDynamicSoundGroupPoolCreator.key;
                tempDynamicSoundGroupTrack.dynamicSoundGroup = tempDynamicSoundGroup;
                tempDynamicSoundGroupTrack.originalBusIndex = tempDynamicSoundGroup.busIndex;
                tempDynamicSoundGroupTrack.originalBusName = tempDynamicSoundGroupPoolCreator.groupBuses[0].busName;
                tempDynamicSoundGroup.dynamicSoundGroupTrack = tempDynamicSoundGroupTrack;
            }
        }

        if (usePool)
        {
            // The track is non-null whenever usePool is still true, because it was found or added
            // above.
            tempDynamicSoundGroupTrack.gameObject.SetActive(true);
        }

        // A null or empty key becomes the instance hash as text, as in the playlist overload.
        if (string.IsNullOrEmpty(key))
        {
            tempDynamicSoundGroupPoolCreator.key = tempObject.GetHashCode().ToString();
        }
        else
        {
            tempDynamicSoundGroupPoolCreator.key = key;
        }

        // A null busName removes the first bus entry and sets busIndex to 0. An empty string keeps
        // the prefab's bus. Any other value renames the first bus; for example, "SFX" sets
        // groupBuses[0].busName to "SFX".
        if (busName == null)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses.RemoveAt(0);
            tempDynamicSoundGroup.busIndex = 0;
        }
        else if (busName != string.Empty)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses[0].busName = busName;
        }

        if (clip != null)
        {
            // A null clip keeps the first variation's existing clip.
            tempDynamicSoundGroup.groupVariations[0].VarAudio.clip = clip;
        }

        // Runs after the key, bus and clip overrides and before the play call, which addresses the
        // group by its name.
        tempDynamicSoundGroupPoolCreator.CreateItems(usePool);
        if (!destroyOnLoad)
        {
            if (usePool)
            {
                tempObject.transform.SetParent(MasterAudioPool);
            }
            else
            {
                GameObject.DontDestroyOnLoad(tempObject);
            }
        }
        else
        {
            tempObject.transform.SetParent(MasterAudioExtensions.DynamicMasterAudioParent);
        }

        // Plays the group by name at sourcePosition. A null pitch is passed through as given, and
        // variationName may pick a specific variation.
        DarkTonic.MasterAudio.PlaySoundResult result = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3(tempDynamicSoundGroup.name, sourcePosition, volumePercentage, pitch, delaySoundTime, variationName);

        // A local copy, because the lambda below runs on later frames, after tempObject has been
        // set to null.
        var _tempObj = tempObject;

        if (result != null)
        {
            if (parent == null)
            {
                // With no parent, the instance is polled every frame until its sound stops. Only
                // then is it returned to the pool or destroyed.
                var eu = Observable.EveryUpdate();
                CompositeDisposable disposables = new CompositeDisposable();

                eu.Subscribe(x =>
                {
                    // Unity's bool conversion is false once ActingVariation is null or destroyed.
                    // In that case the subscription ends without touching the instance.
                    if (result.ActingVariation)
                    {
                        // The activeSelf test skips an instance that is already inactive, for
                        // example one already put back in the pool.
                        if (!result.ActingVariation.IsPlaying && _tempObj.activeSelf)
                        {
                            //並列処理を意識するとActingVariationが再利用されている？
                            if (usePool)
                            {
                                // Returning the instance means calling SetUsePool, moving it under
                                // the pool root and deactivating it. The captured usePool reflects
                                // the earlier clip check.
                                if (_tempObj)
                                {
                                    _tempObj.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>().SetUsePool(usePool);
                                    _tempObj.transform.SetParent(MasterAudioPool);
                                    _tempObj.SetActive(false);
                                }
                            }
                            else
                            {
                                // An unpooled instance is destroyed once its sound has finished.
                                GameObject.Destroy(_tempObj);
                            }
                            // Clearing the CompositeDisposable disposes the subscription, so each
                            // instance is handled once.
                            disposables.Clear();
                        }
                    }
                    else
                    {
                        disposables.Clear();
                    }
                }).AddTo(disposables);
            }
            else
            {
                // With a caller-given parent, no watcher is set up. The instance follows that
                // parent and stays until the caller handles it.
                tempDynamicSoundGroupPoolCreator.transform.SetParent(parent);
            }
        }
        else
        {
            // A null result means nothing played, so the instance is returned to the pool or
            // destroyed at once. The returned struct still references it.
            if (usePool)
            {
                if (_tempObj)
                {
                    tempDynamicSoundGroupPoolCreator.SetUsePool(usePool);
                    _tempObj.transform.SetParent(MasterAudioPool);
                    _tempObj.SetActive(false);
                }
            }
            else
            {
                GameObject.Destroy(_tempObj);
            }
        }
        // The shared scratch references are cleared now that the instance is held in the local
        // _tempObj.
        tempDynamicSoundGroupTrack = null;
        tempDynamicSoundGroupPoolCreator = null;
        tempDynamicSoundGroup = null;
        tempObject = null;

        // When result is null, dynamicObject is already inactive or about to be destroyed.
        return new PlaySoundResult() { dynamicObject = _tempObj, soundResult = result };
    }

    /// <summary>
    /// Same flow as the point overload, but the sound is played at sourceTrans, and group data is
    /// populated a second time after the key is set.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DAtTransform( this DarkTonic.MasterAudio.MasterAudio masterAudio, GameObject dynamicSound, AudioClip clip, string busName, Transform sourceTrans, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool usePool = true, bool destroyOnLoad = true)
    {
        if (dynamicSound == null)
            return NullResult;

        int hashcode = -1;
        if (usePool)
        {
            // The pooled path reuses an idle instance or clones the prefab, and writes the prefab
            // hash into hashcode.
            tempObject = GetPoolDynamicObject(dynamicSound, ref hashcode);
        }
        else
        {
            tempObject = GameObject.Instantiate(dynamicSound);
        }

        bool usePoolDynamicObj = false;

        if (usePool)
        {
            // A track found on the instance means the stored creator and first group are reused.
            tempDynamicSoundGroupTrack = tempObject.GetComponent<DynamicSoundGroupTrack>();
            if (tempDynamicSoundGroupTrack != null)
            {
                usePoolDynamicObj = true;
                tempDynamicSoundGroupPoolCreator = tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupPoolCreator.canUseKey = true;
                tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
            }
        }

        if (!usePoolDynamicObj)
        {
            tempDynamicSoundGroupPoolCreator = tempObject.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>();
            tempDynamicSoundGroupPoolCreator.PopulateGroupData();
            tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
        }

        // For a fresh instance, a clip already on the first variation keeps this call unpooled.
        // Otherwise the track below records the originals.
        if (usePool && !usePoolDynamicObj)
        {
            if (tempDynamicSoundGroup.groupVariations[0].VarAudio.clip != null)
            {
                //0番目の音がenableだった。　enableのオブジェクトをプールに入れていなかったらからのオブジェクトが参照できない様
                usePool = false;
            }
            else
            {
                tempDynamicSoundGroupTrack = tempObject.AddComponent<DynamicSoundGroupTrack>();
                tempDynamicSoundGroupTrack.hashcode = hashcode;
                tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator = tempDynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupTrack.originalKey = tempDynamicSoundGroupPoolCreator.key;
                tempDynamicSoundGroupTrack.dynamicSoundGroup = tempDynamicSoundGroup;
                tempDynamicSoundGroupTrack.originalBusIndex = tempDynamicSoundGroup.busIndex;
                tempDynamicSoundGroupTrack.originalBusName = tempDynamicSoundGroupPoolCreator.groupBuses[0].busName;
                tempDynamicSoundGroup.dynamicSoundGroupTrack = tempDynamicSoundGroupTrack;
            }
        }

        if (usePool)
        {
            tempDynamicSoundGroupTrack.gameObject.SetActive(true);
        }

        // Key rule as above: the given key, or the instance hash as text.
        if (string.IsNullOrEmpty(key))
        {
            tempDynamicSoundGroupPoolCreator.key = tempObject.GetHashCode().ToString();
        }
        else
        {
            tempDynamicSoundGroupPoolCreator.key = key;
        }

        // This second PopulateGroupData runs on reused and fresh instances alike, after the key is
        // set and before the bus and clip overrides.
        tempDynamicSoundGroupPoolCreator.PopulateGroupData();

        // Bus rule as above: null removes the first bus, "" keeps it, any other value renames it.
        if (busName == null)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses.RemoveAt(0);
            tempDynamicSoundGroup.busIndex = 0;
        }
        else if (busName != string.Empty)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses[0].busName = busName;
        }

        if (clip != null)
        {
            tempDynamicSoundGroup.groupVariations[0].VarAudio.clip = clip;
        }

        // Creates the items with the final settings before the group is played by name.
        tempDynamicSoundGroupPoolCreator.CreateItems(usePool);
        // Same lifetime parenting as the other overloads, chosen by destroyOnLoad and usePool.
        if (!destroyOnLoad)
        {
            if (usePool)
            {
                tempObject.transform.SetParent(MasterAudioPool);
            }
            else
            {
                GameObject.DontDestroyOnLoad(tempObject);
            }
        }
        else
        {
            tempObject.transform.SetParent(MasterAudioExtensions.DynamicMasterAudioParent);
        }

        // Plays the group at sourceTrans. The trailing arguments are passed as null, false, false.
        DarkTonic.MasterAudio.PlaySoundResult result = DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform(tempDynamicSoundGroup.name, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName, null, false, false);

        // Captured for the lambda and for the return value, since tempObject is nulled below.
        var _tempObj = tempObject;

        if (result != null)
        {
            if (parent == null)
            {
                var eu = Observable.EveryUpdate();
                CompositeDisposable disposables = new CompositeDisposable();

                // The per-frame watcher returns or destroys the instance once its variation stops,
                // then disposes itself.
                eu.Subscribe(x =>
                {
                    if (result.ActingVariation)
                    {
                        if (!result.ActingVariation.IsPlaying && _tempObj.activeSelf)
                        {
                       //並列処理を意識するとActingVariationが再利用されている？
                            if (usePool)
                            {
                                _tempObj.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>().SetUsePool(usePool);
                                _tempObj.transform.SetParent(MasterAudioPool);
                                _tempObj.SetActive(false);
                            }
                            else
                            {
                                GameObject.Destroy(_tempObj);
                            }

                            disposables.Clear();
                        }
                    }
                    else
                    {
                        disposables.Clear();
                    }
                }).AddTo(disposables);
            }
            else
            {
                // With a parent given, the instance is reparented and left for the caller.
                tempDynamicSoundGroupPoolCreator.transform.SetParent(parent);
            }
        }
        else
        {
            // If nothing played, the instance is cleaned up immediately instead of waiting for a
            // watcher.
            if (usePool)
            {
                if (_tempObj)
                {
                    tempDynamicSoundGroupPoolCreator.SetUsePool(usePool);
                    _tempObj.transform.SetParent(MasterAudioPool);
                    _tempObj.SetActive(false);
                }
            }
            else
            {
                GameObject.Destroy(_tempObj);
            }
        }
        tempDynamicSoundGroupTrack = null;
        tempDynamicSoundGroupPoolCreator = null;
        tempDynamicSoundGroup = null;
        tempObject = null;

        // soundResult is MasterAudio's result and may be null.
        return new PlaySoundResult() { dynamicObject = _tempObj, soundResult = result };
    }

    /// <summary>
    /// Same flow as the transform overload, but the sound is played so that it follows sourceTrans.
    /// </summary>
    public static PlaySoundResult PlayKeySound3DFollowTransform( this DarkTonic.MasterAudio.MasterAudio masterAudio, GameObject dynamicSound, AudioClip clip, string busName, Transform sourceTrans, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool usePool = true, bool destroyOnLoad = true)
    {
        if (dynamicSound == null)
            return NullResult;

        int hashcode = -1;

        if (usePool)
        {
            // The pooled path fills hashcode with the prefab's hash for the track.
            tempObject = GetPoolDynamicObject(dynamicSound, ref hashcode);
        }
        else
        {
            tempObject = GameObject.Instantiate(dynamicSound);
        }

        bool usePoolDynamicObj = false;

        if (usePool)
        {
            // A reused instance keeps its stored creator and first group.
            tempDynamicSoundGroupTrack = tempObject.GetComponent<DynamicSoundGroupTrack>();
            if (tempDynamicSoundGroupTrack != null)
            {
                usePoolDynamicObj = true;
                tempDynamicSoundGroupPoolCreator = tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupPoolCreator.canUseKey = true;
                tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
            }
        }

        if (!usePoolDynamicObj)
        {
            tempDynamicSoundGroupPoolCreator = tempObject.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>();
            tempDynamicSoundGroupPoolCreator.PopulateGroupData();
            tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
        }

        // A fresh instance is pooled only when its first variation has no clip yet.
        if (usePool && !usePoolDynamicObj)
        {
            if (tempDynamicSoundGroup.groupVariations[0].VarAudio.clip != null)
            {
                //0番目の音がenableだった。　enableのオブジェクトをプールに入れていなかったらからのオブジェクトが参照できない様
                usePool = false;
            }
            else
            {
                tempDynamicSoundGroupTrack = tempObject.AddComponent<DynamicSoundGroupTrack>();
                tempDynamicSoundGroupTrack.hashcode = hashcode;
                tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator = tempDynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupTrack.originalKey = tempDynamicSoundGroupPoolCreator.key;
                tempDynamicSoundGroupTrack.dynamicSoundGroup = tempDynamicSoundGroup;
                tempDynamicSoundGroupTrack.originalBusIndex = tempDynamicSoundGroup.busIndex;
                tempDynamicSoundGroupTrack.originalBusName = tempDynamicSoundGroupPoolCreator.groupBuses[0].busName;
                tempDynamicSoundGroup.dynamicSoundGroupTrack = tempDynamicSoundGroupTrack;
            }
        }

        if (usePool)
        {
            tempDynamicSoundGroupTrack.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(key))
        {
            tempDynamicSoundGroupPoolCreator.key = tempObject.GetHashCode().ToString();
        }
        else
        {
            tempDynamicSoundGroupPoolCreator.key = key;
        }

        // A second populate after the key is set, matching the transform overload.
        tempDynamicSoundGroupPoolCreator.PopulateGroupData();

        // The null, empty and other busName cases behave exactly as in the overloads above.
        if (busName == null)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses.RemoveAt(0);
            tempDynamicSoundGroup.busIndex = 0;
        }
        else if (busName != string.Empty)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses[0].busName = busName;
        }

        if (clip != null)
        {
            tempDynamicSoundGroup.groupVariations[0].VarAudio.clip = clip;
        }

        // Runs after every override and before the follow-transform play call.
        tempDynamicSoundGroupPoolCreator.CreateItems(usePool);
        if (!destroyOnLoad)
        {
            if (usePool)
            {
                tempObject.transform.SetParent(MasterAudioPool);
            }
            else
            {
                GameObject.DontDestroyOnLoad(tempObject);
            }
        }
        else
        {
            tempObject.transform.SetParent(MasterAudioExtensions.DynamicMasterAudioParent);
        }
        // Starts the group following sourceTrans, with the same trailing null, false, false
        // arguments.
        DarkTonic.MasterAudio.PlaySoundResult result = DarkTonic.MasterAudio.MasterAudio.PlaySound3DFollowTransform(tempDynamicSoundGroup.name, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName, null, false, false);

        var _tempObj = tempObject;

        if (result != null)
        {
            if (parent == null)
            {
                var eu = Observable.EveryUpdate();
                CompositeDisposable disposables = new CompositeDisposable();

                // Polls each frame until the variation stops, then deactivates the instance under
                // MasterAudioPool or destroys it and ends the subscription.
                eu.Subscribe(x =>
                {
                    if (result.ActingVariation)
                    {
                        if (!result.ActingVariation.IsPlaying && _tempObj.activeSelf)
                        {
                            //並列処理を意識するとActingVariationが再利用されている？
                            if (usePool)
                            {
                                _tempObj.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>().SetUsePool(usePool);
                                _tempObj.transform.SetParent(MasterAudioPool);
                                _tempObj.SetActive(false);
                            }
                            else
                            {
                                GameObject.Destroy(_tempObj);
                            }
                            disposables.Clear();
                        }
                    }
                    else
                    {
                        disposables.Clear();
                    }
                }).AddTo(disposables);
            }
            else
            {
                tempDynamicSoundGroupPoolCreator.transform.SetParent(parent);
            }
        }
        else
        {
            // If the play call returned null, cleanup happens here straight away.
            if (usePool)
            {
                if (_tempObj)
                {
                    tempDynamicSoundGroupPoolCreator.SetUsePool(usePool);
                    _tempObj.transform.SetParent(MasterAudioPool);
                    _tempObj.SetActive(false);
                }
            }
            else
            {
                GameObject.Destroy(_tempObj);
            }
        }

        tempDynamicSoundGroupTrack = null;
        tempDynamicSoundGroupPoolCreator = null;
        tempDynamicSoundGroup = null;
        tempObject = null;

        return new PlaySoundResult() { dynamicObject = _tempObj, soundResult = result };
    }

    /// <summary>
    /// 2D sound for a bare clip. A null clip returns NullResult; otherwise the PATH2D prefab is
    /// loaded and forwarded with pooling on.
    /// </summary>
    public static PlaySoundResult PlayKeySound2D( this DarkTonic.MasterAudio.MasterAudio masterAudio, AudioClip clip, string busName, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null,bool destroyOnLoad = true)
    {
        if (clip == null)
            return NullResult;

        tempObject = Resources.Load<GameObject>(PATH2D);
        return PlayKeySound2D(masterAudio, dynamicSound: tempObject, clip: clip, busName: busName, key: key, parent: parent, volumePercentage: volumePercentage, pitch: pitch, delaySoundTime: delaySoundTime, variationName: variationName, destroyOnLoad: destroyOnLoad);
    }

    /// <summary>
    /// Non-positional version of the sound overloads. busName is optional here and defaults to
    /// null, which removes the prefab's first bus unless "" is passed.
    /// </summary>
    public static PlaySoundResult PlayKeySound2D( this DarkTonic.MasterAudio.MasterAudio masterAudio, GameObject dynamicSound, AudioClip clip, string busName = null, string key = null, Transform parent = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool usePool = true, bool destroyOnLoad = true)
    {
        if (dynamicSound == null)
            return NullResult;

        int hashcode = -1;
        if (usePool)
        {
            // The pooled path takes an idle instance or clones the prefab, and records the prefab
            // hash in hashcode.
            tempObject = GetPoolDynamicObject(dynamicSound, ref hashcode);
        }
        else
        {
            tempObject = GameObject.Instantiate(dynamicSound);
        }

        bool usePoolDynamicObj = false;
        // A track on the instance marks it as set up earlier, so its creator and first group are
        // reused.
        if (usePool)
        {
            tempDynamicSoundGroupTrack = tempObject.GetComponent<DynamicSoundGroupTrack>();
            if (tempDynamicSoundGroupTrack != null)
            {
                usePoolDynamicObj = true;
                tempDynamicSoundGroupPoolCreator = tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupPoolCreator.canUseKey = true;
                tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
            }
        }

        if (!usePoolDynamicObj)
        {
            tempDynamicSoundGroupPoolCreator = tempObject.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>();
            tempDynamicSoundGroupPoolCreator.PopulateGroupData();
            tempDynamicSoundGroup = tempDynamicSoundGroupPoolCreator.GroupsToCreate[0];
        }

        // Pool eligibility of a fresh instance again depends on whether the first variation
        // already has a clip.
        if (usePool && !usePoolDynamicObj)
        {
            if (tempDynamicSoundGroup.groupVariations[0].VarAudio.clip != null)
            {
                //0番目の音がenableだった。　enableのオブジェクトをプールに入れていなかったらからのオブジェクトが参照できない様
                usePool = false;
            }
            else
            {
                tempDynamicSoundGroupTrack = tempObject.AddComponent<DynamicSoundGroupTrack>();
                tempDynamicSoundGroupTrack.hashcode = hashcode;
                tempDynamicSoundGroupTrack.dynamicSoundGroupPoolCreator = tempDynamicSoundGroupPoolCreator;
                tempDynamicSoundGroupTrack.originalKey = tempDynamicSoundGroupPoolCreator.key;
                tempDynamicSoundGroupTrack.dynamicSoundGroup = tempDynamicSoundGroup;
                tempDynamicSoundGroupTrack.originalBusIndex = tempDynamicSoundGroup.busIndex;
                tempDynamicSoundGroupTrack.originalBusName = tempDynamicSoundGroupPoolCreator.groupBuses[0].busName;
                tempDynamicSoundGroup.dynamicSoundGroupTrack = tempDynamicSoundGroupTrack;
            }
        }

        if (usePool)
        {
            tempDynamicSoundGroupTrack.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(key))
        {
            tempDynamicSoundGroupPoolCreator.key = tempObject.GetHashCode().ToString();
        }
        else
        {
            tempDynamicSoundGroupPoolCreator.key = key;
        }

        // Populated again after the key is set, as in the 3D transform overloads.
        tempDynamicSoundGroupPoolCreator.PopulateGroupData();

        if (busName == null)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses.RemoveAt(0);
            tempDynamicSoundGroup.busIndex = 0;
        }
        else if (busName != string.Empty)
        {
            tempDynamicSoundGroupPoolCreator.groupBuses[0].busName = busName;
        }

        if (clip != null)
        {
            tempDynamicSoundGroup.groupVariations[0].VarAudio.clip = clip;
        }

        // Builds the items from the final settings before playback looks the group up by name.
        tempDynamicSoundGroupPoolCreator.CreateItems(usePool);
        if (!destroyOnLoad)
        {
            if (usePool)
            {
                tempObject.transform.SetParent(MasterAudioPool);
            }
            else
            {
                GameObject.DontDestroyOnLoad(tempObject);
            }
        }
        else
        {
            tempObject.transform.SetParent(MasterAudioExtensions.DynamicMasterAudioParent);
        }

        // Plays the group without a position, using the given volume, pitch, delay and variation.
        DarkTonic.MasterAudio.PlaySoundResult result = DarkTonic.MasterAudio.MasterAudio.PlaySound(tempDynamicSoundGroup.name, volumePercentage, pitch, delaySoundTime, variationName, null, false, false);

        var _tempObj = tempObject;

        if (result != null)
        {
            if (parent == null)
            {
                // With no parent, the instance is watched every frame and cleaned up once the
                // variation stops playing.
                var eu = Observable.EveryUpdate();
                CompositeDisposable disposables = new CompositeDisposable();

                eu.Subscribe(x =>
                {
                    if (result.ActingVariation)
                    {
                        if (!result.ActingVariation.IsPlaying && _tempObj.activeSelf)
                        {
                            //並列処理を意識するとActingVariationが再利用されている？
                            if (usePool)
                            {
                                _tempObj.GetComponent<DarkTonic.MasterAudio.DynamicSoundGroupPoolCreator>().SetUsePool(usePool);
                                _tempObj.transform.SetParent(MasterAudioPool);
                                _tempObj.SetActive(false);
                            }
                            else
                            {
                                GameObject.Destroy(_tempObj);
                            }
                            disposables.Clear();
                        }
                    }
                    else
                    {
                        disposables.Clear();
                    }
                }).AddTo(disposables);
            }
            else
            {
                // Passing false keeps the instance's local position, rotation and scale relative
                // to the new parent. The 3D overloads keep the world position instead.
                tempDynamicSoundGroupPoolCreator.transform.SetParent(parent, false);
            }
        }
        else
        {
            // If the play call returned null, the instance is returned to the pool or destroyed
            // immediately.
            if (usePool)
            {
                tempDynamicSoundGroupPoolCreator.SetUsePool(usePool);
                _tempObj.transform.SetParent(MasterAudioPool);
                _tempObj.SetActive(false);
            }
            else
            {
                GameObject.Destroy(_tempObj);
            }
        }
        tempDynamicSoundGroupTrack = null;
        tempDynamicSoundGroupPoolCreator = null;
        tempDynamicSoundGroup = null;
        tempObject = null;

        // The caller receives the instance and MasterAudio's result, which is null when nothing
        // played.
        return new PlaySoundResult() { dynamicObject = _tempObj, soundResult = result };
    }
}
