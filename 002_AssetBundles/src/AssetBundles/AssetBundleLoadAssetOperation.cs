using System;

namespace AssetBundles
{
	/// <summary>
	/// Reads one asset from a bundle once the bundle and its dependencies are loaded. Done when the
	/// asset is read or the bundle failed (DownloadingError).
	/// </summary>
	public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected Type m_Type;
		protected string m_DownloadingError;
		protected UnityEngine.AssetBundleRequest m_Request;

		public AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			m_AssetBundleName = assetBundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public string DownloadingError
		{
			get { return m_DownloadingError; }
		}

		public override bool Update()
		{
			if (m_Request != null)
			{
				return false;
			}
			AssetBundleRef bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null)
			{
				m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
				return false;
			}
			return string.IsNullOrEmpty(m_DownloadingError);
		}

		public override bool IsDone()
		{
			if (m_Request == null)
			{
				return !string.IsNullOrEmpty(m_DownloadingError);
			}
			return m_Request.isDone;
		}
	}
}
