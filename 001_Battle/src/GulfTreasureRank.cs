/*
 * Shows the treasure ranking with two tabs, current (0) and previous (1). Selecting a tab requests
 * that log from the server, and ServerCb turns the players array into GulfTreasureRankVo rows and
 * reloads the list. ViewMine then fills the footer with the user's own score, level, name and
 * rank. Clicking a row opens that player's info tip.
 */
using System.Collections;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GulfTreasureRank : DataListController<GulfTreasureRankVo>
{
	[SerializeField] TextMeshProUGUI txtRank;
	[SerializeField] Text txtLv, txtName, txtFight;
	[SerializeField] Button btnScore,btnScoreAgo;
	[SerializeField] TabController tabController;

	int curSelectTab;
	List<GulfTreasureRankVo> listData;
	int myRank;
	GulfTreasureRankVo selectData;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		var c = cell.GetComponent<GulfTreasureRankCell>();
		c.SetData(dataList[i],i+1, OnSelectCell);
	}

	void OnSelectCell(GulfTreasureRankVo d)
	{
		selectData = d;
		var tipReq = new TipUserInfoVo();
	    tipReq.uid = d.uid.ToString();
	    DataPort.tip.ViewUserInfo(tipReq);
	}

	protected override void OnBeforeShow()
	{
		Init();
	}

	void Init()
	{
		selectTab(0);
		// Tab 0 is requested first, then the tab control is synced to it so the visuals match the
		// request.
		tabController.OnSwitchTab(curSelectTab);
	}

	public void selectTab(int _curSelectTab = 0)
	{
		curSelectTab = _curSelectTab;
		JsonData data = new JsonData();

		if(curSelectTab == 0)
		{
			// Any tab other than 0 or 1 sends nothing and leaves the list as it was.
			SocketController.api("Chest.CheckNowLog", data, ServerCb, true);
		}else if(curSelectTab == 1)
		{
			SocketController.api("Chest.CheckLastLog", data, ServerCb, true);
		}
	}

	void ServerCb(JsonData data)
	{
		listData = new List<GulfTreasureRankVo>();
		for(int i = 0 ; i < data["players"].Count ; i++)
		{
			GulfTreasureRankVo vo = new GulfTreasureRankVo();
			vo.SetDataForUser(data["players"][i]);
			listData.Add(vo);
		}

		if(listData.Count == 0)
		{
			DataPort.tip.ViewSys(Language.Get(36004));
		}

		if(((IDictionary)data).Contains("myRank")&& data["myRank"] != null)
		{
			// myRank changes only when the reply carries a non-null value; otherwise the previous
			// rank stays on screen.
			myRank = (int)data["myRank"];
		}
		dataList = listData;
		Reload();
		ViewMine();
	}

	void ViewMine()
	{
		// The current tab shows the user's integral, and the previous tab shows oldIntegral.
		txtFight.text = Language.Get(36007) + (curSelectTab == 0 ? DataPort.chest.userChest.integral:DataPort.chest.userChest.oldIntegral);
		txtLv.text = Language.Get(28013) + DataPort.user.data.lv.ToString();
		txtName.text = DataPort.user.data.name;
		txtRank.text = myRank.ToString();
	}

	public void OnClickClose()
	{
		MainController.CloseUI("GulfTreasureRank", false);
	}
}

public class GulfTreasureRankVo
{
	public int uid;
	public string name;
	public int lv;
	public string data;
	public string point;
	public string icon;

	public int oldIntegral = -1;
	public int integral = -1;

	public void SetDataForUser(JsonData _data)
	{
		uid = (int)_data["uid"];
		name = (string)_data["name"];
		lv = (int)_data["lv"];
		// A missing integral or oldIntegral becomes -1, which the cell treats as absent; a missing
		// or null lp becomes "0".
		integral = ((IDictionary)_data).Contains("integral")?(int)_data["integral"]:-1;
		oldIntegral = ((IDictionary)_data).Contains("oldIntegral")?(int)_data["oldIntegral"]:-1;
		data = _data["fight"].ToString();
		if(((IDictionary)_data).Contains("lp") && _data["lp"] != null)
		{
			point = _data["lp"].ToString();
		}else
		{
			point = "0";
		}
	}
}
