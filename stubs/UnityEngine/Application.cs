// Stand-in for the Unity engine: Application (paths under one folder of the working directory), Screen and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Paths are folders under EngineHost.DataRoot, made when first read. Quit asks each
	/// wantsToQuit handler before raising quitting and OnApplicationQuit and handing the exit code
	/// to EngineHost.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew,
		Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
		Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event Action quitting;
		public static event Func<bool> wantsToQuit;
		internal static void RaiseLog(string m, string s, LogType t)
		{
			logMessageReceivedThreaded?.Invoke(m, s, t);
			if (EngineHost.IsMainThread) logMessageReceived?.Invoke(m, s, t);
			else EngineHost.Post(() => logMessageReceived?.Invoke(m, s, t));
		}

		static string Dir(string sub) { var p = Path.Combine(EngineHost.DataRoot, sub); Directory.CreateDirectory(p); return p.Replace('\\', '/'); }
		public static string persistentDataPath => Dir("persistent");
		public static string streamingAssetsPath => Dir("StreamingAssets");
		public static string dataPath => Dir("Data");
		public static string temporaryCachePath => Dir("cache");

		public static RuntimePlatform platform => EngineHost.Platform;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string version => EngineHost.Version;
		public static string identifier => EngineHost.Identifier;
		public static string productName => EngineHost.ProductName;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static bool isQuitting { get; private set; }
		public static void Quit() { Quit(0); }
		public static void Quit(int exitCode)
		{
			if (isQuitting) return;
			if (wantsToQuit != null) foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
			isQuitting = true;
			Debug.Log("Application.Quit(" + exitCode + ")");
			quitting?.Invoke();
			foreach (var mb in EngineHost.behaviours.ToArray()) if (!mb.destroyed) EngineHost.CallMessage(mb, "OnApplicationQuit", null, true);
			EngineHost.QuitRequested(exitCode);
		}
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		[Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		[Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		[Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) => SceneManagement.SceneManager.LoadSceneAsync(levelName);
		[Obsolete] public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; } = true;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		/// <summary>
		/// The refresh rate is ignored.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
		public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class SystemInfo
	{
		public const string unsupportedIdentifier = "n/a";
		public static string deviceUniqueIdentifier
		{
			get
			{
				var f = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
		public static string deviceName => Environment.MachineName;
		public static string deviceModel => "PC";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		/// <summary>
		/// Only logs the path and returns false; no movie is played, unlike Unity on handheld
		/// platforms.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { Debug.Log("Handheld.PlayFullScreenMovie: " + path); return false; }
	}
}
