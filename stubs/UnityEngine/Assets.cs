// Stand-in for the Unity engine: asset types (textures, sprites, materials, shaders, text, audio clips, fonts, meshes). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D keeps any loaded bytes and hands them back as its encoded form. Material keeps its
	/// properties in one dictionary keyed by name, and integer ids are turned back into names
	/// through Shader.IdName. AudioClip works out its length from its sample buffer.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, Default = 7, R8 = 16 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		[NonSerialized] Color32[] pixels;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		static Color32[] Fill(int n, Color32 c) { var a = new Color32[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { this.format = format; }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[Math.Max(0, w * h)]; return true; }
		public bool Resize(int w, int h, TextureFormat f, bool hasMipMap) { format = f; return Resize(w, h); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// <summary>
		/// Copies nothing; in Unity this reads pixels from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		[NonSerialized] byte[] raw;
		/// <summary>
		/// Only keeps the bytes: nothing is decoded and width and height stay as they were, whereas
		/// Unity decodes PNG or JPG data and resizes the texture to the image.
		/// </summary>
		public bool LoadImage(byte[] data) { raw = data; return data != null && data.Length > 0; }
		public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
		/// <summary>
		/// Hands back the bytes last given to LoadImage, or an empty array, instead of encoding the
		/// pixels as Unity does.
		/// </summary>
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
		public static RenderTexture active { get; set; }
		public bool Create() => true;
		public void Release() { }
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
		public Rect rect => r;
		public Vector2 pivot => piv;
		public float pixelsPerUnit => ppu;
		public Vector4 border => bord;
		public Bounds bounds => new Bounds(new Vector3((r.width / 2f - piv.x) / ppu, (r.height / 2f - piv.y) / ppu, 0f), new Vector3(r.width / ppu, r.height / ppu, 0f));
		/// <summary>
		/// These are empty arrays here, while Unity gives the sprite's mesh data.
		/// </summary>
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
		internal static string IdName(int id) { lock (ids) foreach (var kv in ids) if (kv.Value == id) return kv.Key; return "#" + id; }
		/// <summary>
		/// This is a fixed 2000, whereas Unity gives the queue the shader declares.
		/// </summary>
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
		T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
		/// <summary>
		/// True only for properties already set or for _Color and _MainTex; Unity answers from the
		/// shader's declared properties.
		/// </summary>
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
		public void CopyPropertiesFromMaterial(Material mat) { props = new Dictionary<string, object>(mat.props); }
		/// <summary>
		/// Does nothing here, while Unity interpolates the colors and floats of the two materials
		/// by t.
		/// </summary>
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
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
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
		public bool dynamic => true;
		public int fontSize => 0;
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		/// <summary>
		/// Always succeeds with zero advance and size, where Unity returns false for a character
		/// not yet in the font texture.
		/// </summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = new CharacterInfo { index = ch }; return true; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info);
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) => GetCharacterInfo(ch, out info);
	}
	public struct CharacterInfo { public int index; public int size; public FontStyle style; public int advance { get; set; } }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class PhysicMaterial : Object { }
}
