/*
 * Reads the AssetBundleManifest from the platform bundle and, once the read is done, hands it to
 * AssetBundleManager a single time.
 */
using System;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// Reads the AssetBundleManifest of the platform bundle and hands it to AssetBundleManager.
	/// </summary>
	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
	{
		private bool assigned;

		public AssetBundleLoadManifestOperation(string assetBundleName, string assetName, Type type)
			: base(assetBundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();
			return !IsDone();
		}

		public override bool IsDone()
		{
			if (!base.IsDone())
			{
				return false;
			}
			// A failed bundle ends the operation with m_Request null, so nothing is assigned.
			if (!assigned && m_Request != null)
			{
				assigned = true;
				AssetBundleManager.AssetBundleManifestObject = m_Request.asset as AssetBundleManifest;
			}
			return true;
		}
	}
}
