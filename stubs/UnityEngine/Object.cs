// Stand-in for the Unity engine: Object, the base of every engine object, with Unity's "destroyed equals null" semantics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int nextId;
		[NonSerialized] int idv;
		internal int id => idv != 0 ? idv : (idv = System.Threading.Interlocked.Increment(ref nextId));
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;
		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }
		public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

		internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return IsAlive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !IsAlive(a), bn = !IsAlive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// --- creation ---
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, false, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }

		// --- destruction ---
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			if (t > 0f) { EngineHost.After(t, () => DestroyImmediate(obj)); return; }
			EngineHost.QueueDestroy(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj)) return;
			// allowDestroyingAssets is ignored, so an asset is destroyed like any other object;
			// Unity refuses to destroy an asset and logs an error unless that argument is true.
			obj.DestroyNow();
		}
		internal virtual void DestroyNow() { destroyed = true; }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.dontDestroyScene);
		}

		// --- search ---
		internal static IEnumerable<Object> AllLive(Type type, bool includeInactive)
		{
			foreach (var go in GameObject.all.ToArray())
			{
				if (!IsAlive(go) || !(includeInactive || go.activeInHierarchy) || go.transform.root.gameObject.isAsset) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) yield return go;
				foreach (var c in go.components.ToArray())
					if (IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
			}
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)AllLive(typeof(T), includeInactive).FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return AllLive(type, false).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return AllLive(typeof(T), false).Cast<T>().ToArray(); }
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return AllLive(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return AllLive(type, false).ToArray(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			EngineHost.CallMessage(so, "Awake", null, true);
			EngineHost.CallMessage(so, "OnEnable", null, true);
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = a.GetTypes().FirstOrDefault(x => x.Name == className && typeof(ScriptableObject).IsAssignableFrom(x));
				if (t != null) return CreateInstance(t);
			}
			// Returns null without a message when no type matches; Unity also returns null but
			// logs a warning.
			return null;
		}
		internal override void DestroyNow() { if (!destroyed) { EngineHost.CallMessage(this, "OnDisable", null, true); EngineHost.CallMessage(this, "OnDestroy", null, true); } base.DestroyNow(); }
	}
}
