// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners and the persistent ones a
// prefab or scene holds, UnityAction delegates), and the editor's UnityEventTools that writes a persistent listener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> calls = new List<Delegate>();
		/// <summary>The persistent listeners: a target object and its method by name, copied (and remapped) with the object.</summary>
		[SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
		public int GetPersistentEventCount() { return persistentCalls.Count; }
		/// <summary>Runs the persistent listeners: with no argument, their own argument, or the event's (a dynamic one).</summary>
		protected void InvokePersistent(Type eventArg = null, object value = null)
		{
			foreach (var p in persistentCalls.ToArray())
			{
				if (!Object.IsAlive(p.target)) continue;
				Type arg = p.dynamic ? eventArg : p.argumentType;
				var m = p.target.GetType().GetMethod(p.methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
				try { m.Invoke(p.target, arg == null ? null : new[] { p.dynamic ? value : p.argument }); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}
		protected void Add(Delegate d) { if (d != null) calls.Add(d); }
		protected void Remove(Delegate d) { int i = calls.LastIndexOf(d); if (i >= 0) calls.RemoveAt(i); }
		public void RemoveAllListeners() { calls.Clear(); }
		public override string ToString() { return base.ToString() + " " + GetType().FullName; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokePersistent(); foreach (var d in calls.ToArray()) { try { ((UnityAction)d)(); } catch (Exception e) { Debug.LogException(e); } } }
	}

	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		/// <summary>The listener's own argument (an int, string, bool, float or engine object) of this type, if any.</summary>
		public object argument;
		public Type argumentType;
		/// <summary>The listener takes the event's argument.</summary>
		public bool dynamic;
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokePersistent(typeof(T0), arg0); foreach (var d in calls.ToArray()) { try { ((UnityAction<T0>)d)(arg0); } catch (Exception e) { Debug.LogException(e); } } }
	}
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		/// <summary>
		/// Unlike Unity, which runs persistent listeners for events of every arity, this Invoke and
		/// those of the three- and four-argument events below call only the runtime listeners, so a
		/// persistent listener added to one of these events never runs in this stub.
		/// </summary>
		public void Invoke(T0 arg0, T1 arg1) { foreach (var d in calls.ToArray()) { try { ((UnityAction<T0, T1>)d)(arg0, arg1); } catch (Exception e) { Debug.LogException(e); } } }
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in calls.ToArray()) { try { ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); } catch (Exception e) { Debug.LogException(e); } } }
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (var d in calls.ToArray()) { try { ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3); } catch (Exception e) { Debug.LogException(e); } } }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	public static class UnityEventTools
	{
		/// <summary>Adds a persistent listener: the call's target (an engine object) and method, kept with the event.</summary>
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			unityEvent.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
		}
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => Add(unityEvent, call, null, null, true);
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => Add(unityEvent, call, null, null, false);
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) => Add(unityEvent, call, argument, typeof(int), false);
		public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument) => Add(unityEvent, call, argument, typeof(float), false);
		public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) => Add(unityEvent, call, argument, typeof(bool), false);
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) => Add(unityEvent, call, argument, typeof(string), false);
		public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object => Add(unityEvent, call, argument, typeof(T), false);

		static void Add(UnityEventBase unityEvent, Delegate call, object argument, Type type, bool dynamic)
		{
			unityEvent.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name, argument = argument, argumentType = type, dynamic = dynamic });
		}
	}
}
