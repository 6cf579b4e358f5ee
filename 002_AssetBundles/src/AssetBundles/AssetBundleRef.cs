using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// A loaded bundle and the number of loads that still hold it.
	/// </summary>
	public class AssetBundleRef
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public AssetBundleRef(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}
}
