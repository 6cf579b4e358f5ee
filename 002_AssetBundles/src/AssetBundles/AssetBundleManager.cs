using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Loads asset bundles by name from BaseDownloadingURL (the download server, or a local folder),
	/// with their dependencies from the platform manifest, counts who holds each loaded bundle, picks
	/// the variant of a bundle that suits ActiveVariants, and keeps which bundles are in the cache.
	/// Its Update drives the operations in InProgressOperations.
	/// </summary>
	public class AssetBundleManager : M.BaseISingleton<AssetBundleManager>
	{
		/// <summary>
		/// Where bundles are loaded from, ending in '/'.
		/// </summary>
		public static string BaseDownloadingURL { get; set; }

		/// <summary>
		/// Variant names in order of preference, e.g. the language, then "normal", "client".
		/// </summary>
		public static string[] ActiveVariants { get; set; }

		public static Dictionary<string, AssetBundleRef> LoadedAssetBundles = new Dictionary<string, AssetBundleRef>();
		public static Dictionary<string, string> DownloadingErrors = new Dictionary<string, string>();
		public static List<string> DownloadingBundles = new List<string>();
		public static List<AssetBundleLoadOperation> InProgressOperations = new List<AssetBundleLoadOperation>();

		static AssetBundleManifest m_AssetBundleManifest;
		static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
		static Dictionary<string, string[]> m_LoadedDependencies = new Dictionary<string, string[]>();
		static Dictionary<string, List<string>> m_Variants = new Dictionary<string, List<string>>();
		static Dictionary<string, bool> m_Caching = new Dictionary<string, bool>();

		static AssetBundleManager()
		{
			BaseDownloadingURL = string.Empty;
			ActiveVariants = new string[0];
		}

		/// <summary>
		/// The manifest of the platform bundle, set when Initialize has read it.
		/// </summary>
		public static AssetBundleManifest AssetBundleManifestObject
		{
			get { return m_AssetBundleManifest; }
			set
			{
				m_AssetBundleManifest = value;
				m_Dependencies.Clear();
			}
		}

		public static AssetBundleManager CreateInstance(bool dontDestroyOnLoad = false)
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(AssetBundleManager).Name, typeof(AssetBundleManager));
				instance = go.GetComponent<AssetBundleManager>();
				if (dontDestroyOnLoad)
				{
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}

		public static void SetSourceAssetBundleURL(string url)
		{
			BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
		}

		/// <summary>
		/// Loads from the persistent data folder, where AssetBundleUpdate writes the platform manifest.
		/// </summary>
		public static void SetPersistentDataDirectory()
		{
			SetSourceAssetBundleURL(Application.persistentDataPath);
		}

		public static string GetStreamingAssetsPath()
		{
			return Application.streamingAssetsPath;
		}

		/// <summary>
		/// Forgets everything loaded, fetched and read, to start again with a new manifest.
		/// </summary>
		public static void ResetAssetBundleManagerInfo()
		{
			foreach (AssetBundleRef bundle in LoadedAssetBundles.Values)
			{
				bundle.m_AssetBundle.Unload(false);
			}
			LoadedAssetBundles.Clear();
			DownloadingErrors.Clear();
			DownloadingBundles.Clear();
			InProgressOperations.Clear();
			m_LoadedDependencies.Clear();
			m_Variants.Clear();
			m_Caching.Clear();
			AssetBundleManifestObject = null;
			BaseDownloadingURL = string.Empty;
		}

		/// <summary>
		/// Starts reading the manifest from the bundle named after the platform.
		/// </summary>
		public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
		{
			LoadAssetBundleInternal(manifestAssetBundleName);
			AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
			InProgressOperations.Add(operation);
			return operation;
		}

		#region 变体

		/// <summary>
		/// Records one "name.variant" bundle of the manifest.
		/// </summary>
		public static void SetAssetVariants(string assetBundleWithVariant)
		{
			string baseName = assetBundleWithVariant.Split('.')[0];
			List<string> variants;
			if (!m_Variants.TryGetValue(baseName, out variants))
			{
				variants = new List<string>();
				m_Variants.Add(baseName, variants);
			}
			if (!variants.Contains(assetBundleWithVariant))
			{
				variants.Add(assetBundleWithVariant);
			}
		}

		/// <summary>
		/// The bundle to load for a name: a name with no variants stays as it is; otherwise the variant
		/// that comes first in ActiveVariants, else the name if it is one of them, else the first variant.
		/// </summary>
		public static string RemapVariantName(string assetBundleName)
		{
			string baseName = assetBundleName.Split('.')[0];
			List<string> variants;
			if (!m_Variants.TryGetValue(baseName, out variants))
			{
				return assetBundleName;
			}
			for (int i = 0; i < ActiveVariants.Length; i++)
			{
				string name = baseName + "." + ActiveVariants[i];
				if (variants.Contains(name))
				{
					return name;
				}
			}
			return variants.Contains(assetBundleName) ? assetBundleName : variants[0];
		}

		#endregion

		#region 信息

		public static void GetAssetHash128(string assetBundleName, out Hash128 hash128)
		{
			hash128 = m_AssetBundleManifest == null ? default(Hash128) : m_AssetBundleManifest.GetAssetBundleHash(assetBundleName);
		}

		/// <summary>
		/// All the bundles assetBundleName needs, each mapped to its variant; none before the
		/// manifest is read.
		/// </summary>
		public static void GetAssetDependencies(string assetBundleName, out string[] dependencies)
		{
			if (m_AssetBundleManifest == null)
			{
				dependencies = new string[0];
				return;
			}
			if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
			{
				dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
				for (int i = 0; i < dependencies.Length; i++)
				{
					dependencies[i] = RemapVariantName(dependencies[i]);
				}
				m_Dependencies[assetBundleName] = dependencies;
			}
		}

		public static void GetAssetDownloadURL(string assetBundleName, out string url)
		{
			url = BaseDownloadingURL + assetBundleName;
		}

		/// <summary>
		/// Whether the bundle is known to be in the cache already.
		/// </summary>
		public static void GetAssetCaching(string assetBundleName, out bool caching)
		{
			m_Caching.TryGetValue(assetBundleName, out caching);
		}

		/// <summary>
		/// Looks up whether this version of the bundle is in the cache and keeps the answer.
		/// </summary>
		public static void SetAssetCaching(string assetBundleName, string url, Hash128 hash128, out bool caching)
		{
			caching = hash128.isValid && Caching.IsVersionCached(url, hash128);
			m_Caching[assetBundleName] = caching;
		}

		/// <summary>
		/// Marks a bundle as cached once its download has finished.
		/// </summary>
		public void SetAssetCaching(string assetBundleName)
		{
			m_Caching[assetBundleName] = true;
		}

		#endregion

		#region 加载

		/// <summary>
		/// The loaded bundle, when it and all its dependencies are loaded; null while any is still
		/// loading, or with error set when one of them failed.
		/// </summary>
		public static AssetBundleRef GetLoadedAssetBundle(string assetBundleName, out string error)
		{
			if (DownloadingErrors.TryGetValue(assetBundleName, out error))
			{
				return null;
			}
			AssetBundleRef bundle;
			if (!LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
			{
				return null;
			}
			string[] dependencies;
			if (!m_LoadedDependencies.TryGetValue(assetBundleName, out dependencies))
			{
				return bundle;
			}
			for (int i = 0; i < dependencies.Length; i++)
			{
				if (DownloadingErrors.TryGetValue(dependencies[i], out error))
				{
					return null;
				}
				if (!LoadedAssetBundles.ContainsKey(dependencies[i]))
				{
					return null;
				}
			}
			return bundle;
		}

		/// <summary>
		/// Loads a bundle and its dependencies, or adds a holder to those already loaded.
		/// </summary>
		public static void LoadAssetBundle(string assetBundleName)
		{
			bool loaded = LoadAssetBundleInternal(assetBundleName);
			if (loaded && m_LoadedDependencies.ContainsKey(assetBundleName))
			{
				string[] held = m_LoadedDependencies[assetBundleName];
				for (int i = 0; i < held.Length; i++)
				{
					LoadAssetBundleInternal(held[i]);
				}
				return;
			}
			string[] dependencies;
			GetAssetDependencies(assetBundleName, out dependencies);
			if (dependencies.Length == 0)
			{
				return;
			}
			m_LoadedDependencies[assetBundleName] = dependencies;
			for (int i = 0; i < dependencies.Length; i++)
			{
				LoadAssetBundleInternal(dependencies[i]);
			}
		}

		/// <summary>
		/// True when the bundle was loaded or on its way already. A local folder is read at once; a
		/// web address is fetched with WWW through the cache.
		/// </summary>
		static bool LoadAssetBundleInternal(string assetBundleName)
		{
			AssetBundleRef bundle;
			if (LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
			{
				bundle.m_ReferencedCount++;
				return true;
			}
			if (DownloadingBundles.Contains(assetBundleName))
			{
				return true;
			}
			string url;
			GetAssetDownloadURL(assetBundleName, out url);
			if (url.Contains("://") && !url.StartsWith("file://"))
			{
				Hash128 hash128;
				GetAssetHash128(assetBundleName, out hash128);
				WWW www = hash128.isValid ? WWW.LoadFromCacheOrDownload(url, hash128) : new WWW(url);
				InProgressOperations.Add(new AssetBundleDownloadFromWebOperation(assetBundleName, www));
				DownloadingBundles.Add(assetBundleName);
				return false;
			}
			AssetBundle assetBundle = AssetBundle.LoadFromFile(url.StartsWith("file://") ? url.Substring(7) : url);
			if (assetBundle == null)
			{
				DownloadingErrors[assetBundleName] = string.Format("Failed loading bundle {0} from {1}", assetBundleName, url);
			}
			else
			{
				LoadedAssetBundles[assetBundleName] = new AssetBundleRef(assetBundle);
			}
			return false;
		}

		/// <summary>
		/// Starts reading one asset of a bundle, loading the bundle first.
		/// </summary>
		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			LoadAssetBundle(assetBundleName);
			AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
			InProgressOperations.Add(operation);
			return operation;
		}

		/// <summary>
		/// Drops one holder of the bundle and of the dependencies loaded with it; a bundle nobody holds
		/// is unloaded.
		/// </summary>
		public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
		{
			UnloadAssetBundleInternal(assetBundleName, unloadAllLoadedObjects);
			string[] dependencies;
			if (!m_LoadedDependencies.TryGetValue(assetBundleName, out dependencies))
			{
				return;
			}
			for (int i = 0; i < dependencies.Length; i++)
			{
				UnloadAssetBundleInternal(dependencies[i], unloadAllLoadedObjects);
			}
			if (!LoadedAssetBundles.ContainsKey(assetBundleName))
			{
				m_LoadedDependencies.Remove(assetBundleName);
			}
		}

		static void UnloadAssetBundleInternal(string assetBundleName, bool unloadAllLoadedObjects)
		{
			AssetBundleRef bundle;
			if (!LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
			{
				return;
			}
			if (--bundle.m_ReferencedCount <= 0)
			{
				bundle.m_AssetBundle.Unload(unloadAllLoadedObjects);
				LoadedAssetBundles.Remove(assetBundleName);
			}
		}

		#endregion

		/// <summary>
		/// Moves every operation on; finished ones leave the list, and a failed fetch is kept in
		/// DownloadingErrors.
		/// </summary>
		void Update()
		{
			for (int i = 0; i < InProgressOperations.Count;)
			{
				AssetBundleLoadOperation operation = InProgressOperations[i];
				if (operation.Update())
				{
					i++;
					continue;
				}
				InProgressOperations.RemoveAt(i);
				AssetBundleDownloadOperation download = operation as AssetBundleDownloadOperation;
				if (download != null)
				{
					DownloadingBundles.Remove(download.assetBundleName);
					if (!string.IsNullOrEmpty(download.error))
					{
						DownloadingErrors[download.assetBundleName] = download.error;
					}
				}
			}
		}
	}
}
