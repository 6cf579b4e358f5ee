namespace AssetBundles
{
	/// <summary>
	/// Fetching one bundle. When the fetch ends, FinishDownload puts the bundle among the loaded ones
	/// or sets error.
	/// </summary>
	public abstract class AssetBundleDownloadOperation : AssetBundleLoadOperation
	{
		private bool done;

		public string assetBundleName { get; private set; }
		public string error { get; protected set; }

		protected abstract bool downloadIsDone { get; }
		protected abstract void FinishDownload();

		protected AssetBundleDownloadOperation(string assetBundleName)
		{
			this.assetBundleName = assetBundleName;
		}

		public override bool Update()
		{
			if (!done && downloadIsDone)
			{
				FinishDownload();
				done = true;
			}
			return !done;
		}

		public override bool IsDone()
		{
			return done;
		}
	}
}
