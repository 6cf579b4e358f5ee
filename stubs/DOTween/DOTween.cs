// Stand-in for DOTween (DG.Tweening): DOTween.To/ToAlpha/Kill and the component that ticks every tween once a frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent updater;

		internal static void Add(Tween t)
		{
			if (updater == null)
			{
				tweens.Clear();
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		internal static void Update(float dt, float unscaledDt)
		{
			foreach (var t in tweens.ToArray())
				if (!t.Tick(t.ignoreTimeScale ? unscaledDt : dt)) tweens.Remove(t);
		}

		/// <summary>
		/// Returns a Tweener here, where DOTween's own To returns a TweenerCore.
		/// </summary>
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(duration, () => from = getter(), t => setter(from + (endValue - from) * t));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int from = 0;
			return new Tweener(duration, () => from = getter(), t => setter((int)Math.Round(from + (endValue - from) * t)));
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(duration, () => from = getter().a, t => { Color c = getter(); c.a = from + (endValue - from) * t; setter(c); });
		}

		// Kills the tweens whose target or id is targetOrId; returns how many.
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (!t.active || !(Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) continue;
				t.Kill(complete);
				n++;
			}
			return n;
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		/// <summary>
		/// Steps tweens only in Update, unlike DOTween's own component, which also steps tweens set
		/// to LateUpdate or FixedUpdate.
		/// </summary>
		public void Update() { DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime); }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}
