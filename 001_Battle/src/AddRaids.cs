/*
 * Asks the player to confirm buying extra raid attempts. On confirm it sends the request if they
 * hold enough spar, and otherwise offers the charge screen.
 */
using UnityEngine;
using LitJson;
using System;

public class AddRaids
{
	int cost;

	static Action cop;

	public AddRaids()
	{
		Init();
	}

	void Init()
	{
		// The price rises from 20 to 50 once two purchases have been made, and the 5 passed below
		// fills the dialog text.
		int vipLv = DataPort.raids.userRaids.addRaidsNum;
		cost = 20;
		if (vipLv >= 2)
		{
			cost = 50;
		}

		string v = GetContent(cost, 5);
		DataPort.tip.ViewAnswer(v, OnEnter, null);
	}

	void OnEnter()
	{
		if (cost <= DataPort.user.data.spar)
		{
			SocketController.api("Raids.AddRaidsNum", null, AddRaidsNumCb, true);
		}
		else
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
			{
				MainController.OpenUI("Charge", null);
			});
		}
	}

	void AddRaidsNumCb(JsonData d)
	{
		DataPort.tip.ViewSys(Language.Get(17));
	}

	string GetContent(int cost, int action)
	{
		return Language.Get(43057, new string[] { cost.ToString(), action.ToString() });
	}
}
