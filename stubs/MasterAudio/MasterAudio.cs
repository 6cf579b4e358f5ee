// Stand-in for Master Audio (DarkTonic.MasterAudio): the MasterAudio hub. Sound is a device here: nothing plays,
// but groups, buses, ducking, custom events, playlists and mute state are kept and returned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		public enum AllMixerSpatialBlendType { ForceAllTo2D, ForceAllTo3D, ForceAllToCustom, AllowDifferentPerController, AllowDifferentPerGroup }

		public class Playlist
		{
			public string playlistName = string.Empty;
			public string originalPlaylistName = string.Empty;
			public bool isTemporary;
			public List<MusicSetting> MusicSettings = new List<MusicSetting>();
		}

		static MasterAudio instance;
		static readonly Dictionary<string, AudioGroupInfo> groups = new Dictionary<string, AudioGroupInfo>();
		static readonly Dictionary<string, Playlist> playlists = new Dictionary<string, Playlist>();
		static readonly Dictionary<string, string> activePlaylists = new Dictionary<string, string>();

		public AllMixerSpatialBlendType mixerSpatialBlendType;
		public List<GroupBus> groupBuses = new List<GroupBus>();
		public List<DuckGroupInfo> musicDuckingSounds = new List<DuckGroupInfo>();
		public List<CustomEvent> customEvents = new List<CustomEvent>();
		public List<CustomEventCategory> customEventCategories = new List<CustomEventCategory>();

		public static bool AppIsShuttingDown { get; set; }
		public static bool MixerMuted { get; set; }
		public static bool PlaylistsMuted { get; set; }
		public static float PlaylistMasterVolume { get; set; } = 1f;

		// The scene's MasterAudio; made on first use when the scene has none.
		public static MasterAudio Instance
		{
			get
			{
				// Master Audio's Instance only searches the scene and gives null when no
				// MasterAudio is there; this stub instead adds a new GameObject with one, so this
				// getter does not return null.
				if (instance == null) instance = FindObjectOfType<MasterAudio>();
				if (instance == null) instance = new GameObject("MasterAudio").AddComponent<MasterAudio>();
				return instance;
			}
		}

		public static MasterAudio SafeInstance { get { return AppIsShuttingDown ? null : Instance; } }

		public static void LogWarning(string msg) { Debug.LogWarning(msg); }

		// --- sound groups ---
		public static Transform CreateSoundGroup(DynamicSoundGroup aGroup, string creatorObjectName, bool isPool = false, bool errorOnDuplicates = true)
		{
			string name = aGroup.transform.name;
			if (groups.ContainsKey(name))
			{
				if (errorOnDuplicates) LogWarning("Sound Group '" + name + "' already exists (" + creatorObjectName + ").");
				return null;
			}
			// Only the bus name and each variation's clip are carried over from aGroup; Master
			// Audio also copies the group's other settings, such as its volume, which this stub
			// drops, and isPool is ignored.
			var go = new GameObject(name);
			go.transform.SetParent(Instance.transform);
			var grp = go.AddComponent<MasterAudioGroup>();
			grp.busName = aGroup.busName;
			foreach (var v in aGroup.groupVariations)
			{
				var vgo = new GameObject(v.name);
				vgo.transform.SetParent(go.transform);
				var sv = vgo.AddComponent<SoundGroupVariation>();
				sv.VarAudio = vgo.AddComponent<AudioSource>();
				sv.VarAudio.clip = v.VarAudio == null ? null : v.VarAudio.clip;
				grp.groupVariations.Add(sv);
			}
			groups[name] = new AudioGroupInfo { Group = grp, groupName = name };
			return go.transform;
		}

		public static AudioGroupInfo GetGroupInfo(string sType)
		{
			AudioGroupInfo info;
			return groups.TryGetValue(sType, out info) ? info : null;
		}

		public static void DeleteSoundGroup(string sType, bool isPool = false, bool destroy = true)
		{
			AudioGroupInfo info;
			if (!groups.TryGetValue(sType, out info)) return;
			groups.Remove(sType);
			if (destroy && info.Group != null) Destroy(info.Group.gameObject);
		}

		// --- playing: nothing sounds; a known group answers with its first variation, left not playing ---
		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			AudioGroupInfo info;
			if (MixerMuted || !groups.TryGetValue(sType ?? string.Empty, out info) || info.Group == null) return null;
			SoundGroupVariation v = null;
			foreach (var gv in info.Group.groupVariations) if (variationName == null || gv.name == variationName) { v = gv; break; }
			return v == null ? null : new PlaySoundResult { ActingVariation = v };
		}

		public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			// The 3D variants ignore the position or transform they are given, and PlaySound
			// ignores volume, pitch, delay and scheduling, all of which Master Audio uses to place
			// and shape the sound.
			return PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName, timeToSchedulePlay, isChaining, isSingleSubscribedPlay);
		}

		public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			return PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName, timeToSchedulePlay, isChaining, isSingleSubscribedPlay);
		}

		public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			return PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName, timeToSchedulePlay, isChaining, isSingleSubscribedPlay);
		}

		public static void StopAllOfSound(string sType)
		{
			var info = GetGroupInfo(sType);
			if (info != null && info.Group != null) foreach (var v in info.Group.groupVariations) v.Stop();
		}

		public static void StopBus(string busName)
		{
			foreach (var info in groups.Values)
				if (info.Group != null && info.Group.busName == busName) foreach (var v in info.Group.groupVariations) v.Stop();
		}

		// Solo and mute settings would silence groups here; with nothing playing there is nothing to change.
		public static void SilenceOrUnsilenceGroupsFromSoloChange() { }

		// --- buses ---
		public static bool CreateBus(string busName, bool errorOnDuplicates = true, bool isTemporary = false)
		{
			if (GrabBusByName(busName) != null)
			{
				if (errorOnDuplicates) LogWarning("Bus '" + busName + "' already exists.");
				return false;
			}
			Instance.groupBuses.Add(new GroupBus { busName = busName, isTemporary = isTemporary });
			return true;
		}

		public static GroupBus GrabBusByName(string busName) { return Instance.groupBuses.Find(b => b.busName == busName); }

		public static void DeleteBusByName(string busName) { Instance.groupBuses.RemoveAll(b => b.busName == busName); }

		// --- music ducking ---
		public static void AddSoundGroupToDuckList(string sType, float riseVolumeStart, float duckedVolCut, float unduckTime, bool isTemporary = false)
		{
			if (Instance.musicDuckingSounds.Exists(d => d.soundType == sType)) return;
			Instance.musicDuckingSounds.Add(new DuckGroupInfo { soundType = sType, riseVolStart = riseVolumeStart, duckedVolumeCut = duckedVolCut, unduckTime = unduckTime, isTemporary = isTemporary });
		}

		public static void RemoveSoundGroupFromDuckList(string sType) { Instance.musicDuckingSounds.RemoveAll(d => d.soundType == sType); }

		// --- custom events ---
		public static CustomEventCategory CreateCustomEventCategoryIfNotThere(string categoryName, bool isTemporary)
		{
			var cat = Instance.customEventCategories.Find(c => c.CatName == categoryName);
			if (cat != null) return cat;
			cat = new CustomEventCategory { CatName = categoryName, IsTemporary = isTemporary };
			Instance.customEventCategories.Add(cat);
			return cat;
		}

		public static void CreateCustomEvent(string customEventName, CustomEventReceiveMode eventReceiveMode, float distanceThreshold, EventReceiveFilter receiveFilter, int filterModeQty, string categoryName, bool isTemporary = false, bool errorOnDuplicates = true)
		{
			if (Instance.customEvents.Exists(e => e.EventName == customEventName))
			{
				if (errorOnDuplicates) LogWarning("Custom Event '" + customEventName + "' already exists.");
				return;
			}
			Instance.customEvents.Add(new CustomEvent { EventName = customEventName, eventReceiveMode = eventReceiveMode, distanceThreshold = distanceThreshold, eventRcvFilterMode = receiveFilter, filterModeQty = filterModeQty, categoryName = categoryName, isTemporary = isTemporary });
		}

		public static void DeleteCustomEvent(string customEventName) { Instance.customEvents.RemoveAll(e => e.EventName == customEventName); }

		// --- playlists: the one started on each controller is remembered ---
		public static void CreatePlaylist(Playlist playlist, bool errorOnDuplicates)
		{
			if (playlists.ContainsKey(playlist.playlistName))
			{
				if (errorOnDuplicates) LogWarning("Playlist '" + playlist.playlistName + "' already exists.");
				return;
			}
			playlists[playlist.playlistName] = playlist;
		}

		public static void DeletePlaylist(string playlistName) { playlists.Remove(playlistName); }

		public static void StartPlaylist(string playlistName) { StartPlaylist(string.Empty, playlistName); }

		public static void StartPlaylist(string playlistControllerName, string playlistName)
		{
			if (playlists.ContainsKey(playlistName)) activePlaylists[playlistControllerName] = playlistName;
		}

		public static void StopPlaylist() { activePlaylists.Remove(string.Empty); }

		public static void StopAllPlaylists() { activePlaylists.Clear(); }
	}
}
