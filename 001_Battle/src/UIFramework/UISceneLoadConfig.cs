/// <summary>
/// One scene for UISceneLoader: its name, whether the loading screen shows, and how long the
/// loading screen stays after the progress bar is full.
/// </summary>
public class UISceneLoadConfig
{
	public string sceneName;
	public bool isShowUI;
	public float timeForClosingUI;

	public UISceneLoadConfig(string sceneName, bool isShowUI, float timeForClosingUI = 0f)
	{
		this.sceneName = sceneName;
		this.isShowUI = isShowUI;
		this.timeForClosingUI = timeForClosingUI;
	}
}
