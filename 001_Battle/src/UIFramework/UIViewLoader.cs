using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates views from their panel prefabs (UICache) and destroys them again.
/// </summary>
public static class UIViewLoader
{
	private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

	/// <summary>
	/// Creates the view under parent, named viewName, and registers it and its sub-views.
	/// Returns null when there is no prefab of that name.
	/// </summary>
	public static UIView Load(Transform parent, string viewName)
	{
		GameObject prefab = UICache.GetPrefab(viewName);
		if (prefab == null)
		{
			Debug.LogError("UIViewLoader: no panel prefab " + viewName);
			return null;
		}
		GameObject go = Object.Instantiate(prefab, parent, false);
		go.name = viewName;
		UIView view = go.GetComponent<UIView>();
		if (view == null)
		{
			view = go.AddComponent<UIView>();
		}
		loaded[viewName] = go;
		UIViewManager.Register(go);
		return view;
	}

	/// <summary>
	/// Destroys a view that Load created; other views are left alone.
	/// </summary>
	public static void Unload(string viewName)
	{
		GameObject go;
		if (!loaded.TryGetValue(viewName, out go))
		{
			return;
		}
		loaded.Remove(viewName);
		if (go != null)
		{
			UIViewManager.Unregister(go);
			Object.Destroy(go);
		}
	}
}
