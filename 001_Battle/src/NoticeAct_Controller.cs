using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The activity notice panel ("NoticeAct"). Its entries come from DataPort.noticeAct: each notice
/// unlocked at the player's level shows its picture, and a click on it goes to its function.
/// </summary>
public class NoticeAct_Controller : UIViewController
{
	[SerializeField]
	private Transform content;

	/// <summary>
	/// A notice: its Image shows the picture pic (bundle icon/noticeAct), its Button opens func.
	/// </summary>
	[SerializeField]
	private Button prefabCell;

	/// <summary>
	/// 1 until the notice has been shown after a login; set back to 1 when the player logs out.
	/// </summary>
	public static int isFirst = 1;

	/// <summary>
	/// Open when at least one notice is unlocked at the player's level.
	/// </summary>
	public static bool IsOpen_NoticeAct()
	{
		int lv = DataPort.user.data.lv;
		foreach (Base_noticeAct item in DataPort.noticeAct.ListBase)
		{
			if (item.openlv <= lv)
			{
				return true;
			}
		}
		return false;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		isFirst = 0;
		for (int i = content.childCount - 1; i >= 0; i--)
		{
			Destroy(content.GetChild(i).gameObject);
		}
		int lv = DataPort.user.data.lv;
		foreach (Base_noticeAct item in DataPort.noticeAct.ListBase)
		{
			if (item.openlv > lv)
			{
				continue;
			}
			Button cell = Instantiate(prefabCell, content);
			cell.gameObject.SetActive(true);
			cell.GetComponent<Image>().sprite = LoadManager.GetBundleAsset<Sprite>("icon/noticeAct", item.pic);
			string func = item.func;
			cell.onClick.AddListener(() => OnClickNotice(func));
		}
	}

	private void OnClickNotice(string func)
	{
		MainController.CloseUI("NoticeAct");
		MainController.OpenUI(func);
	}

	public void OnClickClose()
	{
		MainController.CloseUI("NoticeAct");
	}
}
