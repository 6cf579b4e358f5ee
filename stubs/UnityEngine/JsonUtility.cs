// Stand-in for the Unity engine: JsonUtility, mapping JSON to the serialized fields (public or [SerializeField]) of plain classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			var l = new List<FieldInfo>();
			for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				l.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
			return l;
		}
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement, type, null);
		}
		static object New(Type t) { try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); } }
		static Type Elem(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		static object Read(JsonElement e, Type t, object into)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), t, CultureInfo.InvariantCulture);
			var et = Elem(t);
			if (et != null)
			{
				if (e.ValueKind != JsonValueKind.Array) return into;
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (var x in e.EnumerateArray()) list.Add(Read(x, et, null));
				if (!t.IsArray) return list;
				var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); return a;
			}
			if (e.ValueKind != JsonValueKind.Object) return into;
			object o = into ?? New(t);
			foreach (var f in Fields(t))
				if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(v, f.FieldType, f.FieldType.IsValueType ? null : f.GetValue(o)));
			return o;
		}
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var ms = new System.IO.MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, obj, obj.GetType(), 0);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
		static void Write(Utf8JsonWriter w, object v, Type t, int depth)
		{
			switch (v)
			{
				case null: if (t == typeof(string)) w.WriteStringValue(""); else if (Elem(t) != null) { w.WriteStartArray(); w.WriteEndArray(); } else { w.WriteStartObject(); w.WriteEndObject(); } return;
				case string s: w.WriteStringValue(s); return;
				case bool b: w.WriteBooleanValue(b); return;
				case Enum en: w.WriteNumberValue(Convert.ToInt64(en)); return;
				case float f: w.WriteNumberValue(f); return;
				case double d: w.WriteNumberValue(d); return;
				case Object uo when depth > 0: w.WriteStartObject(); w.WriteNumber("instanceID", uo.GetInstanceID()); w.WriteEndObject(); return;
			}
			if (t.IsPrimitive || t == typeof(decimal)) { w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
			var et = Elem(t);
			if (et != null) { w.WriteStartArray(); foreach (var x in (IEnumerable)v) Write(w, x, et, depth + 1); w.WriteEndArray(); return; }
			w.WriteStartObject();
			// No [Serializable] check is made, so nested objects of any class are written here and
			// read back in Read. Unity leaves out fields whose class type is not marked
			// [Serializable].
			if (depth < 10)
				foreach (var fi in Fields(v.GetType()))
				{
					var ft = fi.FieldType;
					if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || (ft.IsGenericType && Elem(ft) == null)) continue;
					w.WritePropertyName(fi.Name); Write(w, fi.GetValue(v), ft, depth + 1);
				}
			w.WriteEndObject();
		}
	}
}
