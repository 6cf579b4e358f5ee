/*
 * Top bar for the monster card screen. It shows gold, spar and the card copy count against the
 * maximum for the player's level, plus a countdown while below the maximum. The count and
 * countdown refresh every second through InvokeRepeating, and when the countdown runs out a
 * Monster.regain request is sent, throttled. Awake subscribes to user and monster info changes,
 * and OnDestroy cancels the timer and unsubscribes.
 */
using DB;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardTop : MonoBehaviour
{
	[SerializeField]
	private Text txt_cardP;

	[SerializeField]
	private Text txt_goldP;

	[SerializeField]
	private Text txt_sparP;

	public static MonsterCardTop instances;

	private Base_monster_collect baseCollect;

	private int openTime;

	private string timeCurr;

	private List<Base_monster_collect> list;

	private void Awake()
	{
		DataPort.user.onValueChanged += new Action<User>(this.upDataUI);
		DataPort.monsterC.onValueChangedInfo += new Action<User_monster_info>(this.upDataUIInfo);
		this.upDataUI(null);
		this.upDataUIInfo(null);
		MonsterCardTop.instances = this;
	}

	private void upDataUIInfo(User_monster_info obj)
	{
		// The collect table is read once and reused for later info changes.
		if (this.list == null)
		{
			this.list = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_monster_collect>("base_monster_collect", "1", string.Empty);
		}
		// Picks the row with the highest lv not above the user level; on equal lv the earlier row
		// stays. Example: rows at lv 1, 10 and 30 with user level 15 select lv 10.
		this.baseCollect = null;
		for (int i = 0; i < this.list.Count; i++)
		{
			if (this.list[i].lv <= DataPort.user.data.lv)
			{
				if (this.baseCollect == null)
				{
					this.baseCollect = this.list[i];
				}
				else if (this.baseCollect.lv < this.list[i].lv)
				{
					this.baseCollect = this.list[i];
				}
			}
		}
		this.UpdateTime();
	}

	private void Start()
	{
		// The repeating call names the method as a string, so renaming UpdateTime breaks the timer
		// silently.
		base.InvokeRepeating("UpdateTime", 0f, 1f);
	}

	private void UpdateTime()
	{
		this.timeCurr = string.Empty;
		// The timer text is added only below the maximum; at the maximum the label is just
		// count/max.
		if (DataPort.monsterC.userInfo.copyNum < this.baseCollect.maxNum)
		{
			// The remaining time is ET minus the current server time. Zero or less shows "(00:00)"
			// and asks the server to regain.
			if (DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime <= 0)
			{
				this.timeCurr = "(00:00)";
				this.toJava();
			}
			else
			{
				this.timeCurr = "<color=#9dff55>(" + Func.dateFormat("xx:xx", DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime, false, false) + ")</color>";
			}
		}
		this.txt_cardP.text = string.Concat(new object[]
		{
			DataPort.monsterC.userInfo.copyNum,
			"/",
			this.baseCollect.maxNum,
			this.timeCurr
		});
	}

	private void toJava()
	{
		// Sends at most once per 90 units of server time. openTime starts at 0, so the first
		// request goes out once curServerTime reaches 90. The response is ignored; new values
		// arrive through the info event.
		if (Singleton.Instance.curServerTime - this.openTime >= 90)
		{
			this.openTime = Singleton.Instance.curServerTime;
			JsonData jsonData = new JsonData();
			SocketController.api("Monster.regain", jsonData, delegate(JsonData p)
			{
			}, true);
		}
	}

	private void upDataUI(User user)
	{
		this.txt_goldP.text = Func.NumAddUint(DataPort.user.data.gold, true);
		this.txt_sparP.text = Func.NumAddUint(DataPort.user.data.spar, true);
	}

	public void ClickAddAction()
	{
		new AddAction();
	}

	public void OnClickGold()
	{
		MainController.OpenUI("GoldPointing", GameObject.FindWithTag("CanvasFront"), null, false, false, null);
	}

	public void OnClickSpar()
	{
		MainController.OpenUI("Charge", GameObject.FindWithTag("CanvasFront"), null, false, false, null);
	}

	private void OnEnter()
	{
	}

	private void OnDestroy()
	{
		base.CancelInvoke();
		MonsterCardTop.instances = null;
		DataPort.user.onValueChanged -= new Action<User>(this.upDataUI);
		DataPort.monsterC.onValueChangedInfo -= new Action<User_monster_info>(this.upDataUIInfo);
	}
}
