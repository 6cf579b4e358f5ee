// How the start writes a scene or a prefab: GameObjects holding the project's own components, found by type
// name as a scene file names them, with their serialized fields set by field name as Unity's serializer does.
// A component whose file is not in the build yet is reported once and left out.
// Serialized references to engine and UI parts (Text, Image, Button, GameObject, Transform ...) that the
// builder does not set are filled with a child of that type named after the field, as the prefab holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Kit
{
	static readonly Assembly game = typeof(ServerConfig).Assembly;
	static readonly HashSet<string> missing = new HashSet<string>();
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static Type Type(string name)
	{
		Type t = game.GetType(name);
		if (t == null)
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name)) != null) break;
		if (t == null && missing.Add(name))
			Console.WriteLine("[start] component " + name + " is not in the build: left out");
		return t;
	}

	/// <summary>A scene object (in the scene being built), under parent if given; inactive ones stay asleep.</summary>
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = parent == null ? new GameObject(name) : EngineHost.CreateChild(parent, name);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>Adds the component named typeName and sets its fields; null when the type is not built.</summary>
	public static Component Add(GameObject go, string typeName, params (string field, object value)[] fields)
	{
		Type t = Type(typeName);
		if (t == null) return null;
		Component c = go.GetComponent(t) ?? go.AddComponent(t);
		foreach (var (f, v) in fields) Set(c, f, v);
		Fill(c);
		return c;
	}

	public static void Set(object target, string field, object value)
	{
		FieldInfo f = null;
		for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
			f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
		if (f == null) { Console.WriteLine("[start] " + target.GetType().Name + " has no field " + field); return; }
		if (value is Array a && f.FieldType.IsArray && !f.FieldType.IsInstanceOfType(a))
		{
			var typed = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) typed.SetValue(Cast(a.GetValue(i), f.FieldType.GetElementType()), i);
			value = typed;
		}
		f.SetValue(target, Cast(value, f.FieldType));
	}

	static object Cast(object v, Type to)
	{
		if (v is GameObject g && typeof(Component).IsAssignableFrom(to)) return g.GetComponent(to);
		if (v is string s && to.IsEnum) return Enum.Parse(to, s);
		if (v is IConvertible && !to.IsInstanceOfType(v) && (to.IsPrimitive || to == typeof(string))) return Convert.ChangeType(v, to);
		return v;
	}

	static bool Serialized(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

	/// <summary>Engine and UI references that are still empty get a child of their type; arrays and lists that are still
	/// null an empty one, as Unity's serializer never leaves them null.</summary>
	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
			{
				if (!Serialized(f) || f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (ft == typeof(GameObject)) f.SetValue(c, EngineHost.CreateChild(c.gameObject, f.Name));
				else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != game && !ft.IsAbstract)
				{
					var child = EngineHost.CreateChild(c.gameObject, f.Name);
					f.SetValue(c, ft == typeof(Transform) || ft == typeof(RectTransform) ? child.transform : child.GetComponent(ft) ?? child.AddComponent(ft));
				}
			}
	}

	/// <summary>The object's Button (added where it has none), whose click calls the component's method, as the inspector's
	/// OnClick list ties it; a method taking a Button gets this one.</summary>
	public static void Tie(GameObject go, Component target, string method)
	{
		var button = go.GetComponent<UnityEngine.UI.Button>() ?? go.AddComponent<UnityEngine.UI.Button>();
		var withButton = target.GetType().GetMethod(method, new[] { typeof(UnityEngine.UI.Button) });
		if (withButton != null)
			UnityEditor.Events.UnityEventTools.AddObjectPersistentListener(button.onClick,
				(UnityEngine.Events.UnityAction<UnityEngine.UI.Button>)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<UnityEngine.UI.Button>), target, withButton), button);
		else
			UnityEditor.Events.UnityEventTools.AddVoidPersistentListener(button.onClick,
				(UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), target, method));
	}

	/// <summary>A prefab asset: never awake itself; its copies wake when instantiated.</summary>
	public static GameObject Prefab(string name) => EngineHost.CreatePrefab(name);

	/// <summary>Components on a list of children named name0, name1 ... of parent.</summary>
	public static Component[] Many(GameObject parent, string name, string typeName, int n)
	{
		Type t = Type(typeName);
		return Enumerable.Range(0, n).Select(i => EngineHost.CreateChild(parent, name + i, t).GetComponent(t)).ToArray();
	}

	/// <summary>The first live, active component of the named type (null when none or not built).</summary>
	public static Component Live(string typeName)
	{
		Type t = game.GetType(typeName);
		if (t == null) return null;
		foreach (var o in UnityEngine.Object.FindObjectsOfType(t)) if (o is Component c && c.gameObject.activeInHierarchy) return c;
		return null;
	}

	public static object Get(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		return null;
	}

	/// <summary>The text a Text or TextMeshPro field shows.</summary>
	public static string TextOf(object target, string field)
	{
		var o = Get(target, field);
		return o?.GetType().GetProperty("text")?.GetValue(o) as string;
	}
}
