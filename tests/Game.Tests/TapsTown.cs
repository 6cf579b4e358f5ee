// The town's stamina, news, mission and floor buttons by taps in the start's town (start/Town.cs: the town scene and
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

	/// <summary>The town after the login reply of a player at this teach step with this much stamina and spar (early in the
	/// day, none of its stamina windows open yet, the first main mission not accepted yet); its top bar.</summary>
	MainTop Town(int teachID, int action, int spar, string table = null, params object[] pairs)
	{
		TownTests.Cover(undo);
		// the test's own row, in the database the cover opened (the functions' list read again from it)
		if (table != null)
			TestDatabase.Insert(DB.DBManager.I.gameObject, table, pairs);
		OpenFunc.ClearData();
		link = TownTests.Zone(undo);
		Before("{\"user\":{\"uid\":7,\"name\":\"me\",\"lv\":1,\"roleId\":1001,\"teachID\":" + teachID + ",\"town\":1,\"vip\":0,\"action\":" + action + ",\"spar\":" + spar
			+ ",\"numAddAction\":0,\"actGet\":\"3,3\",\"reds\":\"\"},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"position\":1}],\"dayZero\":1750000000,\"serverTime\":1750000100,"
			+ TownLogin(7) + ",\"user_mission\":[{\"id\":1,\"uid\":7,\"mid\":1,\"progress\":0,\"status\":0,\"isReceive\":false}],\"NoticeActList\":[],\"user_noticeAct\":{\"uid\":7,\"isAuto\":0,\"datetime\":0}}");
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

	// The stamina "+" of the town's top bar opens the stamina panel, which asks for the day's windows; with spar
	// for the day's first buy it shows its price and stamina (base_cost_get); its buy sends Main.addAction, and the
	// reply's stamina shows on the top bar, the spar taken, the next buy's price on the panel; after the day's last buy
	// the panel offers the VIP panel instead.
	[Fact]
	public void StaminaPlusOfTheTownsTopBarBuysStaminaForSpar()
	{
		MainTop top = Town(99, 60, 200);
		Assert.Equal("60/120", TextOf(top, "txt_actionS"));

		// the panel asks for the day's windows as it wakes and once it is shown
		Tap(top, "ClickAddAction");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"3,3\",\"lastTime\":0}}");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"3,3\",\"lastTime\":0}}");
		TipBuyActionController buy = Panel<TipBuyActionController>("TipBuyAction");
		Assert.Equal("50", TextOf(buy, "txt_cost"));
		Assert.Equal("120", TextOf(buy, "txt_action"));

		Tap(buy, "objCan/OnClickBuyAction");
		Answer("Main.addAction", "{\"updateUser\":{\"spar\":150,\"action\":180,\"numAddAction\":1}}");
		Assert.Equal("180/120", TextOf(top, "txt_actionS"));
		Assert.Equal(150, DataPort.user.data.spar);
		Assert.Equal("100", TextOf(buy, "txt_cost"));

		// the second buy is VIP 0's last of the day (base_vip.buyPhyT): the buy gives way to the VIP panel's offer
		Tap(buy, "objCan/OnClickBuyAction");
		Answer("Main.addAction", "{\"updateUser\":{\"spar\":50,\"action\":300,\"numAddAction\":2}}");
		Assert.Equal("300/120", TextOf(top, "txt_actionS"));
		Assert.False(buy.transform.Find("objCan").gameObject.activeSelf);
		Assert.True(buy.transform.Find("objNon/OnClickOpenVIPUI").gameObject.activeInHierarchy);
	}

	// With less spar than the buy's price the buy is refused before any call: the dialog that offers the recharge
	// shows instead.
	[Fact]
	public void StaminaBuyWithTooLittleSparOffersTheRecharge()
	{
		MainTop top = Town(99, 60, 20);
		Tap(top, "ClickAddAction");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"3,3\",\"lastTime\":0}}");
		Answer("ActionGet.getActionData", "{\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"3,3\",\"lastTime\":0}}");

		Tap(Panel<TipBuyActionController>("TipBuyAction"), "objCan/OnClickBuyAction");
		Assert.True(EngineHost.RunUntil(() => UIViewManager.FindPanel("TipDialog")?.IsShow == true, 10f));
		Assert.DoesNotContain("Main.addAction", Server.SocketServer.getCurrentAPI());
		Assert.Equal(20, DataPort.user.data.spar);
		Assert.Equal("60/120", TextOf(top, "txt_actionS"));
	}

	// The town walk's news that a player found the treasure bay's big chest (SR "R2@name|...") shows its go-to line
	// with its button that goes to the bay (TipGoto).
	[Fact]
	public void WalkNewsOfTheBaysChestShowsItsGoToLine()
	{
		Town(99, 60, 0);
		JobsStartTests.Send(link, "SR", "{\"d\":\"R2@Ann|1\"}");
		Assert.True(EngineHost.RunUntil(() => UIViewManager.FindPanel("TipGoto")?.IsShow == true, 10f));
		Assert.StartsWith("<color=#FFF36EFF>Ann</color>", TextOf(TipGoto.instance, "txtInfo"));
	}

	// The town's teaching of the first main mission (teach step 3) points at the main mission's button; its tap
	// walks the role to the mission's NPC (base_npc 1 in scene_1), whose talk opens; a tap on the talk ends its lines and
	// shows the mission with its accept, whose tap sends Mission.ReceiveMission; the reply ends the teaching (teach step 4)
	// and shows the function that the mission's accept opens (TipOpenFunc).
	[Fact]
	public void MissionButtonWalksToTheNpcWhoseTalkAcceptsTheMissionAndEndsTheTeaching()
	{
		Town(3, 60, 0, "base_openfunc", "id", 99001, "typeID", 99001, "name2", "Forge", "openType", 2, "mid", 1, "tip", 1, "lv", 1);
		Assert.True(EngineHost.RunUntil(() => Teach.instance != null && Teach.instance.isShow, 10f));
		Assert.Equal("点击中间按钮", Teach.instance.curStep.name);

		Tap(MainController.instance, "btnMission");
		Assert.Equal("前往过程", Teach.instance.curStep.name);
		Assert.True(EngineHost.RunUntil(() => NpcTalkV2.isOpenIng && UIViewManager.FindPanel("NpcTalkV2").IsShow, 10f));
		var npc = UnityEngine.Object.FindObjectOfType<DORVILIO.Walk.NPCCtrl>();
		Assert.True(Vector3.Distance(npc.talkTarget.position, UnityEngine.Object.FindObjectOfType<PersonModel>().transform.position) < 0.5f);
		EngineHost.RunFrames(1);
		Assert.Equal("打开任务对话框", Teach.instance.curStep.name);

		NpcTalkV2 talk = NpcTalkV2.instance;
		Assert.True(EngineHost.RunUntil(() => ((TalkPoPoV2)Kit.Get(talk, "talkPopo")).isCandNext(), 10f));
		Tap(talk, "talkObj");
		EngineHost.RunFrames(1);
		Assert.Equal("接受任务", Teach.instance.curStep.name);
		Assert.Equal("{npc}Welcome to the town, {user}.".Substring(5).Replace("{user}", "me"), talk.GetComponentInChildren<RunTalkDialog>(true).txt_talk.text);

		Tap(talk, "talkEndCell/btn_Go");
		LitJson.JsonData accept = JobsStartTests.ReadCall(link, "Mission.ReceiveMission");
		Assert.Equal("1", accept["mid"].ToString());
		JobsStartTests.Send(link, (string)accept["sig"], "{\"user\":{\"mid\":\"0|1\"},\"user_mission\":{\"id\":1,\"uid\":7,\"mid\":1,\"progress\":0,\"status\":0,\"isReceive\":true}}");
		Assert.True(EngineHost.RunUntil(() => Teach.instance == null, 10f));
		Assert.Equal(4, DataPort.user.data.teachID);
		Assert.False(NpcTalkV2.isOpenIng);
		Assert.Equal("Forge", TextOf(TipOpenFunc.instance.GetComponentInChildren<BtnFuncCell>(), "txt_name"));
		// its close takes once its effect has played (the effect's end event, sent in frames as the start's loop does)
		EngineHost.RunUntil(() => { AnimationEvents.Fire(); return false; }, 1.5f);
		Tap(TipOpenFunc.instance, "OnClickClose");
		Assert.Null(UIViewManager.FindPanel("TipOpenFunc"));
	}

	// For the start's known player (teach step 4, only the role) on base.sql alone, each of the town's four floor
	// buttons opens its view (the artifact, the quests, the main role's page, the heroes' list) and each tab of the view
	// shows its page; the game's code throws nothing, in the taps, the frames or an opening.
	[Fact]
	public void FloorButtonsOpenTheirViewsWhoseTabsSwitch()
	{
		Town(4, 60, 0);
		// what the game's code logs, and what an opening throws, which MainController.OpenUI catches and reports (the report,
		// which throws here without the client's GlobalData, follows it)
		string thrown = null;
		Exception last = null;
		Application.LogCallback logged = (m, stack, type) => { if (type == LogType.Exception) thrown = thrown ?? stack; };
		EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> opening = (s, e) =>
		{
			if (!Environment.StackTrace.Contains("Server.SocketServer.ReportErr")) last = e.Exception;
			else thrown = thrown ?? "reported: " + last;
		};
		Application.logMessageReceived += logged;
		AppDomain.CurrentDomain.FirstChanceException += opening;
		undo.Add(() => { Application.logMessageReceived -= logged; AppDomain.CurrentDomain.FirstChanceException -= opening; });
		void Press(Component c, string path)
		{
			try { Tap(c, path); }
			finally { Assert.True(thrown == null, "the game's code threw: " + thrown); }
		}
		UIView Floor(int tab, string view)
		{
			Press(MainController.instance, "Tab" + tab);
			Assert.True(EngineHost.RunUntil(() => UIViewManager.FindPanel(view)?.IsShow == true, 10f), view + " is not shown");
			return UIViewManager.FindPanel(view);
		}
		bool Shows(UIView view, Type page) => view.GetComponentInChildren(page, true).gameObject.activeInHierarchy;

		// the artifact's activation and property tabs (its soul and wish tabs are hidden in this build): none owned, the
		// activation tab is greyed and takes no tap
		UIView artifact = Floor(0, "SuperEquip");
		Answer("Artifact.init", "{}");
		Assert.False(artifact.transform.Find("hideTab/btnTabs1").GetComponent<UnityEngine.UI.Button>().enabled);
		Press(artifact, "tabController/btnTabs0");
		Assert.True(Shows(artifact, typeof(SuperEquipPropertyInfo)));
		// the quests' daily and main pages
		UIView quests = Floor(1, "Mission");
		Press(quests, "OnClickDaily");
		Assert.True(quests.transform.Find("dayMissionObj").gameObject.activeSelf);
		Press(quests, "OnClickMission");
		Assert.False(quests.transform.Find("dayMissionObj").gameObject.activeSelf);
		// the role's equipment, skill and property pages
		UIView role = Floor(2, "HeroUpgradeMainRole");
		Press(role, "tabController/btnTabs1");
		Assert.True(Shows(role, typeof(HeroEquipController)));
		Press(role, "tabController/btnTabs2");
		Assert.True(Shows(role, typeof(HeroSkillControllerMainRole)) && !Shows(role, typeof(HeroEquipController)));
		Press(role, "tabController/btnTabs0");
		Assert.True(Shows(role, typeof(HeroPropertyController_MainRole)) && !Shows(role, typeof(HeroSkillControllerMainRole)));
		// the heroes' list (none but the role, which it does not list)
		Floor(3, "HeroPet");
		Assert.True(thrown == null, "the game's code threw: " + thrown);
	}
}
