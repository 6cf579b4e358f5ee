/*
 * Keeps the player's chest state built from server data: a set of chest records keyed by their
 * first string field, one User_chest and one User_chest_show. Loading a chest record or a
 * User_chest raises the matching event so listeners can refresh. ClearData empties the chest
 * records without raising any event.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Port_Chest {

	public User_chest userChest;

	public User_chest_show userChestShow;

	public int chestET;

	public int buyChestET;

	public List<User_chest_common> queueNotSort = new List<User_chest_common>();

	public Dictionary<int, User_chest_common> queue = new Dictionary<int, User_chest_common>();

	public event Action<User_chest_common> onValueChanged;

	public event Action<User_chest> onValueChangedUserChest;

	~Port_Chest() {
		onValueChanged = null;
		userChestShow = null;
	}

	#region 宝箱
	public void LoadUserChestCommon(string[] jsonData) {
		AddUserChest(jsonData);
	}

	public void LoadUserChestShow(JsonData jd) {
		if(userChestShow == null) {
			userChestShow = new User_chest_show();
		}
		userChestShow.SetData(jd);
	}

	public void ClearData() {
		// New collections are assigned, so any code still holding the old list or dictionary keeps
		// the old entries.
		queueNotSort = new List<User_chest_common>();
		queue = new Dictionary<int, User_chest_common>();
	}

	private void AddUserChest(string[] jsonData) {
		// The first element is the chest id; int.Parse throws if it is not a number, and an empty
		// array throws on the index.
		int cid = int.Parse(jsonData[0]);
		// A known id is updated in place, so the same object stays in both queue and queueNotSort;
		// only new ids are appended, which keeps queueNotSort in arrival order.
		if(queue.ContainsKey(cid)) {

			User_chest_common _userChestCom = queue[cid];

			_userChestCom.SetData(jsonData);
			if(onValueChanged != null) {
				onValueChanged(_userChestCom);
			}

		} else {
			User_chest_common _userChestCom = new User_chest_common(jsonData);
			queue.Add(cid, _userChestCom);
			queueNotSort.Add(_userChestCom);

			if(onValueChanged != null) {
				onValueChanged(_userChestCom);
			}
		}
	}

	public void LoadUserChest(JsonData jsonData) {
		userChest = new User_chest(jsonData);
		if(onValueChangedUserChest != null) {
			onValueChangedUserChest(userChest);
		}
	}

	/// <summary>
	/// 判断是否可以开启宝箱
	/// </summary>
	public bool IsTimeOpenChest() {
		return true;
	}

	#region 宝箱系统客户端最大开启次数

	public int GetChestOpenMaxNum() {

		// YAYA is capped at 50, JP reads its limit from DataPort.BaseInit.chestnum, and any other
		// gulf type gets 0.
		switch(VersionInit.Instance.versionVo.gulfType) {
		case VersionEnum.GulfType.YAYA:
			return 50;
		case VersionEnum.GulfType.JP:
			return DataPort.BaseInit.chestnum;
		}
		return 0;
	}
	#endregion
	#endregion
}
