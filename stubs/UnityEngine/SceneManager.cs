// Stand-in for the Unity engine: scenes. A scene is a builder the start program registers by name and build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }
	public struct LoadSceneParameters
	{
		public LoadSceneMode loadSceneMode { get; set; }
		public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
	}

	public struct Scene
	{
		readonly int h;
		internal Scene(int handle) { h = handle; }
		internal SceneManager.Data data => SceneManager.Get(h);
		public int handle => h;
		public string name { get { return data?.name; } set { if (data != null) data.name = value; } }
		/// <summary>
		/// The path is always built from the scene name under Assets/Scenes, unlike Unity, which
		/// reports the scene's actual asset path.
		/// </summary>
		public string path => data == null ? null : "Assets/Scenes/" + data.name + ".unity";
		public int buildIndex => data?.buildIndex ?? -1;
		public bool isLoaded => data != null && data.loaded;
		public bool IsValid() => data != null;
		public GameObject[] GetRootGameObjects()
		{
			int me = h;
			return GameObject.all.Where(g => g.transform.parent == null && g.sceneHandle == me).ToArray();
		}
		public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }
		public static bool operator ==(Scene a, Scene b) => a.h == b.h;
		public static bool operator !=(Scene a, Scene b) => a.h != b.h;
		public override bool Equals(object o) => o is Scene s && s.h == h;
		public override int GetHashCode() => h;
	}

	public static class SceneManager
	{
		internal class Data { public int handle, buildIndex; public string name; public bool loaded; }
		class Entry { public string name; public int index; public Action build; }
		class Pending { public Entry entry; public LoadSceneMode mode; public AsyncOperation op; }
		static readonly List<Entry> entries = new List<Entry>();
		static readonly Dictionary<int, Data> scenes = new Dictionary<int, Data>();
		static readonly List<Pending> pending = new List<Pending>();
		static int nextHandle = 1, active, loadingInto;
		static int ddol = -1;
		internal static int dontDestroyScene { get { EnsureDontDestroy(); return ddol; } }

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		internal static Data Get(int h) { return scenes.TryGetValue(h, out var d) ? d : null; }
		internal static void Register(string name, int index, Action build)
		{
			entries.RemoveAll(e => e.name == name);
			entries.Add(new Entry { name = name, index = index, build = build });
		}
		internal static bool Has(string name) => Find(name) != null;
		internal static bool Has(int index) => entries.Any(e => e.index == index);
		static Entry Find(string name)
		{
			if (name == null) return null;
			string n = name.Replace('\\', '/');
			if (n.EndsWith(".unity")) n = n.Substring(0, n.Length - 6);
			return entries.FirstOrDefault(e => e.name == n) ?? entries.FirstOrDefault(e => e.name == n.Substring(n.LastIndexOf('/') + 1));
		}
		static Data NewScene(string name, int index) { var d = new Data { handle = nextHandle++, name = name, buildIndex = index }; scenes[d.handle] = d; return d; }
		internal static int TargetHandle()
		{
			if (loadingInto != 0) return loadingInto;
			if (active == 0) active = NewScene("", -1).handle;
			return active;
		}
		internal static int RootIndex(GameObject go) { return Array.IndexOf(new Scene(go.sceneHandle).GetRootGameObjects(), go); }
		internal static void ResetAll() { scenes.Clear(); pending.Clear(); entries.Clear(); active = loadingInto = 0; ddol = -1; }
		static void EnsureDontDestroy() { if (ddol < 0 || Get(ddol) == null) { var d = NewScene("DontDestroyOnLoad", -1); d.loaded = true; ddol = d.handle; } }
		public static Scene GetActiveScene() { TargetHandle(); return new Scene(active); }
		/// <summary>
		/// Only an exact, case-sensitive match on the loaded scene's name is found here, whereas
		/// Unity also accepts the scene's path or the last part of it.
		/// </summary>
		public static Scene GetSceneByName(string name) => new Scene(scenes.Values.FirstOrDefault(d => d.loaded && d.name == name)?.handle ?? 0);
		public static Scene GetSceneByBuildIndex(int index) => new Scene(scenes.Values.FirstOrDefault(d => d.loaded && d.buildIndex == index)?.handle ?? 0);

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Find(sceneName), sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(entries.FirstOrDefault(e => e.index == sceneBuildIndex), "#" + sceneBuildIndex, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Find(sceneName), sceneName, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters p) => LoadSceneAsync(sceneName, p.loadSceneMode);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(entries.FirstOrDefault(e => e.index == sceneBuildIndex), "#" + sceneBuildIndex, mode);
		static AsyncOperation Queue(Entry e, string what, LoadSceneMode mode)
		{
			if (e == null) { Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."); return null; }
			var p = new Pending { entry = e, mode = mode, op = new AsyncOperation() };
			pending.Add(p);
			return p.op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.isLoaded) return null;
			// The scene is unloaded at once and an already finished operation is returned, unlike
			// Unity, where unloading is asynchronous; there is also no check against unloading the
			// last loaded scene, which Unity refuses.
			Unload(scene.data);
			var op = new AsyncOperation(); op.Finish(); return op;
		}

		static void Unload(Data d)
		{
			foreach (var g in new Scene(d.handle).GetRootGameObjects()) Object.DestroyImmediate(g);
			d.loaded = false; scenes.Remove(d.handle);
			sceneUnloaded?.Invoke(new Scene(d.handle));
			if (active == d.handle) active = scenes.Values.FirstOrDefault(x => x.loaded && x.handle != dontDestroyScene)?.handle ?? 0;
		}

		// called by the player loop at the start of a frame
		internal static void ProcessPending()
		{
			foreach (var p in pending.ToArray())
			{
				if (!p.op.allowSceneActivation) { p.op.prog = 0.9f; continue; }
				pending.Remove(p);
				Load(p.entry, p.mode, null);
				p.op.Finish();
			}
		}
		static void Load(Entry e, LoadSceneMode mode, Data into)
		{
			EnsureDontDestroy();
			if (mode == LoadSceneMode.Single && into == null)
				foreach (var d in scenes.Values.Where(x => x.handle != dontDestroyScene).ToArray()) Unload(d);
			var data = into ?? NewScene(e.name, e.index);
			int prev = loadingInto; loadingInto = data.handle;
			EngineHost.BeginDefer();
			try { e.build?.Invoke(); } catch (Exception ex) { Debug.LogException(ex); }
			finally { loadingInto = prev; EngineHost.EndDefer(); }
			data.loaded = true;
			if (mode == LoadSceneMode.Single) { var old = new Scene(active); active = data.handle; Time.levelLoadTime = Time.time; activeSceneChanged?.Invoke(old, new Scene(active)); }
			sceneLoaded?.Invoke(new Scene(data.handle), mode);
		}
		internal static void BeginFirst(string name)
		{
			var e = Find(name) ?? throw new ArgumentException("scene not registered: " + name);
			EnsureDontDestroy();
			var d = NewScene(e.name, e.index); d.loaded = true; active = d.handle;
		}
		internal static void BuildFirst()
		{
			var d = Get(active);
			Load(Find(d.name), LoadSceneMode.Single, d);
		}
	}
}
