using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script of the "TipTeamLvUp" tip: the team level went up from Data (the old level) to the
/// current one. Closing it runs lvUpCallBack once.
/// </summary>
public class Tip_TeamLvUp : UIViewController<int>
{
	public static bool isOpenIng;

	public static Action lvUpCallBack;

	[SerializeField]
	private Text txtOldLv;

	[SerializeField]
	private Text txtNewLv;

	/// <summary>
	/// When the user's level went up since oldLv was recorded, opens the tip (cb runs when it
	/// closes) and returns true; otherwise returns false.
	/// </summary>
	public static bool CheckOldLvUp(Action cb = null)
	{
		User user = DataPort.user.data;
		if (user == null || user.oldLv <= 0 || user.oldLv >= user.lv)
		{
			return false;
		}
		int oldLv = user.oldLv;
		user.oldLv = user.lv;
		lvUpCallBack = cb;
		DataPort.tip.ViewTeamLvUp(oldLv);
		return true;
	}

	protected override void OnBeforeShow()
	{
		isOpenIng = true;
		base.OnBeforeShow();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		txtOldLv.text = Data.ToString();
		txtNewLv.text = DataPort.user.data.lv.ToString();
	}

	public void OnClickClose()
	{
		UIViewSwitcher.SetState("TipTeamLvUp", ViewState.Hide, null, true);
	}

	protected override void OnBeforeHide()
	{
		base.OnBeforeHide();
		isOpenIng = false;
		if (lvUpCallBack != null)
		{
			Action cb = lvUpCallBack;
			lvUpCallBack = null;
			cb();
		}
	}

	void OnDestroy()
	{
		isOpenIng = false;
	}
}
