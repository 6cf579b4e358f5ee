using System.Collections.Generic;
using GM;
using LitJson;
using UnityEngine;

/// <summary>
/// Activity tab of the free action points: one cell (ActivityCellAction) for each time window of
/// the day, its state from the activity's own record (user_activity_action) and its points from
/// the action table of baseInit. A cell claims its window (0) or claims it late for spar (1); the
/// reply carries the record, and the tab is drawn again from it.
/// </summary>
public class ActivityPanelAction : MonoBehaviour
{
	[SerializeField]
	ActivityCellAction[] cells;

	List<UserActionGet> listAction = new List<UserActionGet>();

	public void setData()
	{
		Base_actionGet baseAction = new Base_actionGet();
		baseAction.property = DataPort.BaseInit.actionPro;
		string[] cost = baseAction.propertyData["cost"].ToString().ToArray(':', true, true);
		string[] status = DataPort.activity.userActivityAction.status;
		listAction.Clear();
		for (int i = 0; i < status.Length; i++)
		{
			UserActionGet vo = new UserActionGet();
			vo.id = i + 1;
			vo.status = int.Parse(status[i]);
			vo.repickSpar = int.Parse(cost[1]);
			vo.award = baseAction.propertyData[i.ToString()]["awards"].ToString();
			vo.actionNum = int.Parse(vo.award.ToArray(':', true, true)[1]);
			int s = int.Parse(baseAction.propertyData[i.ToString()]["timeS"].ToString()) / 3600;
			int e = int.Parse(baseAction.propertyData[i.ToString()]["timeE"].ToString()) / 3600;
			vo.titleStr = Language.Get(42001, new string[] { s.ToString(), e.ToString() });
			listAction.Add(vo);
		}
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].gameObject.SetActive(i < listAction.Count);
			if (i < listAction.Count)
			{
				cells[i].setData(listAction[i], i);
				cells[i].callBack = OnClaimed;
			}
		}
	}

	void OnClaimed(JsonData reply)
	{
		if (this != null)
		{
			setData();
		}
	}
}
