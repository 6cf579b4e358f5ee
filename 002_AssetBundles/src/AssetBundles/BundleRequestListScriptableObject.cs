using System;
using UnityEngine;

namespace AssetBundles
{
	public class BundleRequestListScriptableObject : ScriptableObject
	{
		/// <summary>
		/// 対象のアセットバンドル
		/// </summary>
		public BundleListInfo BundleListInfos = new BundleListInfo();

		public BundleRequestListScriptableObject()
		{
		}

		public string[] GetBundleList(string key)
		{
			// The key is never used; every key yields an empty array, never null.
			return new string[0];
		}



		/// <summary>
		/// idに対応したバンドルの情報
		/// </summary>
		[Serializable]
		public class BundleListInfo
		{
			/// <summary>
			/// 名前
			/// </summary>
			public string key;
			/// <summary>
			/// アセットバンドルのパス一覧
			/// </summary>
			public string[] bundles = new string[0];
		}
	}
}
