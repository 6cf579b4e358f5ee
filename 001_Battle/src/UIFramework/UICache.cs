using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel prefabs by view name, from the UI asset bundle (UIViewName.BUNDLE_DIR) when it is
/// loaded, else from Resources under the same folder; and the hidden views kept for next time.
/// </summary>
public static class UICache
{
	private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	private static readonly List<UIView> views = new List<UIView>();

	public static GameObject GetPrefab(string viewName)
	{
		GameObject prefab;
		if (prefabs.TryGetValue(viewName, out prefab) && prefab != null)
		{
			return prefab;
		}
		prefab = LoadManager.GetBundleAsset<GameObject>(UIViewName.BUNDLE_DIR, viewName);
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>(UIViewName.BUNDLE_DIR + "/" + viewName);
		}
		if (prefab != null)
		{
			prefabs[viewName] = prefab;
		}
		return prefab;
	}

	internal static void Add(UIView view)
	{
		if (!views.Contains(view))
		{
			views.Add(view);
		}
	}

	/// <summary>
	/// Destroys the kept hidden views (but those cached Always) and forgets the prefabs.
	/// </summary>
	public static void ClearCache()
	{
		for (int i = views.Count - 1; i >= 0; i--)
		{
			UIView view = views[i];
			if (view == null)
			{
				views.RemoveAt(i);
			}
			else if (!view.IsShow && view.CacheVo.cacheType != CacheType.Always)
			{
				views.RemoveAt(i);
				UIViewLoader.Unload(view.viewName);
			}
		}
		prefabs.Clear();
	}

	/// <summary>
	/// Logs the cached prefabs and kept views.
	/// </summary>
	public static void ShowPrefab()
	{
		foreach (string viewName in prefabs.Keys)
		{
			Debug.Log("UICache prefab: " + viewName);
		}
		for (int i = 0; i < views.Count; i++)
		{
			if (views[i] != null)
			{
				Debug.Log("UICache view: " + views[i].viewName);
			}
		}
	}
}
