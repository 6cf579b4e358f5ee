using UnityEngine;

namespace AssetBundles
{
	/// <summary>
	/// A bundle fetched with WWW (from the download server, through the cache).
	/// </summary>
	public class AssetBundleDownloadFromWebOperation : AssetBundleDownloadOperation
	{
		public WWW www;

		public AssetBundleDownloadFromWebOperation(string assetBundleName, WWW www) : base(assetBundleName)
		{
			this.www = www;
		}

		protected override bool downloadIsDone
		{
			get { return www.isDone; }
		}

		protected override void FinishDownload()
		{
			error = www.error;
			if (string.IsNullOrEmpty(error))
			{
				AssetBundle bundle = www.assetBundle;
				if (bundle == null)
				{
					// A fetch with no error can still yield no bundle; AssetBundleManager.Update
					// then copies this error into DownloadingErrors.
					error = string.Format("{0} is not a valid asset bundle.", assetBundleName);
				}
				else
				{
					AssetBundleManager.LoadedAssetBundles[assetBundleName] = new AssetBundleRef(bundle);
				}
			}
			www.Dispose();
		}
	}
}
