// Stand-in for the Unity engine: WWW (real HTTP GET through HttpClient, file:// and local paths read from disk) and the bundle Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly string requestUrl;
		volatile bool done;
		byte[] data;
		string err;
		AssetBundle bundle;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		WWW(string url, string cacheName, string cacheHash)
		{
			requestUrl = url;
			Task.Run(async () =>
			{
				byte[] d = null; string e = null; var h = new Dictionary<string, string>();
				try
				{
					string cached = cacheName == null ? null : Caching.FileFor(cacheName, cacheHash);
					if (cached != null && File.Exists(cached)) d = File.ReadAllBytes(cached);
					else if (IsFile(url)) d = File.ReadAllBytes(LocalPath(url));
					else
					{
						using (var resp = await http.GetAsync(url))
						{
							foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
							foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
							h["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
							d = await resp.Content.ReadAsByteArrayAsync();
							if (!resp.IsSuccessStatusCode) e = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						}
						if (e == null && cached != null) { Directory.CreateDirectory(Path.GetDirectoryName(cached)); File.WriteAllBytes(cached, d); }
					}
				}
				catch (Exception ex) { e = ex is FileNotFoundException || ex is DirectoryNotFoundException ? "Couldn't open file " + url : ex.Message; }
				EngineHost.Post(() => { data = d ?? new byte[0]; err = e; headers = h; done = true; });
			});
		}
		static bool IsFile(string url) => url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase) || !url.Contains("://");
		static string LocalPath(string url)
		{
			if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) url = url.Substring(4);
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) { url = url.Substring(5); while (url.StartsWith("//")) url = url.Substring(1); if (url.Length > 2 && url[2] == ':') url = url.Substring(1); }
			return Uri.UnescapeDataString(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => LoadFromCacheOrDownload(url, version, 0u);
		/// <summary>
		/// The crc argument is ignored here, whereas Unity compares a non-zero crc with the
		/// downloaded content and reports an error on a mismatch.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url, Caching.NameOf(url), "v" + version);
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => LoadFromCacheOrDownload(url, hash, 0u);
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => new WWW(url, Caching.NameOf(url), hash.ToString());
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		/// <summary>
		/// The Encoding argument is ignored in this stub, whereas Unity's EscapeURL and UnEscapeURL
		/// use it.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
		public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);

		public override bool keepWaiting => !done;
		public string url => requestUrl;
		public bool isDone => done;
		public string error => done ? err : null;
		/// <summary>
		/// Progress only ever reads 0 or 1 in this stub, while Unity's WWW reports values in
		/// between during a download.
		/// </summary>
		public float progress => done ? 1f : 0f;
		public byte[] bytes => done ? data : new byte[0];
		public int size => bytes.Length;
		public string text
		{
			get
			{
				if (!done) return "";
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || err != null) return null;
				if (bundle == null) { var path = requestUrl; int q = path.IndexOf('?'); if (q >= 0) path = path.Substring(0, q); bundle = AssetBundle.LoadFromFile(path); }
				return bundle;
			}
		}
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}

	public struct Cache
	{
		public string path => Caching.Root;
		public bool valid => true;
		public bool ready => true;
		public long spaceOccupied { get { long n = 0; if (Directory.Exists(Caching.Root)) foreach (var f in Directory.GetFiles(Caching.Root, "*", SearchOption.AllDirectories)) n += new FileInfo(f).Length; return n; } }
		public long spaceFree => maximumAvailableStorageSpace - spaceOccupied;
		public long maximumAvailableStorageSpace { get; set; }
		public bool ClearCache() => Caching.ClearCache();
	}

	public static class Caching
	{
		internal static string Root => Path.Combine(Application.temporaryCachePath, "UnityCache");
		internal static string NameOf(string url)
		{
			int q = url.IndexOf('?'); if (q >= 0) url = url.Substring(0, q);
			return url.Replace('\\', '/').Substring(url.LastIndexOf('/') + 1);
		}
		internal static string FileFor(string name, string hash) => Path.Combine(Root, name, hash, "__data");
		public static bool ready => true;
		public static Cache currentCacheForWriting { get; set; } = new Cache { maximumAvailableStorageSpace = long.MaxValue / 2 };
		public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(FileFor(NameOf(url), hash.ToString()));
		public static bool IsVersionCached(string url, int version) => File.Exists(FileFor(NameOf(url), "v" + version));
		public static bool MarkAsUsed(string url, Hash128 hash) { var f = FileFor(NameOf(url), hash.ToString()); if (!File.Exists(f)) return false; File.SetLastWriteTimeUtc(f, DateTime.UtcNow); return true; }
		public static bool ClearCache() { if (Directory.Exists(Root)) Directory.Delete(Root, true); return true; }
	}
}
