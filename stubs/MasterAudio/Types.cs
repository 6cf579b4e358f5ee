// Stand-in for Master Audio (DarkTonic.MasterAudio): the groups, variations, buses, events and settings it keeps.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		public SoundGroupVariation ActingVariation;
	}

	public class AudioGroupInfo
	{
		public MasterAudioGroup Group;
		public string groupName;
	}

	public class MasterAudioGroup : MonoBehaviour
	{
		public string busName = string.Empty;
		public List<SoundGroupVariation> groupVariations = new List<SoundGroupVariation>();
	}

	// One variation of a created group. It never sounds, so it is never playing.
	public class SoundGroupVariation : MonoBehaviour
	{
		public AudioSource VarAudio;
		public bool IsPlaying { get; private set; }
		public void Stop() { IsPlaying = false; if (VarAudio != null) VarAudio.Stop(); }
		public void FadeOutNow(float fadeTime) { Stop(); }
	}

	public class GroupBus
	{
		public string busName;
		public bool isExisting, isTemporary, stopOldest, forceTo2D, isUsingOcclusion;
		public float volume = 1f;
		public float OriginalVolume = 1f;
		public int voiceLimit = -1;
		public Object mixerChannel;
	}

	public class DuckGroupInfo
	{
		public string soundType = "[None]";
		public float riseVolStart = .5f, duckedVolumeCut = -6f, unduckTime = 1f;
		public bool isTemporary;
	}

	public enum CustomEventReceiveMode { Always, Never, WhenDistanceLessThan, WhenDistanceMoreThan, OnSameGameObject, OnChildGameObject, OnParentGameObject, OnSameOrChildGameObject, OnSameOrParentGameObject }
	public enum EventReceiveFilter { All, Closest, Random }

	public class CustomEvent
	{
		public string EventName, originalEventName, categoryName;
		public CustomEventReceiveMode eventReceiveMode;
		public float distanceThreshold;
		public EventReceiveFilter eventRcvFilterMode;
		public int filterModeQty = 1;
		public bool isTemporary;
	}

	public class CustomEventCategory
	{
		public string CatName;
		public bool IsTemporary;
	}

	public class MusicSetting
	{
		public AudioClip clip;
		public bool isLoop;
	}

	// Bus volumes saved between runs.
	public static class PersistentAudioSettings
	{
		public static float? GetBusVolume(string busName)
		{
			string key = "MasterAudio_BusVolume_" + busName;
			if (PlayerPrefs.HasKey(key)) return PlayerPrefs.GetFloat(key);
			return null;
		}
	}

	// A group that a DynamicSoundGroupCreator adds to MasterAudio; its variations are its children.
	public class DynamicSoundGroup : MonoBehaviour
	{
		public string originalName;
		public int busIndex = -1;
		public string busName = string.Empty;
		public List<DynamicGroupVariation> groupVariations = new List<DynamicGroupVariation>();
		// The game's DynamicSoundGroupTrack (a class of the game, not of this library) sits here.
		public dynamic dynamicSoundGroupTrack;
	}

	public class DynamicGroupVariation : MonoBehaviour
	{
		public AudioSource VarAudio;
		public Component LowPassFilter, HighPassFilter, DistortionFilter, ChorusFilter, EchoFilter, ReverbFilter;
	}
}
