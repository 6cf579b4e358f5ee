// Stages from the town to the fight through the player's taps: each test opens its panel by
// name as the town button does (PanelHost), presses the Buttons that the panel table (start/Panels.cs) ties, reads the
// call sent, hands the reply, and reads the result off the panel or the battle it loads.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Battle;
using LitJson;
using UnityEngine;
using Xunit;
using static PanelHost;

[Collection("Engine")]
public class TapsStages : System.IDisposable
{
	PanelHost host;

	void Host(params object[][] rows)
	{
		host = new PanelHost(rows);
	}

	public void Dispose()
	{
		try { host?.Dispose(); }
		finally { TapsContests.Leave(); if (battles) Unload(login); }
	}

	/// <summary>What Battles(host) registered goes with the test: the battle's loads, the manager's singleton, the
	/// cover's update; the player's sign-in as it was.</summary>
	internal static void Unload(bool login)
	{
		BattleTests.ClearLoads();
		SingletonInstance.SetValue(null, null);
		AssetBundles.AssetBundleUpdate.BundleRequestList = null;
		Sizes.SetValue(null, null);
		AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		LoadManager.IsLoadLoadManagerAsset = false;
		VelvaRaSDK.isLogin = login;
		EngineHost.Reset();
	}

	bool battles, login;
	static readonly FieldInfo SingletonInstance = typeof(M.BaseISingleton<InGameManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
	static readonly FieldInfo Sizes = typeof(AssetBundles.AssetBundleUpdate).GetField("assetSizeDict", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>A battle's loads for this test (Battles(host)), gone with it.</summary>
	void Battles()
	{
		battles = true;
		login = Battles(host);
	}

	/// <summary>What the start registers for a battle (Assets.Battle, Fight.Register, the fight scenes of Scenes) and what the
	/// cover's update leaves (the cdn's manifest and sizes read, its bundles in the cache, LoadManager with its load screens);
	/// the cover's objects are kept across the battle's scene load, as the cover keeps them; the player's sign-in as it was
	/// is returned.</summary>
	internal static bool Battles(PanelHost host)
	{
		// the player signed in, as in the town
		bool login = VelvaRaSDK.isLogin;
		VelvaRaSDK.isLogin = true;
		Assets.Battle();
		Fight.Register();
		foreach (string fight in new[] { "Scene_Fight_1", "Scene_Fight_tower", "Scene_Fight_pk", "Scene_Fight_3" })
			EngineHost.RegisterScene(fight, -1, Fight.Scene);
		BattleTests.Cached();
		Sizes.SetValue(null, System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(BattleTests.Root("stubs/GameServer/cdn/assetbundleinfo"))));
		AssetBundles.AssetBundleUpdate.BundleRequestList = new AssetBundles.BundleRequestListScriptableObject[0];
		AssetBundles.AssetBundleManager.LoadedAssetBundles["loadmanager/resources"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("loadmanager/resources"));
		LoadManager.IsLoadLoadManagerAsset = true;
		LoadManager.CreateInstance(false);
		foreach (var kept in new Component[] { Object.FindObjectOfType<VersionInit>(), Object.FindObjectOfType<GameStartConfig>(), Object.FindObjectOfType<VelvaRaSDK>(),
			Object.FindObjectOfType<DB.DBManager>() })
			Object.DontDestroyOnLoad(kept.gameObject);
		return login;
	}

	/// <summary>The battle that the fight reply started, loaded to its start: its manager made, its states stepped from
	/// Initialize to Start.</summary>
	static void Loaded()
	{
		Assert.True(GameInfo.isLoadFight);
		string log = string.Empty;
		Application.LogCallback watch = (m, st, type) => { if (type == LogType.Exception || type == LogType.Error) log += m + "\n" + st + "\n"; };
		Application.logMessageReceived += watch;
		bool loaded = EngineHost.RunUntil(() => InGameManager.IsValid() && InGameManager.I.m_StateManager != null
			&& InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.START, 30f);
		Application.logMessageReceived -= watch;
		Assert.True(loaded, "the battle did not load (" + (InGameManager.IsValid() ? InGameManager.I.m_StateManager?.CurrentStateNo.ToString() : "no manager")
			+ "; roles " + string.Join(",", GameInfo.listRoleStartData.Values.Select(v => v.abKey)) + ")\n" + log);
	}

	// The player with stage 1011 of base.sql (chapter 1, the last of its chapter) reached, plays left as given, from the
	// town's login (PanelHost.TownLogin).
	static void Stage(int plays)
	{
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":5,\"vip\":0,\"action\":20,\"spar\":100},\"user_pet\":" + RolePets + "," + TownLogin(7) + ","
			+ "\"user_copy\":{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":0,\"num\":" + plays + ",\"resetNum\":0,\"starMissionStatus\":\"1,1,0\"}}");
	}

	// The town's stage button opens the chapter map, whose select-map button shows the chapter overview (closed as
	// the back key does); its chapter shows the chapter's stages, a stage the ready panel, and its fight button asks to
	// fight the stage; the reply loads the stage's battle.
	[Fact]
	public void MapStageOpensTheReadyPanelWhoseFightLoadsTheStagesBattle()
	{
		Host();
		Stage(3);
		host.Texts("43021", "left ");
		host.Open("CopySelect");
		Copy map = Panel<Copy>("CopySelect");
		Tap(map, "onClickSelectMap");
		UIView overview = UIViewManager.FindPanel("SelectMap");
		Assert.True(overview.IsShow && overview.GetComponent<CopySelectMap>() != null);
		Tap(overview, "btnClose");
		Assert.False(UIViewManager.FindPanel("SelectMap")?.IsShow ?? false);

		Tap(map.GetComponentInChildren<Cell_CopyMap2D>());
		Cell_CopyInfoItem stage = Assert.Single(map.GetComponentsInChildren<Cell_CopyInfoItem>());
		Tap(stage);
		Panel_ReadyFight ready = Panel<Panel_ReadyFight>("ReadyFight");
		Assert.Equal("left 3", TextOf(ready, "txt_sweep"));

		Tap(ready, "btnFight");
		Assert.Equal(1011, (int)host.Sent("Copy.goFight")["cid"]);

		Battles();
		host.Reply("{\"halfAward\":\"i_3:1&g_1:10\",\"FT\":0}");
		Loaded();
		Assert.Equal(new[] { "i_3:1", "g_1:10" }, GameInfo.listAwards);
		Assert.Equal(FightStartTypeEnum.Common, GameInfo.fightSType.type);
		Assert.Equal(1011, GameInfo.fightSType.fightStartCommon.id);
	}

	// A jump to an elite chapter the player has not reached (a mission's go, MissionListController's ccid jump)
	// shows the elite chapter's lock and opens no stage list.
	[Fact]
	public void JumpToAnEliteChapterNotReachedShowsItsLock()
	{
		Host(TestDatabase.Row("INSERT INTO base_copy (id, name, chapterName, type, part, pass, nextPass, fightID, starMission, scene) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
			2011, "Elite battle", "Chapter 1", Base_copy.TYPE_ELITE, 1, 1, 0, 1011, "1", "Scene_Fight_1"));
		Stage(3);
		PanelHost.Before("{\"user\":{\"teachID\":100}}");
		host.Texts("43012", "elite locked");
		host.Open("CopySelect", new Vo_CopySelect(new OrderCopyVo { id_chapter = 1, partType = Base_copy.TYPE_ELITE }));
		Assert.Equal("elite locked", (string)Kit.Get(DataPort.tip, "_lastContent"));
		Assert.False(UIViewManager.FindPanel("Panel_CopyList")?.IsShow ?? false);
	}

	// With no plays left the ready panel offers more (AddChallenge): its price and the buys left asked in the
	// dialog, the buy sent, the plays of the reply kept. (Here the panels and the tips share the front canvas, so the
	// dialog takes the ready panel's place.)
	[Fact]
	public void NoPlaysLeftOffersMoreAndBuysThem()
	{
		Host(TestDatabase.Row("UPDATE base_vip SET resetEliteT = ? WHERE lv = ?", 2, 0));
		Stage(0);
		host.Texts("171", "{0} spar, {1} left");
		host.Open("ReadyFight", new Vo_CellCopy(DataPort.copy.GetSection(1011)));
		Panel_ReadyFight ready = Panel<Panel_ReadyFight>("ReadyFight");

		Tap(ready, "btnAddNum");
		TipDialog dialog = Panel<TipDialog>("TipDialog");
		Assert.Equal("20 spar, 2 left", TextOf(dialog, "txtContent"));
		Tap(dialog, "btnEnter");
		Assert.Equal(1011, (int)host.Sent("Copy.AddChallengeNum")["cid"]);

		host.Reply("{\"user_copy\":{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":0,\"num\":5,\"resetNum\":1,\"starMissionStatus\":\"1,1,0\"}}");
		Assert.Equal(5, DataPort.copy.GetSection(1011).num);
	}

	// A chapter's star box that its stars reach gives its prize: the box chosen, its prize asked for, the box opened.
	[Fact]
	public void ChaptersStarBoxGivesItsPrize()
	{
		Host(TestDatabase.Row("INSERT INTO base_area_starbox (id, chapter, copyType, star, prizes) VALUES (?, ?, ?, ?, ?)", 1, 1, 1, 2, "i_3:1"),
			TestDatabase.Row("INSERT INTO base_area_starbox (id, chapter, copyType, star, prizes) VALUES (?, ?, ?, ?, ?)", 2, 1, 1, 3, "i_3:2"));
		Stage(3);
		host.Open("CopySelect");
		Copy map = Panel<Copy>("CopySelect");
		Tap(map.GetComponentInChildren<Cell_CopyMap2D>());
		CopyBox boxes = map.GetComponentInChildren<CopyBox>();
		Assert.True(boxes.transform.Find("fxOpens0").gameObject.activeSelf);
		Assert.False(boxes.transform.Find("fxOpens1").gameObject.activeSelf);

		Tap(boxes, "boxs0");
		Tap(boxes, "btn");
		JsonData sent = host.Sent("Copy.GetBoxPrize");
		Assert.Equal(1, (int)sent["index"]);
		Assert.Equal(1, (int)sent["chapter"]);

		host.Reply("{\"ok\":1,\"award\":\"i_3:1\",\"user_star_box\":{\"id\":1,\"uid\":7,\"chapter\":1,\"copyType\":1,\"openBox\":\"1,0\"}}");
		Assert.False(boxes.transform.Find("fxOpens0").gameObject.activeSelf);
		Assert.False(boxes.transform.Find("panel").gameObject.activeSelf);
	}

	// The sweep of a stage with no plays left shows what it lacks and its price in the sweep's tip, whose buy sweeps.
	[Fact]
	public void SweepWithNoPlaysLeftBuysThemInItsTip()
	{
		Host(TestDatabase.Row("UPDATE base_vip SET resetEliteT = ? WHERE lv = ?", 2, 0));
		Stage(0);
		PanelHost.Before("{\"serverTime\":100}");
		host.Open("Raids", DataPort.copy.GetSection(1011));

		Tap(Panel<Raids>("Raids"), "BtnRaids1");
		RaidsTip tip = Panel<RaidsTip>("RaidsTip");
		Assert.Equal("x20", TextOf(tip, "txt_spar"));
		Tap(tip, "onClickBuy");
		Assert.Equal(1011, (int)host.Sent("Raids.StartRaids")["cid"]);
	}

	// An event stage of the part (its kind), fighting base_fight 1011 of base.sql (base.sql holds the first of kinds 1-4),
	// and the player from the town's login (PanelHost.TownLogin: the kinds' plays, the first stage of each not fought yet, the
	// bay's record that the event panel's bay cell reads), with the stage's record passed with three stars.
	static object[] EventStageRow(int id, int part)
	{
		return TestDatabase.Row("INSERT INTO base_copyactivity (id, name, part, pass, nextPass, openLv, needAction, fightID, starMission, info, awardShow, scene) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
			id, "stage" + id, part, 1, 0, 1, 6, 1011, "1", "power:900", "i_3:1", "Scene_Fight_1");
	}

	static void EventPlayer()
	{
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":5,\"vip\":0,\"action\":20},\"user_pet\":" + RolePets + "," + TownLogin(7) + "}");
	}

	static void EventStage(int id, int part)
	{
		EventPlayer();
		PanelHost.Before("{\"user_copyActivity\":{\"id\":1,\"uid\":7,\"copyID\":" + id + ",\"chapter\":" + part + ",\"copyType\":1,\"share\":\"0,0\",\"isPass\":1,\"isFirst\":0,\"num\":3,\"resetNum\":0,\"starMissionStatus\":\"1,1,1\"}}");
	}

	/// <summary>From the event panel: the kind's entry, its list's stage, the ready panel's fight button; the fight asked for.</summary>
	void FightEventStage(int id, int entry)
	{
		host.Open("CopyActivPanel");
		Tap(Panel<Panel_CopyActiv>("CopyActivPanel"), "Objs" + entry);
		Tap(Assert.Single(Panel<Panel_CopyActivList>("CopyActivList").GetComponentsInChildren<Cell_CopyActivInfoItem>()));
		Panel_ReadyFightAct ready = Panel<Panel_ReadyFightAct>("ReadyFightActiv");
		Assert.Equal("6", TextOf(ready, "txt_action"));
		Tap(ready, "btnFight");
		Assert.Equal(id, (int)host.Sent("CopyActivity.goFight")["cid"]);
	}

	// An event stage chosen from the event panel and its kind's list is fought from its ready panel: the reply
	// loads the stage's battle as an event stage.
	[Fact]
	public void EventStageFromTheEventPanelLoadsItsBattle()
	{
		Host();
		EventPlayer();
		FightEventStage(101, 0);

		Battles();
		host.Reply("{\"halfAward\":\"i_3:1\"}");
		Loaded();
		Assert.Equal(FightStartTypeEnum.Common, GameInfo.fightSType.type);
		Assert.True(GameInfo.fightSType.fightStartCommon.isAct);
		Assert.Equal(101, GameInfo.fightSType.fightStartCommon.id);
	}

	// The rune tower is the event stages' fifth kind: its stage's fight loads as a tower defense.
	[Fact]
	public void RuneTowerStageLoadsATowerDefense()
	{
		// its fight: the waves, and the energy ball that comes at the times of its special
		Host(EventStageRow(501, 5), TestDatabase.Row("UPDATE base_copyactivity SET fightID = ? WHERE id = ?", 5011, 501),
			TestDatabase.Row("INSERT INTO base_fight (id, data) VALUES (?, ?)", 5011, "{\"wave\":[{\"enemys\":[{\"eid\":101,\"isEnemy\":1,\"num\":1,\"delay\":0}]}],"
				+ "\"special\":[{\"eid\":101,\"isEnemy\":1,\"num\":1,\"delay\":0,\"timeAppear\":\"5,5,5\"}]}"));
		EventStage(501, 5);
		FightEventStage(501, 4);

		Battles();
		host.Reply("{\"halfAward\":\"\"}");
		Loaded();
		Assert.True(GameInfo.fightSType.isTowerRune);
		Assert.Equal(501, ((FightStartTowerRune)GameInfo.fightSType.fightStartType).id);
		Assert.NotNull(Object.FindObjectOfType<FightTypeTowerRune>());
	}

	// A three-star wild boar stage (base.sql's 401), reached from the event panel's boar entry, is swept with its
	// cell's button at VIP 0 (given the sweep, which base.sql's level 0 lacks): the stage sent, its awards but the team's
	// exp shown in the bag tip's award cells, the plays left of the reply shown.
	[Fact]
	public void BoarSweepShowsItsAwardsInTheBagTip()
	{
		Host(TestDatabase.Row("UPDATE base_vip SET pigClean = ? WHERE lv = ?", 1, 0));
		EventStage(401, 4);
		host.Texts("24001", "{0} left");
		host.Open("CopyActivPanel");
		Tap(Panel<Panel_CopyActiv>("CopyActivPanel"), "Objs3");
		Panel_CopyActivList_boar list = Panel<Panel_CopyActivList_boar>("CopyActivList_boar");

		Tap(Assert.Single(list.GetComponentsInChildren<Cell_CopyActivInfoItem_boar>()), "btn_clean");
		JsonData sent = host.Sent("CopyActivity.sweep_boar");
		Assert.Equal(401, (int)sent["cid"]);
		Assert.Equal(3, (int)sent["star"]);

		host.Reply("{\"addWards\":\"pexp_1|50,i_3|2,g_1|100\",\"user_copyActNum\":{\"id\":1,\"uid\":7,\"chapter\":4,\"num\":1}}");
		Assert.Equal(2, Panel<TipInBag>("TipInBag").GetComponentsInChildren<CommonCell>().Length);
		Assert.Equal("1 left", TextOf(list, "txt_num"));
	}

	// The gem mine's record: sixteen cells of the types and states given (first cell first, the rest plain items not dug),
	// the bosses killed and the boss box taken or not.
	static string Mine(string firstType, string firstStatus, int num, int isBox = 0)
	{
		string rest = string.Concat(System.Linq.Enumerable.Repeat(",0", 15));
		return "{\"uid\":7,\"copyID\":1,\"type\":\"" + firstType + rest.Replace("0", "1") + "\",\"status\":\"" + firstStatus + rest + "\",\"num\":" + num + ","
			+ "\"award\":\"" + string.Join(",", System.Linq.Enumerable.Repeat("i_3:1", 16)) + "\",\"fight\":\"" + string.Join(",", System.Linq.Enumerable.Repeat("1011:101", 16)) + "\","
			+ "\"isBox\":" + isBox + ",\"isPass\":0,\"isDouble\":0,\"refresh\":0,\"datetime\":1700000000000,\"buytimes\":0,\"dig_time\":0}";
	}

	// A tap on a cell of the gem mine digs it: the cell sent, and once the reply is in and the dig has played
	// the cell shows its award; with its bosses killed, the boss box's popup gives the box's award, taken with the reply.
	[Fact]
	public void GemMineCellIsDugAndTheBossBoxGivesItsPrize()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gold\":100}," + TownLogin(7) + "}");
		host.Open("CopyActiv_dig");
		host.Sent("CopyActivityDig.initCopyActivity");
		host.Reply("{\"user_copyActivityDig\":" + Mine("1", "0", 15) + "}");
		Panel_CopyActiv_dig mine = Panel<Panel_CopyActiv_dig>("CopyActiv_dig");
		Cell_CopyActiv_dig cell = mine.listCopy[0];
		Assert.True(cell.transform.Find("noDigBG").gameObject.activeSelf);

		Tap(cell);
		JsonData sent = host.Sent("CopyActivityDig.goFight");
		Assert.Equal(1, (int)sent["copyID"]);
		Assert.Equal(0, (int)sent["index"]);

		host.Reply("{\"ok\":1,\"index\":0,\"user_copyActivityDig\":" + Mine("1", "2", 15) + "}");
		Assert.True(EngineHost.RunUntil(() => !cell.isPlay && cell.transform.Find("status").gameObject.activeSelf, 3f));
		Assert.False(cell.transform.Find("noDigBG").gameObject.activeSelf);
		Assert.Equal("2", DataPort.copyDig.userVo.statusArr[0]);

		Tap(mine, "box");
		Transform popup = mine.transform.Find("BoxShow");
		Assert.True(popup.gameObject.activeSelf);
		Tap(mine, "btn_prize");
		Assert.Equal(1, (int)host.Sent("CopyActivityDig.GetBoxPrize")["copyID"]);
		host.Reply("{\"ok\":1,\"award\":\"i_3:2\",\"user_copyActivityDig\":" + Mine("1", "2", 15, 1) + "}");
		Assert.False(popup.gameObject.activeSelf);
		Assert.False(mine.transform.Find("btn_prize").GetComponent<UnityEngine.UI.Button>().interactable);
	}

	// The player past layer 5 of base.sql's tower (five layers a part) with a sweep left.
	void OpenTower(string pets = RolePets)
	{
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30}," + TownLogin(7) + ",\"user_pet\":" + pets + ","
			+ "\"user_copyActivity_tower\":{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":7,\"isPass\":false,\"fightPro\":\"\"},"
			+ "\"user_tower\":{\"id\":2,\"uid\":7,\"layer\":6,\"rank\":9,\"num\":1,\"part\":1,\"oldpart\":1}}");
		host.Open("TowerPanel");
		host.Sent("Tower.Open");
		host.Reply("{\"friendlist\":[]}");
	}

	// The tower's sweep button sweeps the parts passed; the reply's boxes show in their tip, where a tapped chest
	// opens on its award and the open button opens them all.
	[Fact]
	public void TowerSweepShowsItsBoxesThatOpen()
	{
		Host();
		host.Texts("27038", "close");
		OpenTower();
		TowerPanel tower = Panel<TowerPanel>("TowerPanel");

		Tap(tower, "btnRaid");
		host.Sent("Tower.Raids");
		host.Reply("{\"boxaward\":\"i_3:1,i_3:2\"}");
		TowerUI.TipTowerOpenBox boxes = Panel<TowerUI.TipTowerOpenBox>("TipTowerOpenBox");
		TowerUI.TowerCell_BoxRes[] chests = boxes.GetComponentsInChildren<TowerUI.TowerCell_BoxRes>();
		Assert.Equal(2, chests.Length);

		// the chest's open animation plays in frames that send its events, as the start's loop does
		Transform award = chests[1].transform.Find("cont");
		Assert.False(award.gameObject.activeSelf);
		Tap(chests[1]);
		Assert.True(EngineHost.RunUntil(() => { AnimationEvents.Fire(); return award.gameObject.activeSelf; }, 3f));
		Assert.Equal("honor", award.GetComponentInChildren<CommonCell>().Data.name);
		Tap(boxes, "btnOpen");
		Assert.Equal("close", TextOf(boxes, "txt_btnOpen"));
	}

	// Climbing the tower opens its formation, whose fight button asks to fight the player's layer with the heroes
	// placed; the reply loads the tower's battle with the three, each in the art of its phase under the build's
	// petPhaseType (phase 1: the swordsman's "1001_1").
	[Fact]
	public void TowerClimbOpensTheFormationWhoseFightLoadsTheLayersBattle()
	{
		// two heroes as the swordsman (base_pet 1001 of base.sql) fights, placed in the tower's team with the main role
		var rows = new List<object[]>();
		foreach (int hero in new[] { 2001, 2002 })
			rows.Add(TestDatabase.Row("INSERT INTO base_pet (id, quality, career, name, urlSwf, isshow, ai, hp, attack, pDef, mDef, mov, viewDis, focusDis, attacks, skill, property_up) "
				+ "SELECT ?, quality, career, name, urlSwf, isshow, ai, hp, attack, pDef, mDef, mov, viewDis, focusDis, attacks, skill, property_up FROM base_pet WHERE id = 1001", hero));
		Host(rows.ToArray());
		OpenTower("[" + string.Join(",", new[] { 1001, 2001, 2002 }.Select((pid, i) =>
			"{\"id\":" + (i + 1) + ",\"uid\":7,\"pid\":" + pid + ",\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":" + (i == 0 ? 1 : 0) + ",\"positionTower\":" + (i + 1) + "}")) + "]");
		Tap(Panel<TowerPanel>("TowerPanel"), "OnClickFight");
		TowerUI.TowerFormation formation = Panel<TowerUI.TowerFormation>("TowerFormation");

		Tap(formation, "btnFight");
		JsonData sent = host.Sent("Tower.StartFight");
		Assert.Equal(1, (int)sent["towerid"]);
		Assert.Equal(new[] { 1001, 2001, 2002 }, new[] { "1", "2", "3" }.Select(p => (int)sent[p]["pid"]).OrderBy(p => p));

		Battles();
		host.Reply("{\"user_copyActivity_tower\":{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":7,\"isPass\":false,\"fightPro\":\"\"}}");
		Loaded();
		Assert.Equal(FightStartTypeEnum.Tower, GameInfo.fightSType.type);
		Assert.Equal(1, GameInfo.fightSType.fightStartTower.towerid);
		Assert.Equal(3, GameInfo.listRole.Count(r => r.name == "1001_1"));
	}

	// The land of despair's reached stage is fought with its info's fight button (past the day's first
	// confirmation of the team): the stage asked for with the team placed for despair, and the reply loads the despair
	// battle.
	[Fact]
	public void DespairStageFightLoadsItsBattle()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"despairid\":0,\"timeLogin\":1000}," + TownLogin(7) + ","
			+ "\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1,\"positiondesp\":1}]}");
		PlayerPrefs.DeleteKey("7despair");
		host.Open("TowerDespair");
		host.Sent("GuildMercenary.getMercList");
		host.Reply("{}");

		Tap(Panel<TowerDespair>("TowerDespair"), "infoView/btnFight");
		Tap(Panel<TipDialog>("TipDialog"), "btnEnter");
		Assert.Equal(11, (int)host.Sent("Despair.startFight")["cid"]);

		Battles();
		host.Reply("{}");
		Loaded();
		Assert.True(GameInfo.fightSType.isDespair);
		Assert.Equal(11, ((FightStartCommon)GameInfo.fightSType.fightStartType).id);
	}

	// The reached stage's format button shows the stage's formation in the land of despair's place; its close
	// shows the land of despair again.
	[Fact]
	public void DespairStageFormatShowsItsFormation()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"despairid\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		TapsContests.Town();
		host.Open("TowerDespair");
		host.Sent("GuildMercenary.getMercList");
		host.Reply("{}");

		Tap(Panel<TowerDespair>("TowerDespair"), "infoView/btnFormat");
		TowerD.TowerDespairFormat format = Panel<TowerD.TowerDespairFormat>("TowerDespairFormat");
		Assert.Equal("Despair 1-1-1", TextOf(format, "txt_TowerTitle"));
		Tap(format, "onClickClose");
		Assert.True(Panel<TowerDespair>("TowerDespair").gameObject.activeInHierarchy);
	}

	// The formation's mercenary button, for a guild member who hires none himself (the guild's list holds no
	// record of his), lists the guild's mercenaries, each cell a mercenary's own name, the stronger first; a tap on one
	// tells him he has no hire left.
	[Fact]
	public void DespairFormationListsTheGuildsMercenaries()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"despairid\":0,\"gid\":3}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		host.Open("TowerDespair");
		host.Sent("GuildMercenary.getMercList");
		host.Reply("{\"user_guild_mercenary\":[{\"id\":1,\"gid\":3,\"uid\":8,\"name\":\"A\",\"pid\":1001,\"lv\":1,\"fight\":100},"
			+ "{\"id\":2,\"gid\":3,\"uid\":9,\"name\":\"B\",\"pid\":1001,\"lv\":1,\"fight\":200}]}");

		Tap(Panel<TowerDespair>("TowerDespair"), "infoView/btnFormat");
		TowerD.TowerDespairFormat format = Panel<TowerD.TowerDespairFormat>("TowerDespairFormat");
		Tap(format, "btnSoldiers");
		EngineHost.RunFrames(1);
		Assert.Equal(new[] { "B", "A" }, System.Array.ConvertAll(Shown<TowerD.TowerDCellPet>(format), c => TextOf(c, "txt_name")));
		host.Texts("52025", "no hire left");
		Tap(Shown<TowerD.TowerDCellPet>(format)[0].GetComponentInChildren<CommonCell>());
		Assert.Equal("no hire left", TextOf(Panel<TipSys>("TipSys"), "txtContent"));
	}

	// A wild boar stage's cell opens its ready panel, whose fight button asks for the stage with the boar team;
	// the reply loads the stage's battle.
	[Fact]
	public void BoarStageFightLoadsItsBattle()
	{
		// base.sql's 401, which recommends the swordsman
		Host();
		EventStage(401, 4);
		PanelHost.Before("{\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1,\"positionPig\":1}]}");
		host.Open("CopyActivList_boar", DataPort.copyAct.GetCopyNumBuyChapter(4));
		Tap(Assert.Single(Panel<Panel_CopyActivList_boar>("CopyActivList_boar").GetComponentsInChildren<Cell_CopyActivInfoItem_boar>()));

		Tap(Panel<Panel_ReadyFightAct_boar>("ReadyFightActivBoar"), "btnFight");
		Assert.Equal(401, (int)host.Sent("CopyActivity.goFight")["cid"]);

		Battles();
		host.Reply("{\"halfAward\":\"\"}");
		Loaded();
		Assert.Equal(401, ((FightStartCommon)GameInfo.fightSType.fightStartType).id);
		Assert.Equal(4, ((FightStartCommon)GameInfo.fightSType.fightStartType).part);
	}

	// The gem mine's refresh is weighed against its refresh price (base.sql: a dig 10, a refresh 20), so 15 gold
	// cannot refresh it.
	[Fact]
	public void GemMineRefreshIsWeighedAgainstItsOwnPrice()
	{
		Host();
		host.Texts("29014", "no gold");
		PanelHost.Before("{\"user\":{\"uid\":7,\"gold\":15}," + TownLogin(7) + "}");
		host.Open("CopyActiv_dig");
		host.Sent("CopyActivityDig.initCopyActivity");
		host.Reply("{\"user_copyActivityDig\":" + Mine("0", "0", 4) + "}");

		Tap(Panel<Panel_CopyActiv_dig>("CopyActiv_dig"), "OnClickRefresh");
		Assert.Equal("no gold", (string)Kit.Get(DataPort.tip, "_lastContent"));
	}

	// A boss cell of the gem mine, once dug open, is fought with a tap: the cell's fight loads as a mine's battle.
	[Fact]
	public void GemMineBossCellLoadsItsBattle()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":5,\"gold\":100}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		host.Open("CopyActiv_dig");
		host.Sent("CopyActivityDig.initCopyActivity");
		host.Reply("{\"user_copyActivityDig\":" + Mine("3", "1", 4) + "}");

		Battles();
		Tap(Panel<Panel_CopyActiv_dig>("CopyActiv_dig").listCopy[0]);
		Loaded();
		Assert.Equal(FightStartTypeEnum.Mine, GameInfo.fightSType.type);
		Assert.Equal(0, GameInfo.fightSType.fightStartMine.index);
	}
}
