// Stand-in for the Unity engine: asset types (textures, sprites, materials, shaders, text, audio clips, fonts, meshes). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, Default = 7, R8 = 16 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
	public enum SpritePackingMode { Tight = 0, Rectangle = 1 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize => new Vector2(width == 0 ? 0f : 1f / width, height == 0 ? 0f : 1f / height);
		public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
	}

	public class Texture2D : Texture
	{
		[NonSerialized] Color32[] pixels;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public bool isReadable => true;
		public int mipmapCount => 1;
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(255, 255, 255, 255))); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Fill(16, new Color32(0, 0, 0, 255))); return t; } }
		static Color32[] Fill(int n, Color32 c) { var a = new Color32[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { this.format = format; }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[Math.Max(0, w * h)]; return true; }
		public bool Resize(int w, int h, TextureFormat f, bool hasMipMap) { format = f; return Resize(w, h); }
		public Color GetPixel(int x, int y) => pixels.Length == 0 ? default(Color) : (Color)pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { var r = new Color[pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = pixels[i]; return r; }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i]; }
		public void SetPixels(int x, int y, int w, int h, Color[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		[NonSerialized] byte[] raw;
		public bool LoadImage(byte[] data) { raw = data; return data != null && data.Length > 0; }
		public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
		public void LoadRawTextureData(byte[] data) { raw = data; }
		public byte[] GetRawTextureData() => raw ?? new byte[0];
		public byte[] EncodeToPNG() => raw ?? new byte[0];
		public byte[] EncodeToJPG() => raw ?? new byte[0];
		public byte[] EncodeToJPG(int quality) => raw ?? new byte[0];
		public void Compress(bool highQuality) { }
	}

	public class Cubemap : Texture { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth) { this.format = format; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }
		public static RenderTexture active { get; set; }
		public bool Create() => true;
		public void Release() { }
		public bool IsCreated() => true;
		public void DiscardContents() { }
		public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class Sprite : Object
	{
		[NonSerialized] Texture2D tex;
		Rect r; Vector2 piv; float ppu; Vector4 bord;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			return new Sprite { tex = texture, r = rect, piv = new Vector2(pivot.x * rect.width, pivot.y * rect.height), ppu = pixelsPerUnit, bord = border, name = texture?.name ?? "" };
		}
		public Texture2D texture => tex;
		public Texture2D associatedAlphaSplitTexture => null;
		public Rect rect => r;
		public Rect textureRect => r;
		public Vector2 textureRectOffset => Vector2.zero;
		public Vector2 pivot => piv;
		public float pixelsPerUnit => ppu;
		public Vector4 border => bord;
		public bool packed => false;
		public Bounds bounds => new Bounds(new Vector3((r.width / 2f - piv.x) / ppu, (r.height / 2f - piv.y) / ppu, 0f), new Vector3(r.width / ppu, r.height / ppu, 0f));
		public Vector2[] uv => new Vector2[0];
		public Vector2[] vertices => new Vector2[0];
		public ushort[] triangles => new ushort[0];
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int i)) ids[name] = i = ids.Count + 1; return i; } }
		internal static string IdName(int id) { lock (ids) foreach (var kv in ids) if (kv.Value == id) return kv.Key; return "#" + id; }
		public static void SetGlobalFloat(string name, float value) { } 
		public static void SetGlobalColor(string name, Color value) { }
		public static void SetGlobalTexture(string name, Texture value) { }
		public static void SetGlobalVector(string name, Vector4 value) { }
		public static int globalMaximumLOD { get; set; }
		public int maximumLOD { get; set; }
		public bool isSupported => true;
		public int renderQueue => 2000;
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		[NonSerialized] HashSet<string> keywords = new HashSet<string>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); keywords = new HashSet<string>(source.keywords); renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(keywords).ToArray(); } set { keywords = new HashSet<string>(value ?? new string[0]); } }
		public int passCount => 1;
		T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
		public bool HasProperty(string name) => props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
		public bool HasProperty(int nameID) => HasProperty(Shader.IdName(nameID));
		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IdName(nameID), value); }
		public float GetFloat(string name) => Get(name, 0f);
		public float GetFloat(int nameID) => GetFloat(Shader.IdName(nameID));
		public void SetInt(string name, int value) { props[name] = (float)value; }
		public void SetInt(int nameID, int value) { SetInt(Shader.IdName(nameID), value); }
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IdName(nameID), value); }
		public Color GetColor(string name) => Get(name, name == "_Color" ? Color.white : default(Color));
		public Color GetColor(int nameID) => GetColor(Shader.IdName(nameID));
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdName(nameID), value); }
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public Vector4 GetVector(int nameID) => GetVector(Shader.IdName(nameID));
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdName(nameID), value); }
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public Texture GetTexture(int nameID) => GetTexture(Shader.IdName(nameID));
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST_o"] = value; }
		public Vector2 GetTextureOffset(string name) => Get(name + "_ST_o", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) { props[name + "_ST_s"] = value; }
		public Vector2 GetTextureScale(string name) => Get(name + "_ST_s", Vector2.one);
		public void SetFloatArray(string name, float[] values) { props[name] = values; }
		public void SetMatrix(string name, Matrix4x4 value) { props[name] = value; }
		public void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
		public void SetPass(int pass) { }
		public void CopyPropertiesFromMaterial(Material mat) { props = new Dictionary<string, object>(mat.props); }
		public void Lerp(Material start, Material end, float t) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes => data;
		public long dataSize => data.Length;
		public override string ToString() => text;
	}

	public sealed class AudioClip : Object
	{
		[NonSerialized] float[] samples = new float[0];
		public float length => frequency > 0 ? (float)samples.Length / channels / frequency : lengthSeconds;
		internal float lengthSeconds;
		public int samplesCount => samples.Length / Math.Max(1, channels);
		public int samplesValue => samplesCount;
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
		public bool preloadAudioData => true;
		public bool loadInBackground => false;
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
		public bool LoadAudioData() => true;
		public bool UnloadAudioData() => true;
		public bool GetData(float[] data, int offsetSamples) { Array.Copy(samples, offsetSamples, data, 0, Math.Min(data.Length, samples.Length - offsetSamples)); return true; }
		public bool SetData(float[] data, int offsetSamples) { Array.Copy(data, 0, samples, offsetSamples, Math.Min(data.Length, samples.Length - offsetSamples)); return true; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, channels = channels, frequency = frequency, samples = new float[lengthSamples * channels] };
		}
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public string[] fontNames { get; set; } = new string[0];
		public bool dynamic => true;
		public int fontSize => 0;
		public int ascent => 0;
		public int lineHeight => 0;
		public static event Action<Font> textureRebuilt;
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
		public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) => new Font(fontnames.Length > 0 ? fontnames[0] : "");
		public static string[] GetOSInstalledFontNames() => new string[0];
		public bool HasCharacter(char c) => true;
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = new CharacterInfo { index = ch }; return true; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info);
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) => GetCharacterInfo(ch, out info);
	}
	public struct CharacterInfo { public int index; public int size; public FontStyle style; public int advance { get; set; } public int glyphWidth { get; set; } public int glyphHeight { get; set; } }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount => vertices.Length;
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds() { if (vertices.Length == 0) return; var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
		public void SetTriangles(int[] t, int submesh) { triangles = t; }
		public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); }
		public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
		public void SetColors(List<Color32> inColors) { colors32 = inColors.ToArray(); }
	}

	public class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }
	public class PhysicsMaterial2D : Object { public float bounciness { get; set; } public float friction { get; set; } }
}
