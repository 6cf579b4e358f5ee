using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// The download screens AssetBundleUpdate drives (UpdateTestingUI): asking the player, and
	/// showing the copy from StreamingAssets and the download from the network.
	/// </summary>
	public interface ITestingUI
	{
		/// <summary>
		/// True once the screen object is gone.
		/// </summary>
		bool isDestroy { get; }
		GameObject gameObject { get; }
		IEnumerator WaitClick(AssetBundleUpdate owner);
		IEnumerator DownloadStreamingAsset(AssetBundleUpdate owner);
		IEnumerator DownloadNetAsset(AssetBundleUpdate owner);
	}
}
