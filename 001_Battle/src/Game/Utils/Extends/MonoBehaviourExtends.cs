using System;
using System.Collections;
using UnityEngine;

namespace Game.Utils.Extends
{
	/// <summary>
	/// Repeated actions run as coroutines of a MonoBehaviour; they stop with it.
	/// </summary>
	public static class MonoBehaviourExtends
	{
		/// <summary>
		/// Calls action after a random wait between minTime and maxTime seconds, again and again,
		/// until it returns true.
		/// </summary>
		public static Coroutine Loop(this MonoBehaviour mb, float minTime, float maxTime, Func<bool> action)
		{
			return mb.StartCoroutine(DoLoop(minTime, maxTime, action));
		}

		static IEnumerator DoLoop(float minTime, float maxTime, Func<bool> action)
		{
			while (true)
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(minTime, maxTime));
				if (action())
				{
					yield break;
				}
			}
		}

		/// <summary>
		/// Calls action once every frame.
		/// </summary>
		public static Coroutine LoopFrame(this MonoBehaviour mb, Action action)
		{
			return mb.StartCoroutine(DoLoopFrame(action));
		}

		static IEnumerator DoLoopFrame(Action action)
		{
			while (true)
			{
				action();
				yield return null;
			}
		}
	}
}
