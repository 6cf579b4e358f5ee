// Stand-in for the Unity engine: Mathf, Random, Color/Color32, Rect, Bounds, LayerMask, Ray, with real math.
using System;

namespace UnityEngine
{
	public class UnityException : Exception { public UnityException() { } public UnityException(string m) : base(m) { } public UnityException(string m, Exception e) : base(m, e) { } }

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Asin(float f) => (float)Math.Asin(f);
		public static float Acos(float f) => (float)Math.Acos(f);
		public static float Atan(float f) => (float)Math.Atan(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int f) => Math.Abs(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static float Min(params float[] v) { float m = v.Length > 0 ? v[0] : 0f; foreach (var x in v) if (x < m) m = x; return m; }
		public static int Min(int a, int b) => a < b ? a : b;
		public static int Min(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (var x in v) if (x < m) m = x; return m; }
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Max(params float[] v) { float m = v.Length > 0 ? v[0] : 0f; foreach (var x in v) if (x > m) m = x; return m; }
		public static int Max(int a, int b) => a > b ? a : b;
		public static int Max(params int[] v) { int m = v.Length > 0 ? v[0] : 0; foreach (var x in v) if (x > m) m = x; return m; }
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Exp(float p) => (float)Math.Exp(p);
		public static float Log(float f, float p) => (float)Math.Log(f, p);
		public static float Log(float f) => (float)Math.Log(f);
		public static float Log10(float f) => (float)Math.Log10(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
		public static float MoveTowards(float c, float target, float maxDelta) => Math.Abs(target - c) <= maxDelta ? target : c + Sign(target - c) * maxDelta;
		public static float SmoothDamp(float current, float target, ref float vel, float smoothTime) => SmoothDamp(current, target, ref vel, smoothTime, Infinity, Time.deltaTime);
		public static float SmoothDamp(float current, float target, ref float vel, float smoothTime, float maxSpeed) => SmoothDamp(current, target, ref vel, smoothTime, maxSpeed, Time.deltaTime);
		public static float SmoothDamp(float current, float target, ref float vel, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * deltaTime, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, orig = target, maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange); target = current - change;
			float temp = (vel + omega * change) * deltaTime;
			vel = (vel - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (orig - current > 0f == output > orig) { output = orig; vel = (output - orig) / deltaTime; }
			return output;
		}
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public struct State { internal int seed; }
		/// <summary>
		/// The getter returns an empty State and the setter discards its value, so saving and
		/// restoring the state does not replay a sequence as it does in Unity. Only InitState or
		/// seed reseeds the generator.
		/// </summary>
		public static State state { get { return new State(); } set { } }
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int seed { set { InitState(value); } }
		/// <summary>
		/// NextDouble stays below 1, so value never returns 1.0, which Unity's value can return.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		/// <summary>
		/// For the same reason, this float Range never returns max, which Unity's float Range
		/// includes.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static Vector2 insideUnitCircle { get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
		public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		/// <summary>
		/// Any index other than 0, 1 or 2 reads and writes a, where Unity throws an
		/// IndexOutOfRangeException for indices outside 0 to 3.
		/// </summary>
		public float this[int i] { get { return i == 0 ? r : i == 1 ? g : i == 2 ? b : a; } set { if (i == 0) r = value; else if (i == 1) g = value; else if (i == 2) b = value; else a = value; } }
		public static Color red => new Color(1, 0, 0, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color yellow => new Color(1, 0.921568632f, 0.0156862754f, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
		public static Color grey => gray;
		public static Color clear => new Color(0, 0, 0, 0);
		/// <summary>
		/// The color is returned unchanged, where Unity converts it from gamma to linear space.
		/// </summary>
		public Color linear => this;
		public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return LerpUnclamped(x, y, t); }
		public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
		public static Color operator *(float d, Color x) => x * d;
		public static Color operator /(Color x, float d) => new Color(x.r / d, x.g / d, x.b / d, x.a / d);
		public static bool operator ==(Color x, Color y) => (Vector4)x == (Vector4)y;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
		public static Color HSVToRGB(float H, float S, float V) => HSVToRGB(H, S, V, true);
		/// <summary>
		/// The hdr argument is ignored, so a V above 1 yields components above 1 even when hdr is
		/// false. Unity clamps that result to the range 0 to 1.
		/// </summary>
		public static Color HSVToRGB(float H, float S, float V, bool hdr)
		{
			if (S <= 0f) return new Color(V, V, V);
			float h = (H - Mathf.Floor(H)) * 6f; int i = (int)h; float f = h - i;
			float p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
			switch (i) { case 0: return new Color(V, t, p); case 1: return new Color(q, V, p); case 2: return new Color(p, V, t); case 3: return new Color(p, q, V); case 4: return new Color(t, p, V); default: return new Color(V, p, q); }
		}
		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => ((Vector4)this).GetHashCode();
		public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	[Serializable]
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static Color32 Lerp(Color32 x, Color32 y, float t) => Color.Lerp(x, y, t);
		public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
	}

	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
		}
	}

	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		float mx, my, mw, mh;
		public Rect(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
		public static Rect zero => new Rect(0, 0, 0, 0);
		public float x { get { return mx; } set { mx = value; } }
		public float y { get { return my; } set { my = value; } }
		public float width { get { return mw; } set { mw = value; } }
		public float height { get { return mh; } set { mh = value; } }
		public Vector2 position { get { return new Vector2(mx, my); } set { mx = value.x; my = value.y; } }
		public Vector2 size { get { return new Vector2(mw, mh); } set { mw = value.x; mh = value.y; } }
		public Vector2 center { get { return new Vector2(mx + mw / 2f, my + mh / 2f); } set { mx = value.x - mw / 2f; my = value.y - mh / 2f; } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }
		public float xMin { get { return Math.Min(mx, mx + mw); } set { float o = xMax; mx = value; mw = o - mx; } }
		public float yMin { get { return Math.Min(my, my + mh); } set { float o = yMax; my = value; mh = o - my; } }
		public float xMax { get { return Math.Max(mx, mx + mw); } set { mw = value - mx; } }
		public float yMax { get { return Math.Max(my, my + mh); } set { mh = value - my; } }
		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		public bool Contains(Vector3 p) => Contains((Vector2)p);
		public void Set(float x, float y, float w, float h) { mx = x; my = y; mw = w; mh = h; }
		public static bool operator ==(Rect a, Rect b) => a.mx == b.mx && a.my == b.my && a.mw == b.mw && a.mh == b.mh;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public bool Equals(Rect o) => this == o;
		public override bool Equals(object o) => o is Rect r && r == this;
		public override int GetHashCode() => mx.GetHashCode() ^ (mw.GetHashCode() << 2) ^ (my.GetHashCode() >> 2) ^ (mh.GetHashCode() >> 1);
		public override string ToString() => string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mx, my, mw, mh);
	}

	[Serializable]
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }
		public void SetMinMax(Vector3 mn, Vector3 mx) { extents = (mx - mn) * 0.5f; center = mn + extents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z; }
		public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
		public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
		/// <summary>Whether the ray meets the box; distance is to where it enters (negative when the ray starts inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], a = min[i], b = max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < a || o > b) { distance = 0f; return false; } continue; }
				float t1 = (a - o) / d, t2 = (b - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && far >= 0f;
		}
	}

	[Serializable]
	public struct LayerMask
	{
		int m;
		public int value { get { return m; } set { m = value; } }
		public static implicit operator int(LayerMask mask) => mask.m;
		public static implicit operator LayerMask(int i) => new LayerMask { m = i };
		// Unity's built-in layers; a name the project asks for gets the next user layer (8..31), as its tag manager would define it
		static readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			lock (names) { int i = names.IndexOf(name); if (i < 0 && names.Count < 32) { names.Add(name); i = names.Count - 1; } return i; }
		}
	}

	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
	}

	public struct Ray2D
	{
		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector2 origin { get; set; }
		public Vector2 direction { get; set; }
	}
}

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
		public Rect Add(Rect rect) => new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical);
		public Rect Remove(Rect rect) => new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical);
		public override string ToString() => string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
	}
}
