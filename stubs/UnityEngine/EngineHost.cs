// Stand-in for the Unity engine: the player loop and the host API the start program drives (not Unity's own API).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---------- host API ----------
		/// <summary>Length of one frame in seconds when not running in real time.</summary>
		public static float FrameTime = 1f / 60f;
		/// <summary>When true, Step paces frames to the wall clock and deltaTime is the measured time.</summary>
		public static bool RealTime;

		/// <summary>Folder under which the Application paths lie (default ./run of the working directory).</summary>
		public static string DataRoot = System.IO.Path.GetFullPath("run");
		public static RuntimePlatform Platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static string Version = "1.0", Identifier = "com.company.game", ProductName = "Game", CompanyName = "Company";
		/// <summary>Set when the game called Application.Quit; the start program should stop stepping.</summary>
		public static bool QuitCalled { get; private set; }
		public static int ExitCode { get; private set; }
		internal static void QuitRequested(int code) { QuitCalled = true; ExitCode = code; }

		/// <summary>Input: press or release a key, mouse button (KeyCode.Mouse0..) or named button; set an axis, the mouse position, the touches.</summary>
		public static void SetKey(KeyCode key, bool pressed) { Input.SetKey(Input.Name(key), pressed); }
		public static void SetButton(string name, bool pressed) { Input.SetKey(name, pressed); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mouse = position; }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }
		public static void TypeText(string text) { Input.typed += text; }

		/// <summary>Registers a scene: build creates its objects (runs with the scene as target of new GameObjects).</summary>
		public static void RegisterScene(string name, int buildIndex, Action build) { SceneManager.Register(name, buildIndex, build); }
		/// <summary>Registers an asset that Resources.Load(path) returns (path without extension, '/' separated).</summary>
		public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }
		/// <summary>Registers the assets of an AssetBundle; LoadFromFile finds it by bundle name or by file name.</summary>
		public static void RegisterAssetBundle(string bundleName, IDictionary<string, Object> assets) { AssetBundle.Register(bundleName, assets); }
		/// <summary>Makes the AssetBundleManifest object a registered bundle returns for LoadAsset("AssetBundleManifest").</summary>
		public static AssetBundleManifest CreateManifest(IDictionary<string, string[]> dependencies, IDictionary<string, Hash128> hashes)
		{
			var m = new AssetBundleManifest { name = "AssetBundleManifest" };
			foreach (var kv in dependencies) m.deps[kv.Key] = kv.Value;
			if (hashes != null) foreach (var kv in hashes) { m.hashes[kv.Key] = kv.Value; if (!m.deps.ContainsKey(kv.Key)) m.deps[kv.Key] = new string[0]; }
			return m;
		}
		/// <summary>Puts a state machine behaviour on a state of an animator controller (as the controller asset holds it).</summary>
		public static void AddStateBehaviour(RuntimeAnimatorController controller, string state, StateMachineBehaviour behaviour)
		{
			if (!controller.behaviours.TryGetValue(state, out var list)) controller.behaviours[state] = list = new List<StateMachineBehaviour>();
			list.Add(behaviour);
		}
		static readonly int mainThread = Environment.CurrentManagedThreadId;
		internal static bool IsMainThread => Environment.CurrentManagedThreadId == mainThread;
		/// <summary>Creates a prefab asset: a GameObject that is never active, in no scene; parent children to it before adding components.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.isAsset = true; go.sceneHandle = 0;
			GameObject.all.Remove(go);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}
		/// <summary>Creates a GameObject under parent (a RectTransform one if the parent has one) and then adds the components, so a prefab's children never wake.</summary>
		public static GameObject CreateChild(GameObject parent, string name, params Type[] components)
		{
			var go = new GameObject(name, parent.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.transform.SetParent(parent.transform, false);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}
		/// <summary>Runs the static [RuntimeInitializeOnLoadMethod] methods of an assembly declared for loadType.</summary>
		public static void RunRuntimeInitializeMethods(Assembly assembly, RuntimeInitializeLoadType loadType)
		{
			gameAssemblies.Add(assembly);
			Type[] types;
			try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
			foreach (var t in types)
				foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
					if (a == null || a.loadType != loadType || m.GetParameters().Length != 0) continue;
					try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
		}
		/// <summary>Starts like the player: runs the init methods by load type around loading the first scene.</summary>
		public static void Boot(string firstScene, params Assembly[] game)
		{
			foreach (var lt in new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded, RuntimeInitializeLoadType.BeforeSplashScreen })
				foreach (var a in game) RunRuntimeInitializeMethods(a, lt);
			SceneManager.BeginFirst(firstScene);
			foreach (var a in game) RunRuntimeInitializeMethods(a, RuntimeInitializeLoadType.BeforeSceneLoad);
			SceneManager.BuildFirst();
			foreach (var a in game) RunRuntimeInitializeMethods(a, RuntimeInitializeLoadType.AfterSceneLoad);
		}
		/// <summary>Queues a callback to run on the main loop at the start of the next frame (any thread).</summary>
		public static void Post(Action action) { posted.Enqueue(action); }
		/// <summary>Runs one frame of FrameTime (or of the measured wall time when RealTime).</summary>
		public static void Step()
		{
			float dt = FrameTime;
			if (RealTime)
			{
				double now = clock.Elapsed.TotalSeconds, wait = lastStep + FrameTime - now;
				if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
				now = clock.Elapsed.TotalSeconds; dt = (float)(now - lastStep); lastStep = now;
			}
			Step(dt);
		}
		/// <summary>Runs one frame of the given unscaled length in seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(Math.Min(deltaTime, Time.maximumDeltaTime));
			RunFrame();
		}
		/// <summary>Runs n frames.</summary>
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		/// <summary>Runs frames until done() is true (checked before each frame) or maxSeconds of unscaled time passed; returns done().
		/// What done() destroys is gone before the next frame, as what a frame destroys is.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!done()) { FlushDestroys(); if (Time.unscaledTime >= end) return false; Step(); }
			return true;
		}
		/// <summary>Destroys every object and forgets all registrations and time (for tests).</summary>
		public static void Reset()
		{
			foreach (var g in GameObject.all.ToArray()) if (g.transform.parent == null) g.DestroyNow();
			GameObject.all.Clear(); behaviours.Clear(); animators.Clear(); agents.Clear(); coroutines.Clear(); timers.Clear(); destroyQueue.Clear();
			while (posted.TryDequeue(out _)) { }
			SceneManager.ResetAll(); Resources.Reset(); AssetBundle.Reset(); Time.ResetAll(); Input.ResetAll();
			fixedAccum = 0f; lastStep = clock.Elapsed.TotalSeconds; QuitCalled = false; ExitCode = 0;
		}

		// ---------- loop ----------
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Animator> animators = new List<Animator>();
		static readonly List<AI.NavMeshAgent> agents = new List<AI.NavMeshAgent>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		class Timer { public MonoBehaviour owner; public string method; public Action action; public float at, repeat; }
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly HashSet<Assembly> gameAssemblies = new HashSet<Assembly>();
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static double lastStep;
		static float fixedAccum;

		static void RunFrame()
		{
			while (posted.TryDequeue(out var a)) Guard(a);
			SceneManager.ProcessPending();
			MonoBehaviour[] list = Ordered();
			foreach (var mb in list) if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Life(mb, "Start"); }
			fixedAccum += Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccum -= Time.fixedDeltaTime; Time.inFixedTimeStep = true;
				foreach (var mb in list) if (mb.live && mb.started) Life(mb, "FixedUpdate");
				Guard(() => Physics2D.Step(Time.fixedDeltaTime));
				Time.inFixedTimeStep = false;
				ResumeCoroutines(y => y is WaitForFixedUpdate);
			}
			foreach (var mb in list) if (mb.live && mb.started) Life(mb, "Update");
			RunTimers();
			ResumeCoroutines(Ready);
			animators.RemoveAll(a => a.destroyed);
			foreach (var an in animators.ToArray()) Guard(an.Tick);
			agents.RemoveAll(a => a.destroyed);
			foreach (var ag in agents.ToArray()) Guard(ag.Tick);
			foreach (var mb in list) if (mb.live && mb.started) Life(mb, "LateUpdate");
			ResumeCoroutines(y => y is WaitForEndOfFrame);
			FlushDestroys();
			Input.EndFrame();
		}
		static MonoBehaviour[] Ordered()
		{
			behaviours.RemoveAll(b => b.destroyed);
			return behaviours.OrderBy(b => Order(b.GetType())).ToArray();
		}
		static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
		static int Order(Type t)
		{
			if (!orders.TryGetValue(t, out int o)) orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
			return o;
		}
		static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
		internal static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				var l = destroyQueue.ToArray(); destroyQueue.Clear();
				foreach (var o in l) Guard(() => Object.DestroyImmediate(o));
			}
		}
		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		// ---------- messages ----------
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			if (methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
			methods[key] = m;
			return m;
		}
		/// <summary>Calls a message method by name (private too); an IEnumerator result runs as a coroutine. True if found.</summary>
		internal static bool CallMessage(object target, string name, object arg = null, bool noArgOnly = false)
		{
			var t = target.GetType();
			var m = noArgOnly ? FindMethod(t, name, 0) : arg == null ? FindMethod(t, name, 0) ?? FindMethod(t, name, 1) : FindMethod(t, name, 1) ?? FindMethod(t, name, 0);
			if (m == null) return false;
			object r = null;
			try
			{
				var ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				r = m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			if (r is IEnumerator en && target is MonoBehaviour mb && mb.go != null && mb.go.activeInHierarchy) StartCoroutine(mb, en, null);
			return true;
		}

		// ---------- lifecycle ----------
		static void Life(MonoBehaviour mb, string name) { CallMessage(mb, name, null, true); }
		static List<MonoBehaviour> deferred;
		// while a scene builder runs, Awake/OnEnable wait and then run in execution order, as for a loaded scene
		internal static void BeginDefer() { if (deferred == null) deferred = new List<MonoBehaviour>(); }
		internal static void EndDefer()
		{
			var l = deferred; deferred = null;
			if (l == null) return;
			foreach (var mb in l.OrderBy(b => Order(b.GetType())).ToArray()) if (mb.go != null && mb.go.activeInHierarchy) Wake(mb);
		}
		internal static void Added(Component c)
		{
			if (c is ParticleSystem ps && c.go.activeInHierarchy) ps.AwakeFromHost();
			if (c is Animator an) { animators.Add(an); if (c.go.activeInHierarchy) an.Enabled(); }
			if (c is AI.NavMeshAgent ag) agents.Add(ag);
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (c.go.activeInHierarchy) Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (deferred != null) { if (!deferred.Contains(mb)) deferred.Add(mb); return; }
			if (!mb.awoken) { mb.awoken = true; Life(mb, "Awake"); }
			if (mb.enabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy) { mb.live = true; Life(mb, "OnEnable"); }
		}
		static void Sleep(MonoBehaviour mb)
		{
			if (mb.live) { mb.live = false; Life(mb, "OnDisable"); }
			foreach (var c in mb.coroutines.ToArray()) c.Stop();
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b is Animator an && an.go != null && an.go.activeInHierarchy) { if (an.enabled) an.Enabled(); else an.Disabled(); }
			if (!(b is MonoBehaviour mb) || mb.go == null || !mb.go.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else if (mb.live) { mb.live = false; Life(mb, "OnDisable"); }
		}
		internal static void ActiveChanged(GameObject go, bool was, bool destroying = false)
		{
			bool now = !destroying && go.activeInHierarchy;
			if (was == now) return;
			if (now) { foreach (var g in go.Subtree(false).ToArray()) foreach (var c in g.components.ToArray()) { if (c is MonoBehaviour mb) Wake(mb); else if (c is ParticleSystem ps) ps.AwakeFromHost(); else if (c is Animator an) an.Enabled(); } }
			else Deactivate(go, true);
		}
		static void Deactivate(GameObject g, bool top)
		{
			if (!top && !g.activeSelfValue) return;
			foreach (var c in g.components.ToArray()) { if (c is MonoBehaviour mb) Sleep(mb); else if (c is ParticleSystem ps) ps.Stop(false); else if (c is Animator an) an.Disabled(); }
			foreach (var ch in g.transform.children.ToArray()) Deactivate(ch.gameObject, false);
		}
		internal static void Removing(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			Sleep(mb);
			if (mb.awoken) Life(mb, "OnDestroy");
			CancelInvoke(mb, null);
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, root = routine, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c); coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); if (c.stack.Count == 0) { c.Stop(); return; } continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y; c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.m_Seconds;
				return;
			}
		}
		static bool Ready(object y)
		{
			switch (y)
			{
				case WaitForSeconds _: return true;
				case WaitForEndOfFrame _: return false;
				case WaitForFixedUpdate _: return false;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}
		static void ResumeCoroutines(Func<object, bool> which)
		{
			coroutines.RemoveAll(c => c.done);
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.owner == null || c.owner.destroyed) { c.Stop(); continue; }
				var y = c.waitFor;
				if (!which(y)) continue;
				if (y is WaitForSeconds && Time.time < c.waitUntil) continue;
				if ((y == null || y is WaitForSeconds || !(y is YieldInstruction)) && c.frame == Time.frameCount) continue;
				Advance(c);
			}
		}

		// ---------- Invoke and timers ----------
		internal static void After(float seconds, Action action) { timers.Add(new Timer { action = action, at = Time.time + seconds, repeat = -1f }); }
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			timers.Add(new Timer { owner = mb, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { timers.RemoveAll(t => t.owner == (object)mb && (method == null || t.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return timers.Any(t => t.owner == (object)mb && (method == null || t.method == method)); }
		static void RunTimers()
		{
			foreach (var t in timers.Where(t => Time.time >= t.at).OrderBy(t => t.at).ToArray())
			{
				if (!timers.Contains(t)) continue;
				if (t.owner != null && t.owner.destroyed) { timers.Remove(t); continue; }
				if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
				if (t.action != null) Guard(t.action);
				else if (t.owner.go.activeInHierarchy || t.repeat <= 0f)
				{
					var m = FindMethod(t.owner.GetType(), t.method, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
					else CallMessage(t.owner, t.method, null, true);
				}
			}
		}

		internal static bool IsGameType(Type t) { return gameAssemblies.Contains(t.Assembly) || t.Assembly.GetName().Name == "Game"; }
	}
}
