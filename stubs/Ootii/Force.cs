// Stand-in for ootii (com.ootii.Physics): Force, a push of a kind, value and duration, with a reuse pool.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Physics
{
	[Serializable]
	public class Force
	{
		static readonly Stack<Force> pool = new Stack<Force>();

		public ForceMode Type = ForceMode.Force;
		public Vector3 Value;
		public float StartTime;
		public float Duration;

		public static Force Allocate() { return pool.Count > 0 ? pool.Pop() : new Force(); }

		public static void Release(Force rInstance)
		{
			if (rInstance == null) return;
			rInstance.Type = ForceMode.Force;
			rInstance.Value = Vector3.zero;
			rInstance.StartTime = 0f;
			rInstance.Duration = 0f;
			pool.Push(rInstance);
		}
	}
}
