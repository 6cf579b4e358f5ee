using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short tip with a name and a text, shown beside the pressed icon while it is held down.
/// </summary>
public class TipBrief : UIViewController<TipBriefVO>
{
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtInfo;
	[SerializeField]
	RectTransform content;

	public static void Show(Transform parent, TipBriefVO vo)
	{
		UIViewSwitcher.LoadToState(parent, "TipBrief", ViewState.Show, vo, true, false, false);
	}

	public static void Hide()
	{
		UIViewSwitcher.SetState("TipBrief", ViewState.Hide, null);
	}

	public override void UpdateUI()
	{
		txtName.text = data.name;
		txtInfo.text = data.info;
		// The tip sits at the world position of the icon it explains.
		content.position = data.pos;
	}
}
