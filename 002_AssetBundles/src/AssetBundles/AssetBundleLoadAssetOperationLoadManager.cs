/*
 * A load handle for a whole bundle. Update asks AssetBundleManager for the bundle until it is
 * loaded or an error is reported, then marks itself done and runs each queued onCompleted action
 * once, passing itself. After that the Get methods read assets from the stored bundle, and each
 * copes with a failed load by giving null, an empty array or a request built over null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
	/// <summary>
	/// LoadManager's handle on one whole bundle: done once the bundle and its dependencies are loaded
	/// (or failed), then the onCompleted actions run once and assets can be read from it.
	/// </summary>
	public class AssetBundleLoadAssetOperationLoadManager : AssetBundleLoadAssetOperation
	{
		public List<Action<AssetBundleLoadAssetOperationLoadManager>> onCompleted = new List<Action<AssetBundleLoadAssetOperationLoadManager>>();

		private bool done;
		private AssetBundleRef m_Bundle;

		/// <summary>
		/// The asset name is empty and the type is Object because this handle stands for the whole
		/// bundle, not one asset.
		/// </summary>
		public AssetBundleLoadAssetOperationLoadManager(string assetBundleName)
			: base(assetBundleName, string.Empty, typeof(Object))
		{
		}

		public string assetBundleName
		{
			get { return m_AssetBundleName; }
		}

		public override bool Update()
		{
			// Once done, Update returns false at once, so the completion actions are never run a
			// second time.
			if (done)
			{
				return false;
			}
			m_Bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			// No bundle and no error means the bundle is still loading, so true is returned to
			// report that the operation is not finished.
			if (m_Bundle == null && string.IsNullOrEmpty(m_DownloadingError))
			{
				return true;
			}
			done = true;
			// The actions are copied and the list cleared before any of them runs, so an action
			// that adds to onCompleted does not run in this pass, and Update will not run it later
			// either, because done is already set.
			Action<AssetBundleLoadAssetOperationLoadManager>[] actions = onCompleted.ToArray();
			onCompleted.Clear();
			for (int i = 0; i < actions.Length; i++)
			{
				actions[i](this);
			}
			return false;
		}

		public override bool IsDone()
		{
			return done;
		}

		/// <summary>
		/// Null when the bundle failed or holds no such asset.
		/// </summary>
		public Object GetAsset(string asset)
		{
			return m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAsset(asset);
		}

		public T GetAsset<T>(string asset) where T : Object
		{
			return m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAsset<T>(asset);
		}

		public Object[] GetAllAssets()
		{
			return m_Bundle == null ? new Object[0] : m_Bundle.m_AssetBundle.LoadAllAssets();
		}

		public T[] GetAllAssets<T>() where T : Object
		{
			return m_Bundle == null ? new T[0] : m_Bundle.m_AssetBundle.LoadAllAssets<T>();
		}

		public AssetBundleRequest GetAssetAsync(string asset)
		{
			return new AssetBundleRequest(m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAssetAsync(asset));
		}

		public AssetBundleRequest GetAssetAsync<T>(string asset) where T : Object
		{
			return new AssetBundleRequest(m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAssetAsync<T>(asset));
		}

		public AssetBundleRequest GetAllAssetsAsync()
		{
			return new AssetBundleRequest(m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAllAssetsAsync());
		}

		public AssetBundleRequest GetAllAssetsAsync<T>() where T : Object
		{
			return new AssetBundleRequest(m_Bundle == null ? null : m_Bundle.m_AssetBundle.LoadAllAssetsAsync<T>());
		}
	}
}
