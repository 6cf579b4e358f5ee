/*
 * Serializable records pairing a bundle name with a hash string, and a wrapper that collects them
 * in one list.
 */
using System;
using System.Collections.Generic;

//本地资源信息描述
namespace AssetBundles
{
	[Serializable]
	public class StreamingAssetBundle
	{
		public string name;
		public string hash128;
	}

	/// <summary>
	/// StreamingAsset内にあるサーバーにアップロードされるアセットバンドルの情報
	/// </summary>
	[Serializable]
	public class StreamingAssetBundleInfo
	{
		/// <summary>
		/// Starts as an empty list rather than null, so callers can add to it directly.
		/// </summary>
		public List<StreamingAssetBundle> bundles = new List<StreamingAssetBundle>();
	}
}
