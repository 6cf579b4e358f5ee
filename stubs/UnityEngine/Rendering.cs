// Stand-in for the Unity engine: cameras, renderers, lights and render settings. They keep the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1, SeparateDirectional = 2, Single = 0, Dual = 1, Directional = 2 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Camera : Behaviour
	{
		public static Camera main => Object.AllLive(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		/// <summary>
		/// Always null in this stub; Unity gives the camera that is rendering at that moment and
		/// null only outside rendering.
		/// </summary>
		public static Camera current => null;
		public static Camera[] allCameras => Object.AllLive(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
		public static int allCamerasCount => allCameras.Length;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Always scaled by the Screen size here; Unity uses the size of targetTexture instead when
		/// one is set.
		/// </summary>
		public Rect pixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect { get { return aspectSet > 0f ? aspectSet : pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { aspectSet = value; } }
		float aspectSet;
		public RenderTexture targetTexture { get; set; }
		public bool allowHDR { get; set; }
		public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
		public Matrix4x4 projectionMatrix
		{
			get { return projSet ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane)); }
			set { projSet = value; }
		}
		Matrix4x4? projSet;
		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var v = worldToCameraMatrix.MultiplyPoint(p);
			var c = projectionMatrix.MultiplyPoint(v);
			return new Vector3((c.x + 1f) / 2f, (c.y + 1f) / 2f, -v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			var clip = new Vector3(p.x * 2f - 1f, p.y * 2f - 1f, 0f);
			var inv = projectionMatrix.inverse;
			Vector3 v;
			if (orthographic) { v = inv.MultiplyPoint(clip); v.z = -p.z; }
			else { var d = inv.MultiplyPoint(new Vector3(clip.x, clip.y, -1f)); d = d / -d.z; v = d * p.z; }
			return worldToCameraMatrix.inverse.MultiplyPoint(v);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { var r = pixelRect; return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { var vp = ScreenToViewportPoint(p); return ViewportPointToRay(vp); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			var a = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			var b = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
	}

	public class Renderer : Component
	{
		[NonSerialized] Material[] mats = new Material[0];
		bool en = true;
		public bool enabled { get { return en; } set { en = value; } }
		/// <summary>
		/// True whenever the renderer is enabled and its object is active here; in Unity it is true
		/// only while some camera actually sees the renderer.
		/// </summary>
		public bool isVisible => en && gameObject != null && gameObject.activeInHierarchy;
		public Material material
		{
			get { if (mats.Length == 0) return null; if (!ownMaterial) { mats[0] = mats[0] == null ? null : new Material(mats[0]); ownMaterial = true; } return mats[0]; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; ownMaterial = true; }
		}
		[NonSerialized] bool ownMaterial;
		public int sortingOrder { get; set; }
		/// <summary>
		/// A zero-size box at the transform's position; in Unity the bounds enclose the rendered
		/// geometry in world space.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
		public int realtimeLightmapIndex { get; set; } = -1;
		public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
		[NonSerialized] MaterialPropertyBlock block;
	}
	public class MaterialPropertyBlock
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetFloat(int id, float value) { values[Shader.IdName(id)] = value; }
		public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetColor(string name, Color value) { values[name] = value; }
		public void SetColor(int id, Color value) { values[Shader.IdName(id)] = value; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public void SetVector(string name, Vector4 value) { values[name] = value; }
		public void Clear() { values.Clear(); }
		public bool isEmpty => values.Count == 0;
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 size { get; set; }
	}
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		/// <summary>
		/// Empty here; Unity removes all points of the trail.
		/// </summary>
		public void Clear() { }
	}
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Color color { get; set; } = Color.white;
		public float lineSpacing { get; set; } = 1f;
		public TextAlignment alignment { get; set; }
	}
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
	}
	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
		public Texture2D lightmapDir { get; set; }
		[Obsolete] public Texture2D lightmapFar { get { return lightmapColor; } set { lightmapColor = value; } }
		[Obsolete] public Texture2D lightmapNear { get { return lightmapDir; } set { lightmapDir = value; } }
	}
	/// <summary>
	/// Always 0 here, whereas Unity reports the number of baked light probes.
	/// </summary>
	public sealed class LightProbes : Object { public int count => 0; }
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
		public static LightProbes lightProbes { get; set; }
	}
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Rendering.AmbientMode ambientMode { get; set; }
		public static Color ambientLight { get; set; } = Color.gray;
		public static Color ambientSkyColor { get; set; } = Color.gray;
		public static Color ambientEquatorColor { get; set; } = Color.gray;
		public static Color ambientGroundColor { get; set; } = Color.gray;
		public static float ambientIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
		public static Light sun { get; set; }
		public static Rendering.DefaultReflectionMode defaultReflectionMode { get; set; }
		public static int defaultReflectionResolution { get; set; } = 128;
		public static float reflectionIntensity { get; set; } = 1f;
		public static int reflectionBounces { get; set; } = 1;
		public static Cubemap customReflection { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
		public static float flareFadeSpeed { get; set; }
		public static Rendering.SphericalHarmonicsL2 ambientProbe { get; set; }
	}
	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		static int level;
		/// <summary>
		/// A fixed list here; Unity returns the quality level names set up in the project.
		/// </summary>
		public static string[] names => new[] { "Low", "Medium", "High" };
	}
	public class Terrain : Behaviour { public int realtimeLightmapIndex { get; set; } = -1; public Vector4 realtimeLightmapScaleOffset { get; set; } public int lightmapIndex { get; set; } = -1; public Vector4 lightmapScaleOffset { get; set; } }
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
	public enum DefaultReflectionMode { Skybox = 0, Custom = 1 }
}
