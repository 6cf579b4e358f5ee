using UnityEngine;

/// <summary>
/// Component of a Live2D model in the scene: path names its settings file below StreamingAssets
/// ("dir/name.json"). It makes the model on Start, registers it with LAppLive2DManager and gives
/// it the maid once loaded.
/// </summary>
public class LAppModelProxy : MonoBehaviour
{
	public string path = string.Empty;
	[HideInInspector]
	public LAppModel model;
	[HideInInspector]
	public User_maid vo;

	protected virtual void Start()
	{
		if (path == string.Empty)
			return;

		model = new LAppModel(this);
		LAppLive2DManager.Instance.AddModel(this);
		string filename = FileManager.getFilename(path).Replace(".json", string.Empty);
		string dirname = FileManager.getDirName(path);
		dirname = dirname.Remove(dirname.Length - 1, 1);
		model.LoadFromStreamingAssets(dirname, filename, loadComp);
	}

	/// <summary>
	/// Called once the model has loaded.
	/// </summary>
	protected virtual void loadComp()
	{
		model.setData(vo);
	}

	public void setData(User_maid _vo)
	{
		vo = _vo;
		if (model != null)
		{
			model.setData(vo);
		}
	}

	protected virtual void OnDestroy()
	{
		if (LAppLive2DManager.IsValid())
		{
			LAppLive2DManager.Instance.RemoveModel(this);
		}
	}
}
