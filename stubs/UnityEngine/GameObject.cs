// Stand-in for the Unity engine: GameObject, a named node holding components, with activation and search.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool building;   // being built by Instantiate: not active until done
		internal bool isAsset;    // a prefab registered by the start: never active, in no scene
		internal int sceneHandle;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneHandle = SceneManager.TargetHandle();
			bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			var tr = rect ? new RectTransform() : new Transform();
			tr.gameObject = this;
			this.components.Add(tr);
			all.Add(this);
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Scene scene { get { return new Scene(transform.root.gameObject.sceneHandle); } }
		internal void MoveToScene(int handle) { sceneHandle = handle; }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || building || isAsset || !activeSelfValue) return false;
				var p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			EngineHost.ActiveChanged(this, was);
		}

		public bool CompareTag(string t) { return tag == t; }

		// --- components ---
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
				return transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}
		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => IsAlive(c) && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => IsAlive(c) && c.GetType().Name == type); }
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && (Component)(object)component; }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { return components.Where(c => IsAlive(c) && type.IsInstanceOfType(c)).ToArray(); }

		internal IEnumerable<GameObject> Subtree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in transform.children.ToArray())
				foreach (var g in ch.gameObject.Subtree(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return Subtree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Subtree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		internal IEnumerable<GameObject> Upward(bool includeInactive)
		{
			for (var t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)Upward(includeInactive).Select(g => g.GetComponent(typeof(T))).FirstOrDefault(c => c != null); }
		public Component GetComponentInParent(Type type) { return Upward(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Upward(includeInactive).SelectMany(g => g.GetComponents(typeof(T))).Cast<T>().ToArray(); }

		// --- messages ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in components.ToArray()) if (c is MonoBehaviour && IsAlive(c)) any |= EngineHost.CallMessage(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored here. Every object on the way up is sent
			// DontRequireReceiver, so no error is logged when nothing receives the message. Unity
			// logs one under RequireReceiver, which is the default.
			foreach (var g in Upward(true).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options are dropped here too, so BroadcastMessage never logs a missing receiver,
			// unlike Unity under RequireReceiver.
			foreach (var g in Subtree(false).ToArray()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		// --- search ---
		internal static IEnumerable<GameObject> Live() { return all.Where(g => g.activeInHierarchy); }
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			// a path names an object by its last parents; with a leading "/" the first name is a root
			if (name.Contains("/"))
			{
				string[] path = name.Trim('/').Split('/');
				foreach (var g in Live().Where(g => g.name == path[path.Length - 1]))
				{
					var t = g.transform;
					int k = path.Length - 1;
					for (; k > 0 && t.parent != null && t.parent.name == path[k - 1]; k--) t = t.parent;
					if (k == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
				}
				return null;
			}
			return Live().FirstOrDefault(g => g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// This stub keeps no tag list, so an undefined tag simply gives null here, or an empty
		/// array below. Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(g => g.tag == tag).ToArray(); }
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			// Only a MeshFilter and a MeshRenderer are added, and no mesh is assigned. Unity also
			// gives the primitive its mesh and a matching collider.
			go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>();
			return go;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) EngineHost.ActiveChanged(this, true, true);
			// the object's own components go before its children, as the engine calls OnDestroy from the top down
			foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
			foreach (var ch in transform.children.ToArray()) ch.gameObject.DestroyNow();
			transform.Unlink();
			transform.destroyed = true;
			destroyed = true;
			all.Remove(this);
		}
	}
}
