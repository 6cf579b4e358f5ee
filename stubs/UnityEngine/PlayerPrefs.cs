// Stand-in for the Unity engine: PlayerPrefs kept in a text file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values
		{
			get
			{
				var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values != null && f == file) return values;
				file = f; values = new Dictionary<string, object>();
				if (File.Exists(f))
					foreach (var line in File.ReadAllLines(f, Encoding.UTF8))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i") values[k] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") values[k] = float.Parse(v, CultureInfo.InvariantCulture);
						else values[k] = v;
					}
				return values;
			}
		}
		/// <summary>
		/// Each Set call rewrites the whole file at once here, unlike Unity, which holds changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object v) { Values[key] = v; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float fl ? fl.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
		}
	}
}
