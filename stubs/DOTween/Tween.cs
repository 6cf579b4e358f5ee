// Stand-in for DOTween (DG.Tweening): Tween/Tweener, the running of a tween on the engine's frames.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InQuad, OutQuad, OutCubic, InExpo, InOutBack }

	public abstract class Tween
	{
		public object target;
		public object id;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool ignoreTimeScale, started, active = true;
		internal TweenCallback onComplete, onUpdate;

		internal abstract void Begin();
		internal abstract void Apply(float t);

		// Moves the tween on by dt seconds; false once it has ended.
		internal bool Tick(float dt)
		{
			if (!active) return false;
			if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; delay = 0f; }
			if (!started) { started = true; Begin(); }
			elapsed += dt;
			float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
			Apply(Evaluate(ease, t));
			if (onUpdate != null) onUpdate();
			if (t < 1f || !active) return active;
			if (onComplete != null) onComplete();
			Kill(false);
			return false;
		}

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete) { if (!started) { started = true; Begin(); } Apply(1f); if (onComplete != null) onComplete(); }
			active = false;
		}

		internal static float Evaluate(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
				case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
				case Ease.InOutBack:
				{
					const float s = 1.70158f * 1.525f;
					float u = t * 2f;
					if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
					u -= 2f;
					return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
				}
				default: return -t * (t - 2f);
			}
		}
	}

	// A tween that carries a value from the start it reads when it begins to its end.
	public class Tweener : Tween
	{
		readonly Action begin;
		readonly Action<float> apply;

		internal Tweener(float duration, Action begin, Action<float> apply)
		{
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			DOTween.Add(this);
		}

		internal override void Begin() { begin(); }
		internal override void Apply(float t) { apply(t); }
	}
}
