// Stand-in for DOTween (DG.Tweening): the DO… shortcuts on Transform that the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }

		static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
		{
			Vector3 from = default(Vector3), to = default(Vector3);
			var tw = new Tweener(duration, () => { from = get(); to = end(from); }, t => set(Lerp(from, to, t)));
			tw.target = target;
			return tw;
		}

		/// <summary>
		/// snapping is ignored here and in the other moves; in DOTween, true rounds the tweened
		/// values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.position, v => target.position = v, f => endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, f => endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(endValue, f.y, f.z));
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(f.x, endValue, f.z));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, duration, () => target.localScale, v => target.localScale = v, f => endValue);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		// Shakes the position around where it starts, by up to strength on each axis, and puts it back at the end.
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			var rnd = new System.Random();
			Vector3 from = default(Vector3);
			// Unlike DOTween, which shakes localPosition and spaces its shakes by vibrato and
			// randomness, this stub moves the world position by a new random offset every tick and
			// ignores vibrato, randomness and snapping.
			var tw = new Tweener(duration, () => from = target.position, t =>
			{
				if (t >= 1f) { target.position = from; return; }
				float k = fadeOut ? 1f - t : 1f;
				Func<float, float> r = s => s * k * (float)(rnd.NextDouble() * 2.0 - 1.0);
				target.position = new Vector3(from.x + r(strength.x), from.y + r(strength.y), from.z + r(strength.z));
			});
			tw.target = target;
			tw.ease = Ease.Linear;
			return tw;
		}

		// Kills the tweens started on this component; returns how many.
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}
}
