/*
 * Thin wrappers over LoadManager.LoadAssetBundle. A single key is wrapped in a one-element array,
 * and each completion callback is invoked from the loader's callback. The third overload also
 * passes through the update object and the string array.
 */
using System;

public class AppLoad
{
	public static void LoadAsset(string assetKey, string cacheKey, Action onComplete)
	{
		LoadAsset(new string[1] { assetKey }, cacheKey, delegate ()
		{
			onComplete();
		});
	}

	public static void LoadAsset(string[] assetKey, string cacheKey, Action onComplete)
	{
		LoadManager.LoadAssetBundle(assetKey, cacheKey, delegate
		{
			onComplete();
		});
	}

	public static void LoadAsset(string[] assetKey, string cacheKey, Action<AssetBundles.AssetBundleUpdate, string[]> onComplete)
	{
		LoadManager.LoadAssetBundle(assetKey, cacheKey, delegate(AssetBundles.AssetBundleUpdate arg1, string[] arg2)
		{
			onComplete(arg1, arg2);
		});
	}
}
