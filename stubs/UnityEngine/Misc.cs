// Stand-in for the Unity engine: immediate-mode GUI (nothing is shown, so no button is ever pressed), screen capture, Graphics, movie and shader-variant odds and ends.
using System;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}
	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other == null) return; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; normal.textColor = other.normal.textColor; normal.background = other.normal.background; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public Font font { get; set; }
		public static GUIStyle none => new GUIStyle();
	}
	public class GUIContent
	{
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
		public static GUIContent none => new GUIContent();
	}
	public sealed class GUILayoutOption { }
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static bool changed { get; set; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		/// <summary>
		/// This stub always returns false, so no button is ever reported clicked; Unity returns
		/// true on the frame the user clicks it.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
		public static bool Button(Rect position, string text, GUIStyle style) => false;
	}
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		/// <summary>
		/// Always false here, unlike Unity, where a clicked layout button returns true for that
		/// frame.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
		public static void Space(float pixels) { }
	}
	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = Color.gray;
		public Rect pixelInset { get; set; }
		public bool HitTest(Vector3 screenPosition) => HitTest(screenPosition, null);
		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			var p = transform.position; var s = transform.lossyScale; var r = pixelInset;
			var rect = new Rect(p.x * Screen.width + r.x, p.y * Screen.height + r.y, r.width + s.x * Screen.width, r.height + s.y * Screen.height);
			return rect.Contains(new Vector2(screenPosition.x, screenPosition.y));
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("ScreenCapture.CaptureScreenshot: " + filename + " (nothing is drawn, no file written)"); }
	}

	public static class Graphics
	{
		/// <summary>
		/// Every Blit overload here has an empty body, so the target keeps its contents; Unity
		/// draws source into the target through the material.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void Blit(Texture source, Material mat) { }
	}

	public sealed class ShaderVariantCollection : Object
	{
		public bool isWarmedUp { get; private set; }
		/// <summary>
		/// Only the flag is set here; Unity compiles the collection's shader variants when warming
		/// up.
		/// </summary>
		public void WarmUp() { isWarmedUp = true; }
	}

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message, string javaStackTrace) : base(message) { this.javaStackTrace = javaStackTrace; }
		public string javaStackTrace { get; }
	}
}

namespace UnityEngine.Rendering
{
	public struct SphericalHarmonicsL2
	{
		float[] c;
		public float this[int rgb, int coefficient]
		{
			get { return c == null ? 0f : c[rgb * 9 + coefficient]; }
			set { if (c == null) c = new float[27]; c[rgb * 9 + coefficient] = value; }
		}
		public void Clear() { c = null; }
	}
}

namespace UnityEngine.Playables
{
	public enum PlayState { Paused = 0, Playing = 1 }
	public class PlayableAsset : ScriptableObject { public virtual double duration => 0; }
	public class PlayableDirector : Behaviour
	{
		public PlayableAsset playableAsset { get; set; }
		public double time { get { return state == PlayState.Playing ? Math.Min(Time.time - started, duration) : pausedTime; } set { pausedTime = value; started = Time.time - (float)value; } }
		public double duration => playableAsset?.duration ?? 0;
		public PlayState state { get; private set; } = PlayState.Paused;
		float started; double pausedTime;
		public event Action<PlayableDirector> played, paused, stopped;
		public void Play() { started = Time.time - (float)pausedTime; state = PlayState.Playing; played?.Invoke(this); }
		public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
		public void Pause() { pausedTime = time; state = PlayState.Paused; paused?.Invoke(this); }
		public void Resume() { Play(); }
		public void Stop() { pausedTime = 0; state = PlayState.Paused; stopped?.Invoke(this); }
		/// <summary>
		/// Empty here, whereas Unity evaluates the playable graph at the current time.
		/// </summary>
		public void Evaluate() { }
	}
}
