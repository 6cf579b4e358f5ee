namespace AssetBundles
{
	/// <summary>
	/// Steps of AssetBundleUpdate, in the order it goes through them; the number is shown in its
	/// error texts. Anything is the state before the first start.
	/// </summary>
	public enum AssetBundleUpdateState
	{
		Anything,
		RequestDownloadURL,
		RequestBundleVersion,
		RequestDownloadBundleManifest,
		RequestAssetBundleManagerInitialize,
		LoadBundleList,
		LoadAssetBundleInfo,
		LoadVersionInfoList,
		InitAssetCaching,
		LoadStreamingAssetInfo,
		InitAsset,
		StartLoad,
		DownloadingPre,
		StreamingDownload,
		NetWorkDownload,
		DownloadCaching,
		Finsh,
		// The download has ended: SceneOpenController names this state Complete.
		Complete = Finsh,
	}
}
