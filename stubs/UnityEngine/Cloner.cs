// Stand-in for the Unity engine: what Object.Instantiate does (copies a hierarchy and its serialized fields, remapping inner references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			// a material copies through its copy constructor (its properties are not serialized fields)
			if (original is Material material) return new Material(material) { name = original.name + "(Clone)" };
			if (src == null)
			{
				Object copy;
				try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
				catch (MissingMethodException) { copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType()); }
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			var tr = root.transform;
			if (parent != null) tr.SetParent(parent, worldStays);
			if (pos.HasValue) { tr.position = pos.Value; tr.rotation = rot.Value; }
			bool was = root.activeInHierarchy;
			root.building = false;
			EngineHost.ActiveChanged(root, was);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
		{
			bool rect = src.transform is RectTransform;
			var g = new GameObject(src.name, rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			if (parent == null) g.building = true;
			else { g.transform.parentT = parent.transform; parent.transform.children.Add(g.transform); g.sceneHandle = parent.sceneHandle; }
			g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.activeSelfValue = src.activeSelfValue; g.hideFlags = src.hideFlags;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			if (rect) ((RectTransform)g.transform).CopyRect((RectTransform)src.transform);
			for (int i = 1; i < src.components.Count; i++)
			{
				var sc = src.components[i];
				var c = (Component)Activator.CreateInstance(sc.GetType(), true);
				if (c is Behaviour b) { b.enabledSilently = ((Behaviour)sc).enabled; }
				g.Attach(c);
				map[sc] = c;
				EngineHost.Added(c);
			}
			foreach (var ch in src.transform.children) CopyTree(ch.gameObject, g, map);
			return g;
		}

		static bool StopAt(Type t) { return t == null || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object); }

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			for (var t = src.GetType(); !StopAt(t); t = t.BaseType)
			{
				bool game = EngineHost.IsGameType(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (game && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(SerializeReference), false)) continue;
					if (game && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return t == typeof(decimal);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					{
						var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
						return r;
					}
			}
			var t = v.GetType();
			if (t.IsValueType) return v;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map, depth + 1);
				return d;
			}
			// Nested serializable classes are copied only down to depth 8 here, and deeper ones
			// keep the same instance, while Unity's serializer goes down to its limit of 10
			// levels.
			if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t))
			{
				object copy;
				try { copy = Activator.CreateInstance(t, true); } catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
