// Stand-in for the Unity engine: Coroutine and the yield instructions the player loop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;      // what the top frame yielded
		internal float waitUntil; internal int frame;
		internal bool done;
		internal Coroutine() { }
		internal void Stop() { if (done) return; done = true; owner?.coroutines.Remove(this); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until) return true;
				until = -1f; return false;
			}
		}
		public override void Reset() { until = -1f; }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float prog;
		public bool isDone => done;
		public float progress => done ? 1f : prog;
		public int priority { get; set; }
		/// <summary>
		/// This flag is only stored here, while in Unity setting it to false holds a scene load at
		/// progress 0.9 until it is set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed
		{
			add { if (done) value(this); else onDone += value; }
			remove { onDone -= value; }
		}
		event Action<AsyncOperation> onDone;
		internal void Finish() { if (done) return; done = true; prog = 1f; var h = onDone; onDone = null; h?.Invoke(this); }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object result;
		public Object asset => result;
	}
}
