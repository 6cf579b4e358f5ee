// Stand-in for the Unity engine: Resources and AssetBundle, answering from what the start program registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
		static string Key(string path)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			return path;
		}
		internal static void Register(string path, Object asset)
		{
			var k = Key(path);
			if (!assets.TryGetValue(k, out var l)) assets[k] = l = new List<Object>();
			l.Add(asset);
		}
		internal static void Reset() { assets.Clear(); }
		internal static Object Pick(IEnumerable<Object> candidates, Type type)
		{
			foreach (var o in candidates)
			{
				if (type.IsInstanceOfType(o)) return o;
				if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) { var c = g.GetComponent(type); if (c != null) return c; }
			}
			return null;
		}
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			return assets.TryGetValue(Key(path), out var l) ? Pick(l, systemTypeInstance) : null;
		}
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { result = Load(path, type) };
			// The asset is looked up inside this call and only r.Finish is handed to
			// EngineHost.Post, whereas Unity loads the asset in the background and fills it in
			// when the request completes.
			EngineHost.Post(r.Finish);
			return r;
		}
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path, Type type)
		{
			var k = Key(path);
			return assets.Where(kv => k == "" || kv.Key.Equals(k, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(k + "/", StringComparison.OrdinalIgnoreCase))
				.SelectMany(kv => kv.Value).Select(o => Pick(new[] { o }, type)).Where(o => o != null).ToArray();
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object[] results = new Object[0];
		public Object asset => results.FirstOrDefault();
	}
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle bundle;
		public AssetBundle assetBundle => bundle;
	}

	public class AssetBundle : Object
	{
		static readonly Dictionary<string, Dictionary<string, Object>> registry = new Dictionary<string, Dictionary<string, Object>>(StringComparer.OrdinalIgnoreCase);
		static readonly List<AssetBundle> loaded = new List<AssetBundle>();
		Dictionary<string, Object> content;
		internal static void Register(string bundleName, IDictionary<string, Object> assets)
		{
			registry[bundleName.Replace('\\', '/')] = new Dictionary<string, Object>(assets, StringComparer.OrdinalIgnoreCase);
		}
		internal static void Reset() { registry.Clear(); loaded.Clear(); }
		static Dictionary<string, Object> Lookup(string path)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/');
			if (registry.TryGetValue(path, out var c)) return c;
			var hit = registry.FirstOrDefault(kv => path.EndsWith("/" + kv.Key, StringComparison.OrdinalIgnoreCase));
			if (hit.Value != null) return hit.Value;
			return registry.TryGetValue(Path.GetFileName(path), out c) ? c : null;
		}
		public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0u, 0ul);
		public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0ul);
		/// <summary>
		/// crc and offset are ignored and no file is read: the path only selects a registered
		/// bundle, while Unity checks a nonzero crc against the file and starts reading at offset.
		/// </summary>
		public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
		{
			var c = Lookup(path);
			if (c == null) { Debug.LogError("Unable to open archive file: " + path); return null; }
			var b = new AssetBundle { content = c, name = Path.GetFileName(path) };
			// The same bundle can be opened any number of times here, while Unity logs an error
			// and returns null for a bundle that is already loaded.
			loaded.Add(b);
			return b;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) => LoadFromFileAsync(path, 0u);
		public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
		{
			var r = new AssetBundleCreateRequest { bundle = LoadFromFile(path, crc) };
			EngineHost.Post(r.Finish);
			return r;
		}

		Object Find(string name, Type type)
		{
			if (content == null || name == null) return null;
			name = name.Replace('\\', '/');
			if (content.TryGetValue(name, out var o)) return Resources.Pick(new[] { o }, type);
			foreach (var kv in content)
			{
				string k = kv.Key, file = Path.GetFileNameWithoutExtension(k);
				if (file.Equals(name, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(k).Equals(name, StringComparison.OrdinalIgnoreCase) || k.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
				{
					var r = Resources.Pick(new[] { kv.Value }, type);
					if (r != null) return r;
				}
			}
			return null;
		}
		public bool Contains(string name) => Find(name, typeof(Object)) != null;
		public Object LoadAsset(string name) => Find(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => (T)Find(name, typeof(T));
		public Object LoadAsset(string name, Type type) => Find(name, type);
		public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var o = Find(name, type);
			var r = new AssetBundleRequest { results = o == null ? new Object[0] : new[] { o } };
			EngineHost.Post(r.Finish);
			return r;
		}
		public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
		public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
		public Object[] LoadAllAssets(Type type) => content == null ? new Object[0] : content.Values.Select(o => Resources.Pick(new[] { o }, type)).Where(o => o != null).ToArray();
		public AssetBundleRequest LoadAllAssetsAsync() => LoadAllAssetsAsync(typeof(Object));
		public AssetBundleRequest LoadAllAssetsAsync<T>() => LoadAllAssetsAsync(typeof(T));
		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			var r = new AssetBundleRequest { results = LoadAllAssets(type) };
			EngineHost.Post(r.Finish);
			return r;
		}
		public string[] GetAllAssetNames() => content == null ? new string[0] : content.Keys.Select(k => k.ToLowerInvariant()).ToArray();
		/// <summary>
		/// unloadAllLoadedObjects is ignored, unlike Unity, where true also destroys the objects
		/// already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); content = null; destroyed = true; }
	}

	public class AssetBundleManifest : Object
	{
		internal Dictionary<string, string[]> deps = new Dictionary<string, string[]>();
		internal Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
		public string[] GetAllAssetBundles() => deps.Keys.ToArray();
		/// <summary>
		/// Always empty here, unlike Unity, which lists the bundles that have variants.
		/// </summary>
		public string[] GetAllAssetBundlesWithVariant() => new string[0];
		public string[] GetAllDependencies(string assetBundleName) => deps.TryGetValue(assetBundleName, out var d) ? d : new string[0];
		public Hash128 GetAssetBundleHash(string assetBundleName) => hashes.TryGetValue(assetBundleName, out var h) ? h : default(Hash128);
	}

	public struct Hash128
	{
		readonly string s;
		public Hash128(uint a, uint b, uint c, uint d) { s = a.ToString("x8") + b.ToString("x8") + c.ToString("x8") + d.ToString("x8"); }
		Hash128(string s) { this.s = s; }
		public bool isValid => !string.IsNullOrEmpty(s) && s.Trim('0') != "";
		public static Hash128 Parse(string hashString) => new Hash128(hashString);
		public override string ToString() => s ?? "00000000000000000000000000000000";
		public static bool operator ==(Hash128 a, Hash128 b) => a.ToString() == b.ToString();
		public static bool operator !=(Hash128 a, Hash128 b) => !(a == b);
		public override bool Equals(object o) => o is Hash128 h && h == this;
		public override int GetHashCode() => ToString().GetHashCode();
	}
}
