/// <summary>
/// Changes scene through LoadManager: loads the scene, then the UI scene on top of it, then opens
/// the given view.
/// </summary>
public static class UISceneLoader
{
	public static void Create(UISceneLoadConfig scene, bool unloadUnused)
	{
		LoadManager.LoadLevelAsync(scene.sceneName, () => Done(unloadUnused, string.Empty, false), scene.isShowUI, scene.timeForClosingUI);
	}

	/// <param name="unloadUnused">Frees the assets the old scenes left once both scenes are loaded.</param>
	/// <param name="viewName">View opened when the UI scene is loaded, if it is not open yet.</param>
	/// <param name="clearCache">Forgets the cached panel prefabs.</param>
	public static void Create(UISceneLoadConfig scene, UISceneLoadConfig uiScene, bool unloadUnused, string viewName = "", bool clearCache = false)
	{
		// Both loads go into LoadManager's one list, in this order; the action runs when both are done.
		LoadManager.LoadLevelAsync(scene.sceneName, null, scene.isShowUI, scene.timeForClosingUI);
		LoadManager.LoadLevelAdditiveAsync(uiScene.sceneName, () => Done(unloadUnused, viewName, clearCache), uiScene.isShowUI);
	}

	private static void Done(bool unloadUnused, string viewName, bool clearCache)
	{
		if (clearCache)
		{
			UICache.ClearCache();
		}
		if (unloadUnused)
		{
			LoadManager.UnloadUnusedAssets();
		}
		if (!string.IsNullOrEmpty(viewName) && UIViewManager.FindPanel(viewName) == null)
		{
			MainController.OpenUI(viewName);
		}
	}
}
