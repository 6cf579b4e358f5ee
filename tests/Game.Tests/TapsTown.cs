// Jobs 5-7 of the jobs map (shared/jobs.md section 4) by taps in the start's town (start/Town.cs: the town scene and
// its UI scene "Main" with the top bar MainTop) after the cover (TownTests), its panels from the UI bundle
// (start/Panels.cs), the calls read off a zone link of the test's own and answered as the server would.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PanelHost;

[Collection("Engine")]
public class TapsTown : IDisposable
{
	readonly List<Action> undo = new List<Action>();
	NetworkStream link;

	public TapsTown()
	{
		DataPort.Reset();
		EngineHost.Reset();
		Server.SocketServer.UnInit();
	}

	public void Dispose()
	{
		for (int i = undo.Count - 1; i >= 0; i--) undo[i]();
		Port_sign.isLand = true;
		Server.SocketServer.UnInit();
		DataPort.Reset();
		EngineHost.RealTime = false;
		EngineHost.Reset();
	}

	/// <summary>The town after the login reply of a player past the tutorial with this much stamina and spar (the day's
	/// first stamina window open); its top bar.</summary>
	MainTop Town(int action, int spar)
	{
		TownTests.Cover(undo);
		link = TownTests.Zone(undo);
		string actionPro = "{\\\"cost\\\":\\\"spar:20\\\",\\\"0\\\":{\\\"timeS\\\":0,\\\"timeE\\\":86400,\\\"awards\\\":\\\"action:60\\\"},\\\"1\\\":{\\\"timeS\\\":86400,\\\"timeE\\\":86400,\\\"awards\\\":\\\"action:60\\\"}}";
		Before("{\"user\":{\"uid\":7,\"name\":\"me\",\"lv\":1,\"roleId\":1001,\"teachID\":99,\"town\":1,\"vip\":0,\"action\":" + action + ",\"spar\":" + spar
			+ ",\"numAddAction\":0,\"actGet\":\"0,3\",\"reds\":\"\"},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"position\":1}],\"dayZero\":1750000000,"
			+ "\"baseInit\":{\"fb\":\"\",\"actionMax\":120,\"actionPro\":\"" + actionPro + "\"},\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"0,3\",\"lastTime\":0},"
			+ "\"user_mission_box\":{\"id\":7,\"uid\":7,\"status\":\"0\"},\"user_monster_info\":{\"id\":7,\"uid\":7,\"copyNum\":0,\"ET\":0},"
			+ "\"user_vip\":{\"id\":7,\"uid\":7,\"isGet\":\"\",\"dailyGet\":false},\"NoticeActList\":[],\"user_noticeAct\":{\"uid\":7,\"isAuto\":0,\"datetime\":0}}");
		global::Town.Register();
		SceneManager.LoadScene("scene_1");
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		Assert.True(EngineHost.RunUntil(() => DORVILIO.Walk.LocalRoleCreater.singleton != null && DORVILIO.Walk.LocalRoleCreater.singleton.GetComponentInChildren<PersonModel>() != null, 10f));
		return UnityEngine.Object.FindObjectOfType<MainTop>(true);
	}

	/// <summary>The next call of api, answered with the reply; the frames after it ran.</summary>
	void Answer(string api, string reply)
	{
		JobsStartTests.Send(link, (string)JobsStartTests.ReadCall(link, api)["sig"], reply);
		Assert.True(EngineHost.RunUntil(() => Server.SocketServer.getCurrentAPI() != api, 10f));
		EngineHost.RunFrames(2);
	}

	// Job 7: the stamina "+" of the town's top bar opens the stamina panel, which asks for the day's windows; with spar
	// for the day's first buy it shows its price and stamina (base_cost_get); its buy sends Main.addAction, and the
	// reply's stamina shows on the top bar, the spar taken, the next buy's price on the panel.
	[Fact]
	public void StaminaPlusOfTheTownsTopBarBuysStaminaForSpar()
	{
		MainTop top = Town(60, 200);
		Assert.Equal("60/120", TextOf(top, "txt_actionS"));

		// the panel asks for the day's windows as it wakes and once it is shown
		Tap(top, "ClickAddAction");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"0,3\",\"lastTime\":0}}");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"0,3\",\"lastTime\":0}}");
		TipBuyActionController buy = Panel<TipBuyActionController>("TipBuyAction");
		Assert.Equal("50", TextOf(buy, "txt_cost"));
		Assert.Equal("120", TextOf(buy, "txt_action"));

		Tap(buy, "objCan/OnClickBuyAction");
		Answer("Main.addAction", "{\"updateUser\":{\"spar\":150,\"action\":180,\"numAddAction\":1}}");
		Assert.Equal("180/120", TextOf(top, "txt_actionS"));
		Assert.Equal(150, DataPort.user.data.spar);
		Assert.Equal("100", TextOf(buy, "txt_cost"));
	}
}
