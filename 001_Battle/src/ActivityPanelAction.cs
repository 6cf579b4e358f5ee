using System;
using System.Collections.Generic;
using GM;
using LitJson;
using UnityEngine;

/// <summary>
/// Activity tab of the free action points: one cell (UserBuyActionCell) for each time window of
/// the day, as in the buy-action tip. Status 0 claims the points of a window, 1 claims them late
/// for spar; after each claim the tab is drawn again from DataPort.actionGet.
/// </summary>
public class ActivityPanelAction : MonoBehaviour
{
	[SerializeField]
	UserBuyActionCell[] cells;

	List<UserActionGet> listAction = new List<UserActionGet>();

	public void setData()
	{
		Base_actionGet baseAction = new Base_actionGet();
		baseAction.property = DataPort.BaseInit.actionPro;
		string[] cost = baseAction.propertyData["cost"].ToString().ToArray(':', true, true);
		string[] status = DataPort.actionGet.userActivityAction.status;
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
				cells[i].SetData(listAction[i], i);
				cells[i].OnClickCell = OnClickCell;
			}
		}
	}

	void OnClickCell(UserActionGet vo, int index)
	{
		JsonData js = new JsonData();
		js["id"] = index;
		if (vo.status == 0)
		{
			SocketController.api("ActionGet.getActionAwards", js, (d) =>
			{
				DataPort.tip.ViewAwardList(vo.award);
				Refresh();
			}, false);
		}
		else if (vo.status == 1)
		{
			DataPort.tip.ViewAnswer(Language.Get(42003, new string[] { vo.repickSpar.ToString(), vo.actionNum.ToString() }), () =>
			{
				SocketController.api("ActionGet.repick", js, (d) =>
				{
					DataPort.tip.ViewAwardList(vo.award);
					Refresh();
				}, false);
			});
		}
	}

	void Refresh()
	{
		SocketController.api("ActionGet.getActionData", new JsonData(), (d) =>
		{
			if (this != null)
			{
				setData();
			}
		}, true);
	}
}
