/*
 * Shows the guild-fight ranking with a rank tab and an award tab. Show requests the ranking from
 * the server, builds User_guild entries from ranklist and opens this view with that list.
 * onBeforEnter then takes the list back from the view pipeline and hands it to the rank panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;

using UnityEngine;

public class GuildFightRank : MonoBehaviour {
	#region 组件对象
	[SerializeField]
	private TabController tab;

	[SerializeField]
	private GuildFightUI.GuildFightPanelRank panelRank;
	[SerializeField]
	private GuildFightUI.GuildFightPanelAward panelAward;

	#endregion


	private List<User_guild> listData;

	void Awake() {
		tab.OnSwitchTab(0);
		panelRank.transform.SetLocalScaleX(1);
		panelAward.gameObject.SetActive(false);
	}

	public void onBeforEnter() {
		object _obj = UIViewPipeline.Get("GuildFightRank");
		if (_obj != null && _obj.GetType() == typeof(List<User_guild>)) {
			listData = _obj as List<User_guild>;
			updataUI();
			panelRank.setData(listData);
		}
	}

	/// <summary>
	/// 刷新界面
	/// </summary>
	private void updataUI() {
	}

	/// <summary>
	/// 点击 排行 按钮;
	/// </summary>
	public void onClickRank() {
		panelRank.transform.SetLocalScaleX(1);
		panelAward.gameObject.SetActive(false);
		panelRank.setData(listData);
	}
	/// <summary>
	/// Raises the click award event.
	/// 点击 奖励 按钮;
	/// </summary>
	public void onClickAward() {
		// The rank panel is hidden by a zero x-scale while the award panel is deactivated, so each
		// tab handler has to undo the other's method.
		panelRank.transform.SetLocalScaleX(0);
		panelAward.gameObject.SetActive(true);
		panelAward.Reload();
	}

	public void onClickClose() {
		MainController.CloseUI("GuildFightRank");
	}

	public static void Show() {
		JsonData jsonData = new JsonData();
		SocketController.api("GuildFight.ranking", jsonData, (JsonData p) => {
			IDictionary idc = p;
			// Without ranklist in the response, nothing is opened.
			if (idc.Contains("ranklist")) {
				var list = new List<User_guild>();
				for (int i = 0; i < p["ranklist"].Count; ++i)
					list.Add(new User_guild(p["ranklist"][i]));
				GuildMain.OpenUI("GuildFightRank", null, list, true);
			}
		}, true);
	}
}
