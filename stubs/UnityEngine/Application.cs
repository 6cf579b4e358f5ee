// Stand-in for the Unity engine: Application (paths under one folder of the working directory), Screen and SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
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
	public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public delegate void LowMemoryCallback();
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event LowMemoryCallback lowMemory;
		public static event Action quitting;
		public static event Func<bool> wantsToQuit;
		public static event Action<bool> focusChanged;
		internal static void RaiseLog(string m, string s, LogType t)
		{
			logMessageReceivedThreaded?.Invoke(m, s, t);
			if (EngineHost.IsMainThread) logMessageReceived?.Invoke(m, s, t);
			else EngineHost.Post(() => logMessageReceived?.Invoke(m, s, t));
		}
		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }

		static string Dir(string sub) { var p = Path.Combine(EngineHost.DataRoot, sub); Directory.CreateDirectory(p); return p.Replace('\\', '/'); }
		public static string persistentDataPath => Dir("persistent");
		public static string streamingAssetsPath => Dir("StreamingAssets");
		public static string dataPath => Dir("Data");
		public static string temporaryCachePath => Dir("cache");
		public static string consoleLogPath => Path.Combine(Dir("persistent"), "Player.log");

		public static RuntimePlatform platform => EngineHost.Platform;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isFocused => true;
		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
		public static bool isConsolePlatform => false;
		public static string version => EngineHost.Version;
		public static string identifier => EngineHost.Identifier;
		public static string bundleIdentifier => identifier;
		public static string productName => EngineHost.ProductName;
		public static string companyName => EngineHost.CompanyName;
		public static string unityVersion => "2019.4.0f1";
		public static string buildGUID => "";
		public static string absoluteURL => "";
		public static string cloudProjectId => "";
		public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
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
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
		[Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		[Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		[Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) => SceneManagement.SceneManager.LoadSceneAsync(levelName);
		[Obsolete] public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
		public static bool CanStreamedLevelBeLoaded(string levelName) { return SceneManagement.SceneManager.Has(levelName); }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return SceneManagement.SceneManager.Has(levelIndex); }
		public static void ExternalCall(string functionName, params object[] args) { }
		public static bool HasUserAuthorization(UserAuthorization mode) { return false; }
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { var op = new AsyncOperation(); op.Finish(); return op; }
		internal static void RaiseFocus(bool f) { focusChanged?.Invoke(f); }
		internal static void RaiseLowMemory() { lowMemory?.Invoke(); }
	}
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
		public static bool fullScreen { get; set; } = true;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool showCursor { get; set; } = true;
		public static Rect safeArea => new Rect(0, 0, width, height);
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions => new[] { currentResolution };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
		public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
	public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }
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
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string operatingSystem => Environment.OSVersion.ToString();
		public static OperatingSystemFamily operatingSystemFamily => OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Linux;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int processorCount => Environment.ProcessorCount;
		public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
		public static int processorFrequency => 0;
		public static int graphicsMemorySize => 0;
		public static string graphicsDeviceName => "null";
		public static string graphicsDeviceVendor => "null";
		public static string graphicsDeviceVersion => "null";
		public static int graphicsDeviceID => 0;
		public static int graphicsShaderLevel => 0;
		public static int maxTextureSize => 8192;
		public static bool supportsGyroscope => false;
		public static bool supportsAccelerometer => false;
		public static bool supportsVibration => false;
		public static bool supportsLocationService => false;
		public static bool supportsInstancing => false;
		public static float batteryLevel => -1f;
		public static bool SupportsTextureFormat(TextureFormat format) => true;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
	}

	public static class Handheld
	{
		public static void Vibrate() { }
		public static bool use32BitDisplayBuffer { get; set; }
		public static void SetActivityIndicatorStyle(int style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { Debug.Log("Handheld.PlayFullScreenMovie: " + path); return false; }
	}
}
