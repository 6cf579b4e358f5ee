using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// An asset (or all assets) being read from a loaded bundle. A bundle that failed to load gives
	/// a request that is done at once with no asset.
	/// </summary>
	public class AssetBundleRequest
	{
		private UnityEngine.AssetBundleRequest m_Request;

		public AssetBundleRequest(UnityEngine.AssetBundleRequest request)
		{
			m_Request = request;
		}

		public bool isDone
		{
			get { return m_Request == null || m_Request.isDone; }
		}

		public Object asset
		{
			get { return m_Request == null ? null : m_Request.asset; }
		}
	}
}
