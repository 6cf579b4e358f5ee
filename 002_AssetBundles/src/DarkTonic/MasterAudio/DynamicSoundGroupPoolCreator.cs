/*
 * Registers Master Audio buses, sound groups, music ducking entries, custom event categories,
 * custom events and playlists from this creator, and later unregisters them. The static
 * dictionaries count registrations per name across all instances. CreateItems adds one to each
 * name's count through AddReflection. RemoveItems subtracts one through RemoveReflection and
 * deletes an item from Master Audio only when its count reaches zero, which for most item kinds
 * also requires the item to be temporary. OnDestroy and RemoveItems share
 * delayDestroyMasterAudiouGroup, so a still-counted group that OnDestroy skips is later deleted
 * without pooling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {
    // ReSharper disable once CheckNamespace
    public class DynamicSoundGroupPoolCreator : DynamicSoundGroupCreator {
        #region Public fields

        /// <summary>
        /// When key is empty at CreateItems, the hash code of this object, as a string, becomes the
        /// key.
        /// </summary>
        public GameObject keyGameObject;
        /// <summary>
        /// Appended to the original names of groups, custom events and playlists, so separate
        /// instances produce distinct names.
        /// </summary>
        public string key = string.Empty;

        #endregion

        #region Private fields
        /// <summary>
        /// Cleared at the end of CreateItems, so the key suffix is applied only on the first run.
        /// Later runs keep the names already assigned.
        /// </summary>
        [HideInInspector]
        public bool canUseKey = true;
        /// <summary>
        /// Limits the removal of filter components from variations to the first CreateItems call.
        /// </summary>
        private bool firstCreateItems = true;
        /// <summary>
        /// Passed to DeleteSoundGroup by RemoveItems and reset to false there. CreateItems uses its
        /// own isPool argument instead.
        /// </summary>
        private bool usePool = false;

        #endregion

        /// <summary>
        /// Counts are keyed by group transform name. OnDestroy also reads this to decide whether a
        /// group's destruction must be deferred.
        /// </summary>
        private static Dictionary<string, int> ReflectionAudioGroupInfo = new Dictionary<string, int>();
        /// <summary>
        /// Each of these maps a name to how many creations currently hold it. A missing key means a
        /// count of zero.
        /// </summary>
        public static Dictionary<string, int> ReflectionGroupBus = new Dictionary<string, int>();
        public static Dictionary<string, int> ReflectionCustomEvent = new Dictionary<string, int>();
        public static Dictionary<string, int> ReflectionCustomEventCategories = new Dictionary<string, int>();
        public static Dictionary<string, int> ReflectionPlayList = new Dictionary<string, int>();
        public static Dictionary<string, int> ReflectionMusicDuckingSounds = new Dictionary<string, int>();

        /// <summary>
        /// Names of groups whose GameObjects OnDestroy left alone. RemoveItems deletes them with
        /// pooling disabled and then drops the name.
        /// </summary>
        public static HashSet<string> delayDestroyMasterAudiouGroup = new HashSet<string>();

        #region Unity methods
        protected override void Awake() {
            base.Awake();
        }

        /// <summary>
        /// Skips removal during application shutdown or when removeGroupsOnSceneChange is off.
        /// Otherwise it removes items only while a Master Audio instance exists.
        /// </summary>
        private void OnDisable() {
            if (MasterAudio.AppIsShuttingDown) {
                return;
            }

            if (!removeGroupsOnSceneChange) {
                return;
            }

            // will be null in editor
            if (MasterAudio.SafeInstance != null) {
                RemoveItems();
            }
        }

        /// <summary>
        /// Returns at once if items already exist. Buses are handled before groups because each
        /// group resolves its bus by index into groupBuses.
        /// </summary>
        public override void CreateItems(bool isPool) {
            if (_hasCreated) {
                return;
            }

            // The key is derived before the instance check, so it is set even if creation then
            // returns early.
            if (string.IsNullOrEmpty(key) && keyGameObject != null) {
                key = keyGameObject.GetHashCode().ToString();
            }

            var ma = MasterAudio.Instance;
            if (ma == null) {
                return;
            }

            PopulateGroupData();

            // There are three cases. An existing bus is only looked up and never counted. A failed
            // creation, such as a duplicate, counts the bus that is already there. A new bus is
            // counted and configured, and its volume is set only when no saved volume exists.
            for (var i = 0; i < groupBuses.Count; i++) {
                var dem = groupBuses[i];
                if (dem.isExisting) {
                    var grp = MasterAudio.GrabBusByName(dem.busName);
                    if (grp == null) {
                        MasterAudio.LogWarning("Existing bus '" + dem.busName + "' was not found, specified in prefab '" + name + "'.");
                        continue;
                    }
                } else if (!MasterAudio.CreateBus(dem.busName, errorOnDuplicates, true)) {
                    var existingBus = MasterAudio.GrabBusByName(dem.busName);
                    if (existingBus != null) {
                        AddReflection(existingBus.busName, ReflectionGroupBus);
                    }
                } else {
                    var newBus = MasterAudio.GrabBusByName(dem.busName);
                    if (newBus == null) {
                        continue;
                    }

                    AddReflection(newBus.busName, ReflectionGroupBus);

                    var savedVol = PersistentAudioSettings.GetBusVolume(dem.busName);
                    if (savedVol == null) {
                        newBus.volume = dem.volume;
                        newBus.OriginalVolume = newBus.volume;
                    }

                    newBus.voiceLimit = dem.voiceLimit;
                    newBus.stopOldest = dem.stopOldest;
                    newBus.forceTo2D = dem.forceTo2D;
                    newBus.mixerChannel = dem.mixerChannel;
                    newBus.isUsingOcclusion = dem.isUsingOcclusion;
                }
            }

			for (var i = 0; i < _groupsToCreate.Count; i++) {
                var aGroup = _groupsToCreate[i];

				if (!string.IsNullOrEmpty(key) && canUseKey) {
					aGroup.name = aGroup.originalName + key;
                }

                var busName = string.Empty;

                // -1 is treated as 0. Indices below HardCodedBusOptions leave busName empty, and
                // higher ones map into groupBuses. For example, with HardCodedBusOptions at 2,
                // index 3 selects groupBuses[1].
                var theBusIndex = aGroup.busIndex == -1 ? 0 : aGroup.busIndex;
                if (theBusIndex >= HardCodedBusOptions) {
                    var busIndex = theBusIndex - HardCodedBusOptions;
                    var theBus = groupBuses[busIndex];
                    busName = theBus.busName;                    
                }

                aGroup.busName = busName;

                // Filter components are destroyed on each variation, but only during the first
                // creation.
                if (firstCreateItems) {
                    for (var g = 0; g < aGroup.groupVariations.Count; g++) {
                        var aVar = aGroup.groupVariations[g];
                        if (aVar.LowPassFilter != null) {
                            Destroy(aVar.LowPassFilter);
                        }
                        if (aVar.HighPassFilter != null) {
                            Destroy(aVar.HighPassFilter);
                        }
                        if (aVar.DistortionFilter != null) {
                            Destroy(aVar.DistortionFilter);
                        }
                        if (aVar.ChorusFilter != null) {
                            Destroy(aVar.ChorusFilter);
                        }
                        if (aVar.EchoFilter != null) {
                            Destroy(aVar.EchoFilter);
                        }
                        if (aVar.ReverbFilter != null) {
                            Destroy(aVar.ReverbFilter);
                        }
                    }
                }

                // create group (adds it to MA)
                MasterAudio.CreateSoundGroup(aGroup, _trans.name, isPool, errorOnDuplicates);

                // The group is counted and queued for removal only if Master Audio returns info
                // for it under its transform name.
                var groupInfo = MasterAudio.GetGroupInfo(aGroup.transform.name);
                if (groupInfo != null) {
                    AddReflection(groupInfo.Group.transform.name, ReflectionAudioGroupInfo);

                    _groupsToRemove.Add(groupInfo.Group.transform.name);
                }
            }

            for (var i = 0; i < musicDuckingSounds.Count; i++) {
                var aDuckInfo = musicDuckingSounds[i];
                // Entries left at "[None]" name no group, so they are neither added nor counted.
                if (aDuckInfo.soundType == "[None]") {
                    continue;
                }

                MasterAudio.AddSoundGroupToDuckList(aDuckInfo.soundType, aDuckInfo.riseVolStart, aDuckInfo.duckedVolumeCut, aDuckInfo.unduckTime, true);
                AddReflection(aDuckInfo.soundType, ReflectionMusicDuckingSounds);

            }

            for (var i = 0; i < customEventCategories.Count; i++) {
                var aCustEventCat = customEventCategories[i];
                // Each category is counted even when it already existed, so RemoveItems can
                // decrement it symmetrically.
                var aCat = MasterAudio.CreateCustomEventCategoryIfNotThere(aCustEventCat.CatName, true);
                AddReflection(aCustEventCat.CatName, ReflectionCustomEventCategories);
            }

			for (var i = 0; i < customEventsToCreate.Count; i++) {
                var customEvent = customEventsToCreate[i];

				if (!string.IsNullOrEmpty(key) && canUseKey) {
					customEvent.EventName = customEvent.originalEventName + key;
                }

                MasterAudio.CreateCustomEvent(customEvent.EventName, customEvent.eventReceiveMode,
                    customEvent.distanceThreshold, customEvent.eventRcvFilterMode, customEvent.filterModeQty,
                    customEvent.categoryName, true, errorOnDuplicates);

                AddReflection(customEvent.EventName, ReflectionCustomEvent);
            }

            for (var p = 0; p < musicPlaylists.Count; p++) {
                var aPlaylist = musicPlaylists[p];

				if (!string.IsNullOrEmpty(key) && canUseKey) {
					aPlaylist.playlistName = aPlaylist.originalPlaylistName + key;
                }

                MasterAudio.CreatePlaylist(aPlaylist, errorOnDuplicates);

                AddReflection(aPlaylist.playlistName, ReflectionPlayList);
            }
			
			// Solo state is re-evaluated once all new groups are present.
			MasterAudio.SilenceOrUnsilenceGroupsFromSoloChange();

            // Set before FireEvents, so any creation attempted during the event returns
            // immediately.
            _hasCreated = true;

            if (itemsCreatedEventExpanded) {
                FireEvents();
            }

			canUseKey = false;
            firstCreateItems = false;
        }

        /// <summary>
        /// Chooses pooling for the next RemoveItems call, which then resets it to false.
        /// </summary>
        public void SetUsePool(bool usePool) {
            this.usePool = usePool;
        }

        /// <summary>
        /// For each group, a track whose masterAudioGroup is the registered group that still has a
        /// count is deferred to RemoveItems. Other tracks have their variation and group
        /// GameObjects destroyed here.
        /// </summary>
        private void OnDestroy() {
            foreach (var aGroup in _groupsToCreate) {
                var groupInfo = MasterAudio.GetGroupInfo(aGroup.transform.name);
                var groupWasRemoved = false;
                if (groupInfo != null) {
                    groupWasRemoved = ReflectionAudioGroupInfo.ContainsKey(groupInfo.groupName);
                }

                if (aGroup.dynamicSoundGroupTrack != null) {
                    // groupInfo is non-null whenever groupWasRemoved is true, because the flag is
                    // only set inside that null check.
                    if (groupWasRemoved && aGroup.dynamicSoundGroupTrack.masterAudioGroup != null && aGroup.dynamicSoundGroupTrack.masterAudioGroup == groupInfo.Group) {
                        delayDestroyMasterAudiouGroup.Add(aGroup.transform.name);
                        continue;
                    }

                    foreach (var aVar in aGroup.dynamicSoundGroupTrack.soundGroupVariations) {
                        if (aVar) {
                            Destroy(aVar.gameObject);
                        }
                    }

                    if (aGroup.dynamicSoundGroupTrack.masterAudioGroup) {
                        Destroy(aGroup.dynamicSoundGroupTrack.masterAudioGroup.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless CreateItems completed. Each kind of item is decremented once per
        /// name, mirroring what CreateItems counted.
        /// </summary>
        public override void RemoveItems() {
            if (!_hasCreated) {
                return;
            }

            for (var i = 0; i < groupBuses.Count; i++) {
                var dem = groupBuses[i];
                // Existing buses were never counted in CreateItems, so they are never decremented
                // or deleted.
                if (dem.isExisting) {
                    continue;
                }

                // A name with no entry also yields 0 here, so a temporary bus can be deleted even
                // if it was never counted.
                var left = RemoveReflection(dem.busName, ReflectionGroupBus);
                if (left <= 0 && dem.isTemporary) {
                    MasterAudio.DeleteBusByName(dem.busName);
                }
            }

            for (var i = 0; i < _groupsToRemove.Count; i++) {
                var aGroupName = _groupsToRemove[i];
                
                // Groups are deleted at zero regardless of any temporary flag. Deferred groups are
                // deleted without pooling and without the second DeleteSoundGroup flag.
                var groupWasAdded = RemoveReflection(aGroupName, ReflectionAudioGroupInfo);
                if (groupWasAdded <= 0) {
                    if (delayDestroyMasterAudiouGroup.Contains(_groupsToRemove[i])) {
                        MasterAudio.DeleteSoundGroup(_groupsToRemove[i], false, false);
                        delayDestroyMasterAudiouGroup.Remove(_groupsToRemove[i]);
                    } else {
                        MasterAudio.DeleteSoundGroup(_groupsToRemove[i], usePool, true);
                    }
                }
            }

            // Clearing the list prevents a repeated RemoveItems call from decrementing the same
            // groups again.
            _groupsToRemove.Clear();

            for (var i = 0; i < musicDuckingSounds.Count; i++) {
                var aDuckInfo = musicDuckingSounds[i];
                var left = RemoveReflection(aDuckInfo.soundType, ReflectionMusicDuckingSounds);
                // The ducking entry is removed only if Master Audio still lists it as temporary.
                if (left <= 0 && MasterAudio.Instance.musicDuckingSounds.Exists(d => d.soundType == aDuckInfo.soundType && d.isTemporary)) {
                    MasterAudio.RemoveSoundGroupFromDuckList(aDuckInfo.soundType);
                }
            }

            for (var i = 0; i < customEventsToCreate.Count; i++) {
                var customEvent = customEventsToCreate[i];
                var left = RemoveReflection(customEvent.EventName, ReflectionCustomEvent);
                if (left <= 0 && customEvent.isTemporary) {
                    MasterAudio.DeleteCustomEvent(customEvent.EventName);
                }
            }

            for (var i = 0; i < customEventCategories.Count; i++) {
                var aCustEventCat = customEventCategories[i];
                var left = RemoveReflection(aCustEventCat.CatName, ReflectionCustomEventCategories);
                if (left <= 0) {
                    // Only temporary categories with this name are removed, so permanent ones
                    // survive.
                    MasterAudio.Instance.customEventCategories.RemoveAll(cat => cat.CatName == aCustEventCat.CatName && cat.IsTemporary);
                }
            }

            for (var p = 0; p < musicPlaylists.Count; p++) {
                var aPlaylist = musicPlaylists[p];
                var left = RemoveReflection(aPlaylist.playlistName, ReflectionPlayList);
                if (left <= 0 && aPlaylist.isTemporary) {
                    MasterAudio.DeletePlaylist(aPlaylist.playlistName);
                }
            }

            // Only EveryEnable mode resets the flag, allowing the next enable to create items
            // again.
            if (reUseMode == CreateItemsWhen.EveryEnable) {
                // in theory, this variable doesn't need to be set to false when Awake loop is used since this object can never be destroyed then
                // but, it is a fail-safe, gives better clarity and will not result in a bug if we remember to update the enum some day and the code all over the place tied to it.
                _hasCreated = false; 
            }

            usePool = false;
        }

        #endregion

        /// <summary>
        /// The first registration stores 1 and each repeat adds 1. For example, three creators
        /// registering "Music" leave a count of 3.
        /// </summary>
        public void AddReflection<T1>(T1 value, Dictionary<T1, int> refDict) {
            var count = 0;
            if (!refDict.TryGetValue(value, out count)) {
                refDict[value] = 1;    
            } else {
                refDict[value]++;
            }
        }

        /// <summary>
        /// Removes 1 reference instance
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <param name="value"></param>
        /// <param name="refDict"></param>
        /// <returns>Returns remaining reference count. If it's less than 1, the key is removed because all instances of it are now removed.</returns>
        public int RemoveReflection<T1>(T1 value, Dictionary<T1, int> refDict) {
            // If the value is absent, nothing changes and 0 is returned. If its count is 2, the
            // stored count becomes 1 and 1 is returned. If its count is 1, the key is removed and
            // 0 is returned.
            var count = 0;
            if (refDict.TryGetValue(value, out count)) {
                count--;
                if (count == 0) {
                    refDict.Remove(value);
                } else {
                    refDict[value] = count;
                }
            }

            return count;
        }
    }
}
