using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the mission panel: the main and daily mission lists and the table that shows the list
/// of the current page. A click on a mission cell goes to OnSelectedBagTbCell.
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

	protected pagingType curPaging = pagingType.Mission_paging;

	protected List<User_mission> lsUserMission = new List<User_mission>();

	protected List<User_mission_daily> lsUserMissionDaily = new List<User_mission_daily>();

	/// <summary>
	/// Shows the list of the current page as it is.
	/// </summary>
	protected virtual void Start()
	{
		tbViewCtrl.init(curPaging, lsUserMission, lsUserMissionDaily, OnSelectedBagTbCell);
	}

	protected virtual void OnSelectedBagTbCell(MissionCellViewPresenter c)
	{
	}
}
