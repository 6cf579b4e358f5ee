using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ranking of the ranking event (ActivityPanelRankList): its icon, the leader's name when the
/// entry has one, a button that goes to the ranking and one that claims its reward (active while
/// the reward status of the type is 0, see User_newRank.GetStatus).
/// </summary>
public class ActivityRankListCell : UIDataController<ActivityRankListCellVo>
{
	[SerializeField]
	Image imgIcon;
	[SerializeField]
	Text txtName;
	[SerializeField]
	Button btnGood;

	public override void UpdateUI()
	{
		ActivityPanelRankList panel = ActivityPanelRankList.Instance;
		if (panel != null && panel.spr_icon != null && (int)data.type < panel.spr_icon.Length)
		{
			imgIcon.sprite = panel.spr_icon[(int)data.type];
		}
		txtName.text = data.jData != null && data.jData.Keys.Contains("name") ? data.jData["name"].ToString() : string.Empty;
		UpdateGood();
	}

	public void UpdateGood()
	{
		if (data == null)
		{
			return;
		}
		bool canGet = DataPort.newRank.userNewRank.GetStatus((int)data.type) == 0;
		btnGood.interactable = canGet;
		Func.SetGrey(btnGood.gameObject, !canGet);
	}

	public void OnClickGoTo()
	{
		if (data != null && ActivityPanelRankList.Instance != null && ActivityPanelRankList.Instance.OnClickGoTo != null)
		{
			ActivityPanelRankList.Instance.OnClickGoTo(data.type);
		}
	}

	public void OnClickGood()
	{
		if (data != null && ActivityPanelRankList.Instance != null && ActivityPanelRankList.Instance.OnClickGood != null)
		{
			ActivityPanelRankList.Instance.OnClickGood(data.type);
		}
	}
}
