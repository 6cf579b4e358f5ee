// Stand-in for the Unity engine: AudioSource. It keeps the values set on it; no sound is played.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		float started = -1f, pausedAt = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float time
		{
			get { if (started < 0f) return 0f; float t = (pausedAt >= 0f ? pausedAt : Time.time) - started; float len = clip?.length ?? 0f; return loop && len > 0f ? t % len : t; }
			set { started = Time.time - value; }
		}
		public bool isPlaying => started >= 0f && pausedAt < 0f && (loop || clip == null || Time.time - started < clip.length);
		public void Play() { started = Time.time; pausedAt = -1f; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which holds the start
		/// back by that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { started = -1f; pausedAt = -1f; }
		public void Pause() { if (started >= 0f && pausedAt < 0f) pausedAt = Time.time; }
	}
}
