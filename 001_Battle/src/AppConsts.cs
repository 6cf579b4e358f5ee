using AssetBundles;

/// <summary>
/// Settings of the running app.
/// </summary>
public static class AppConsts
{
	/// <summary>
	/// True when the asset bundles come from a download server (a web address) rather than from a
	/// local folder; only then is the download progress shown.
	/// </summary>
	public static bool IsOnlineMode
	{
		get
		{
			string url = AssetBundleManager.BaseDownloadingURL;
			return !string.IsNullOrEmpty(url) && (url.StartsWith("http://") || url.StartsWith("https://"));
		}
	}
}
