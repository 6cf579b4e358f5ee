// Stand-in for the Unity engine: AudioSource and AudioListener. They keep the values set on them; no sound is played.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

	public sealed class AudioSource : Behaviour
	{
		float started = -1f, pausedAt = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool bypassEffects { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float time
		{
			get { if (started < 0f) return 0f; float t = (pausedAt >= 0f ? pausedAt : Time.time) - started; float len = clip?.length ?? 0f; return loop && len > 0f ? t % len : t; }
			set { started = Time.time - value; }
		}
		public int timeSamples { get { return (int)(time * (clip?.frequency ?? 44100)); } set { time = value / (float)(clip?.frequency ?? 44100); } }
		public bool isPlaying => started >= 0f && pausedAt < 0f && (loop || clip == null || Time.time - started < clip.length);
		public bool isVirtual => false;
		public void Play() { started = Time.time; pausedAt = -1f; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { started = Time.time + delay; pausedAt = -1f; }
		public void PlayScheduled(double time) { Play(); }
		public void SetScheduledEndTime(double time) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { started = -1f; pausedAt = -1f; }
		public void Pause() { if (started >= 0f && pausedAt < 0f) pausedAt = Time.time; }
		public void UnPause() { if (pausedAt >= 0f) { started += Time.time - pausedAt; pausedAt = -1f; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
		public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
	}
	public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		[NonSerialized] System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
		public bool ClearFloat(string name) => values.Remove(name);
		public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
	}
	public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
}
