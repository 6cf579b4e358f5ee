// Stand-in for UniRx: MainThreadDispatcher, the component that steps every frame-driven subscription once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher instance;
		static readonly List<Func<bool>> steps = new List<Func<bool>>();

		internal static MainThreadDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					steps.Clear();
					var go = new GameObject("MainThreadDispatcher");
					UnityEngine.Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<MainThreadDispatcher>();
				}
				return instance;
			}
		}

		// step runs once each frame until it returns false.
		internal static void AddStep(Func<bool> step)
		{
			var _ = Instance;
			steps.Add(step);
		}

		public static new Coroutine StartCoroutine(IEnumerator routine)
		{
			return ((MonoBehaviour)Instance).StartCoroutine(routine);
		}

		public void Update()
		{
			foreach (var s in steps.ToArray())
				if (!s()) steps.Remove(s);
		}
	}
}
