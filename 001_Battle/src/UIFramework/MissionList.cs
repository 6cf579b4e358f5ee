using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the mission panel: the main and daily mission lists and the table that shows the list
/// of the current page, and the buyback offers (BuyBackPort) in their own list. A click on a
/// mission cell goes to OnSelectedBagTbCell.
/// </summary>
public class MissionList : MonoBehaviour
{
	public enum pagingType
	{
		Mission_paging,
		MissionDaily_paging,
	}

	[SerializeField]
	protected MissionTbViewCtrl tbViewCtrl;

	[SerializeField]
	protected Transform buyBackParent;

	[SerializeField]
	protected MissionCellBuyBack buyBackCell;

	protected pagingType curPaging = pagingType.Mission_paging;

	protected List<User_mission> lsUserMission = new List<User_mission>();

	protected List<User_mission_daily> lsUserMissionDaily = new List<User_mission_daily>();

	private List<MissionCellBuyBack> buyBackCells = new List<MissionCellBuyBack>();

	/// <summary>
	/// Opens the page the panel was asked for (MissionController.Type_Day: the daily missions,
	/// anything else the main ones) and lists the buyback offers, again whenever one changes.
	/// </summary>
	protected virtual void Start()
	{
		UIView view = GetComponentInParent<UIView>();
		object page = view == null ? null : UIViewPipeline.Get(view.viewName);
		changePaging(MissionController.Type_Day.Equals(page) ? pagingType.MissionDaily_paging : pagingType.Mission_paging);
		ListBuyBack();
		DataPort.bugBack.onValueChanged += OnBuyBackChanged;
	}

	/// <summary>
	/// Shows the page: fills its list and the table.
	/// </summary>
	public virtual void changePaging(pagingType type)
	{
		curPaging = type;
		tbViewCtrl.init(curPaging, lsUserMission, lsUserMissionDaily, OnSelectedBagTbCell);
	}

	public void OnClickMission()
	{
		changePaging(pagingType.Mission_paging);
	}

	public void OnClickDaily()
	{
		changePaging(pagingType.MissionDaily_paging);
	}

	private void OnBuyBackChanged(User_buyback buyback)
	{
		// The handler stays on the port until the first change after the panel is gone.
		if (this == null)
		{
			DataPort.bugBack.onValueChanged -= OnBuyBackChanged;
			return;
		}
		ListBuyBack();
	}

	/// <summary>
	/// One cell per offer, in the order of the port; the cells are kept and filled again.
	/// </summary>
	private void ListBuyBack()
	{
		List<User_buyback> list = DataPort.bugBack.UserBuyback ?? new List<User_buyback>();
		for (int i = 0; i < list.Count; i++)
		{
			if (i == buyBackCells.Count)
			{
				MissionCellBuyBack cell = Instantiate(buyBackCell, buyBackParent);
				cell.gameObject.SetActive(true);
				buyBackCells.Add(cell);
			}
			buyBackCells[i].setData(list[i]);
		}
	}

	protected virtual void OnSelectedBagTbCell(MissionCellViewPresenter c)
	{
	}
}
