/*
 * Asks the player to confirm buying one more challenge reset for a copy section, then sends the
 * purchase to the server. The constructor runs Init at once, which works out the price and the
 * resets left and shows a confirm dialog. OnEnter runs on confirm, and AddChallengeNumCb handles
 * the server reply by refreshing the optional raids UI.
 */
using UnityEngine;
using LitJson;
using System;

public class AddChallenge
{
	int cost;

	int cid;
	int max;
	bool isMax;
	int copyType;

	RaidsBase raidsUi;
	User_copy userCopy;

	static Action cok;

	public AddChallenge(int _section, int _copyType, User_copy _userCopy, RaidsBase _raidsUi = null)
	{
		cid = _section;
		copyType = _copyType;
		raidsUi = _raidsUi;
		userCopy = _userCopy;
		Init();
	}

	void Init()
	{
		Base_vip baseVip = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), "");
		int resetNum = 0;
		// The VIP row for the player's current level gives the reset limit, and resetNum is how
		// many resets this section has already used.
		max = baseVip.resetEliteT;
		resetNum = DataPort.copy.GetSection(cid).resetNum;

		// The price comes from the cost table row for the next reset (resetNum + 1). The switch
		// runs only when no such row exists; for example, resetNum 1 gives 20.
		Base_cost_get cost_get = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=4 and num=" + (resetNum + 1), "");
		if (cost_get != null)
		{
			cost = cost_get.cost;
		}
		else
		{
			switch (resetNum)
			{
				case 0:
				case 1:
					cost = 20;
					break;
				case 2:
				case 3:
				case 4:
					cost = 50;
					break;
				case 6:
				case 7:
				case 8:
				case 9:
					cost = 100;
					break;
				default:
					cost = 200;
					break;
			}

		}

		int num = max - resetNum;
		// isMax is true while resets remain; for example, max 3 and resetNum 1 leave num 2.
		if (max > resetNum)
		{
			isMax = true;
		}
		else
		{
			isMax = false;
		}

		string v = GetContent(cost, num);
		DataPort.tip.ViewAnswer(v, OnEnter, null);
	}

	void OnEnter()
	{
		if (isMax == false)
		{
			DataPort.tip.ViewSys(Language.Get(170));
			return;
		}

		if (cost <= DataPort.user.data.spar)
		{
			LitJson.JsonData vData = new LitJson.JsonData();
			vData["cid"] = cid;
			SocketController.api("Copy.AddChallengeNum", vData, AddChallengeNumCb, true);
		}
		else
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
			{
				MainController.OpenUI("Charge", null);
			});
		}
	}

	void AddChallengeNumCb(JsonData d)
	{
		DataPort.tip.ViewSys(Language.Get(17));
		if (raidsUi != null)
		{
			userCopy = DataPort.copy.GetSection(userCopy.baseData.id);
			raidsUi.ucopy = userCopy;
			raidsUi.UpdateChallengeText(userCopy.num);
		}
	}

	string GetContent(int cost, int num)
	{
		return Language.Get(171, new string[] { cost.ToString(), num.ToString() });
	}
}
