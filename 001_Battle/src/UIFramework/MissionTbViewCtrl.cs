/*
 * Fills a TableView with one mission cell per entry of whichever list the paging mode picks. init
 * stores the paging, both lists and the select callback, wires the table's delegates only on the
 * first call, then reloads the table. The delegates read the fields rather than init's arguments,
 * so a later init with new lists or another paging changes what the same delegates report without
 * wiring them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table of the mission panel: one MissionCellViewPresenter per mission of the current page.
/// </summary>
public class MissionTbViewCtrl : MonoBehaviour
{
	public TableView tbView;

	[SerializeField]
	private MissionCellViewPresenter prefabCell;

	[SerializeField]
	private float cellHeight = 150;

	private MissionList.pagingType paging;
	private List<User_mission> missions;
	private List<User_mission_daily> missionDailys;
	private Action<MissionCellViewPresenter> onSelect;
	private bool isSetTableView;

	public void init(MissionList.pagingType _paging, List<User_mission> _missions, List<User_mission_daily> _missionDailys, Action<MissionCellViewPresenter> _onSelect)
	{
		paging = _paging;
		missions = _missions;
		missionDailys = _missionDailys;
		onSelect = _onSelect;
		if (!isSetTableView)
		{
			isSetTableView = true;
			// With Mission_paging the row count is missions.Count, with any other paging it is
			// missionDailys.Count, so the list for the current mode must not be null.
			tbView.delegateNumberOfCells = (TableView t) => paging == MissionList.pagingType.Mission_paging ? missions.Count : missionDailys.Count;
			tbView.delegateSizeOfIndex = (TableView t, int i) => cellHeight;
			tbView.delegateTransformOfIndex = (TableView t, int i) =>
			{
				// A reusable cell is taken first, and a new one is instantiated from prefabCell
				// only when none is free; either way SetMission refills it for row i.
				RectTransform rt = t.DequeueReusabelCell(i);
				if (rt == null)
				{
					rt = Instantiate(prefabCell).GetComponent<RectTransform>();
				}
				MissionCellViewPresenter cell = rt.GetComponent<MissionCellViewPresenter>();
				if (paging == MissionList.pagingType.Mission_paging)
				{
					cell.SetMission(missions[i], null, onSelect);
				}
				else
				{
					cell.SetMission(null, missionDailys[i], onSelect);
				}
				return rt;
			};
		}
		tbView.ReloadData(-2);
	}
}
