// Contests and side places through the player's taps: each test opens its panel (or place) as the
// town does, presses its tied Buttons (PanelHost.Tap), hands the server's replies (PanelHost) and reads the result off
// the panel, the call sent or the state the program changed.
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static PanelHost;
using static TestDatabase;

[Collection("Engine")]
public class TapsContests : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		// the host's last frames before its objects go run what the test left loading with its state there
		try { host?.Dispose(); }
		finally
		{
			Leave();
			if (battles) TapsStages.Unload(login);
		}
	}

	bool battles, login;

	/// <summary>A battle's loads for this test (TapsStages.Battles), gone with it.</summary>
	void Battles()
	{
		battles = true;
		login = TapsStages.Battles(host);
	}

	/// <summary>The town's UI scene (start/Town.cs: MainController with its containers, the farm's button and menu) and
	/// the places (start/Places.cs) as the start registers them, LoadManager's progress screens loaded as the download
	/// leaves them and the database kept across scenes, as the program keeps it; the town's UI loaded.</summary>
	internal static void Town()
	{
		// the day's start of the login reply (the test's login holds the rest of what the town reads, PanelHost.TownLogin)
		PanelHost.Before("{\"dayZero\":1750000000}");
		Loading();
		global::Town.Register();
		Places.Register();
		DB.DBManager.CreateDBManager();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Assert.True(EngineHost.RunUntil(() => MainController.instance != null, 10f), "no town");
	}

	/// <summary>LoadManager's progress screens (start/Places.cs), loaded as the download leaves them.</summary>
	static void Loading()
	{
		Places.LoadScreens();
		AssetBundles.AssetBundleManager.LoadedAssetBundles["loadmanager/resources"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("loadmanager/resources"));
		LoadManager.IsLoadLoadManagerAsset = true;
	}

	/// <summary>Back in the town with LoadManager's bundle unloaded, and nothing of a battle a reply started loading (its
	/// progress screen, its bundle loads, the bonds of its teams, which a battle keeps for the next, and
	/// a boss fight's own part, which the battle's close ends) left for the next test.</summary>
	internal static void Leave()
	{
		GameInfo.RestranitData = null;
		if (FightTypeBoss.isValid) FightTypeBoss.I.Destroy();
		BattleTests.ClearLoads();
		MainController.curScene = MainController.CITY;
		MainController.isOpenFarmUI = false;
		Farm.curView = string.Empty;
		AssetBundles.AssetBundleManager.LoadedAssetBundles.Remove("loadmanager/resources");
		LoadManager.UnloadAssetBundle("town/personwalk", true);
		LoadManager.IsLoadLoadManagerAsset = false;
	}

	/// <summary>The text of the last system tip shown (TipPort.ViewSys).</summary>
	static string Tip() => (string)Kit.Get(DataPort.tip, "_lastContent");

	// The world boss's help button lists the friends, one is invited; its fight button readies the fight,
	// whose own fight button asks to fight the boss and loads the battle.
	[Fact]
	public void WorldBossInvitesAFriendAndFightsTheBoss()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"actGet\":\"\",\"actGetTime\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		host.Texts("Activity282", "invited");
		Town();
		host.Open("WorldBoss");
		host.Sent("WorldBoss.init");
		host.Reply("{\"user_worldboss_boss\":1,\"user_worldboss_ranking_list\":[],"
			+ "\"user_worldboss_ranking\":{\"id\":3,\"uid\":7,\"fid\":\"\",\"total\":\"0\",\"hurt\":\"0\",\"times\":1,\"invite\":0,"
			+ "\"friend\":[{\"uid\":7,\"name\":\"me\",\"lv\":5,\"roleId\":1001}]}}");
		WorldBossController boss = Panel<WorldBossController>("WorldBoss");

		Tap(boss, "btnHelp");
		host.Sent("Social.Get");
		host.Reply("{\"friends\":{\"socialFriends\":[{\"uid\":2,\"name\":\"b\",\"fight\":100,\"lv\":9,\"roleId\":1001}]}}");
		WorldBossMyFriendsCell friend = Panel<WorldBossHelp>("WorldBossHelp").GetComponentInChildren<WorldBossMyFriendsCell>();
		Assert.Equal("b", TextOf(friend, "txt_name"));
		Tap(friend, "btnInvite");
		Assert.Equal("2", (string)host.Sent("WorldBoss.invite")["fid"]);
		host.Reply("{}");
		Assert.Equal("invited", Tip());

		Tap(boss, "btnFight");
		WorldBossReadyFight ready = Panel<WorldBossReadyFight>("WorldBossReadyFight");
		Tap(ready, "btnFight");
		host.Sent("WorldBoss.accept_self");
		Battles();
		host.Reply("{}");
		Assert.True(GameInfo.isLoadFight);
		Assert.Equal(FightStartTypeEnum.BossWorld, GameInfo.fightSType.type);
	}

	// With the day's fights used up the boss's fight button only tells so and readies no fight.
	[Fact]
	public void WorldBossWithNoFightsLeftRefusesTheFight()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001}," + TownLogin(7) + "}");
		host.Texts("Activity277", "no fights left");
		host.Open("WorldBoss");
		host.Sent("WorldBoss.init");
		host.Reply("{\"user_worldboss_boss\":1,\"user_worldboss_ranking_list\":[],"
			+ "\"user_worldboss_ranking\":{\"id\":3,\"uid\":7,\"fid\":\"\",\"total\":\"0\",\"hurt\":\"0\",\"times\":3,\"invite\":0,\"friend\":[{\"uid\":7,\"name\":\"me\",\"lv\":5,\"roleId\":1001}]}}");
		Tap(Panel<WorldBossController>("WorldBoss"), "btnFight");
		Assert.Equal("no fights left", Tip());
		Assert.Null(UIViewManager.FindPanel("WorldBossReadyFight"));
	}

	// The arena stands the player's team on its stands; an opponent's challenge button asks to fight that player,
	// and the reply loads the fight, which runs (the build's fetterType NORMAL gives the ladder fight its restraint lists):
	// both teams come in and fight to the end, whose call names the opponent; its reply shows the new rank on the
	// ladder's result screen.
	[Fact]
	public void ArenaChallengeFightsTheOpponentToTheNewRank()
	{
		host = new PanelHost();
		host.Texts("44020", "rank ");
		const string team = "[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1,\"positionLadder\":1}]";
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":1,\"vip\":0,\"name\":\"me\"}," + TownLogin(7) + ",\"user_pet\":" + team + "}");
		Loading();
		host.Open("Ladder");
		host.Sent("Ladder.InitLadder");
		host.Reply("{\"user_ladder\":{\"rank\":50,\"count\":3,\"addCount\":1,\"addCountPrice\":100,\"players\":[{\"uid\":\"1\",\"name\":\"one\",\"rank\":40,\"pets\":" + RolePets + "},"
			+ "{\"uid\":\"2\",\"name\":\"two\",\"rank\":30,\"pets\":" + RolePets + "}]}}");
		LadderController ladder = Panel<LadderController>("Ladder");
		Assert.NotNull(ladder.transform.Find("standS0/" + ladder.GetComponentInChildren<HeroModel>(true)?.name));
		// the team's power: base.sql's role at level 1 (hp 1000, attack 100, defences 20 and 20, rates 1, 0, 0.05, 1.5, 0), each weighted 1
		Assert.Equal("1142", TextOf(ladder, "myFightPower"));
		// its record button lists the reply's fights (the reply a second on: the arena takes a call a second)
		Tap(ladder, "btnBattleRecord");
		host.Sent("Ladder.getRecord");
		host.Reply("{\"serverTime\":1001,\"record\":[{\"id\":1,\"uid\":7,\"time\":900,\"content\":\"1,1001,one,5,900,0,40,0,50\"}]}");
		Assert.Equal("one", TextOf(Panel<LadderFightRecordController>("LadderFightRecord").GetComponentInChildren<LadderFightRecord>(), "playerName"));

		Tap(System.Array.Find(ladder.GetComponentsInChildren<LadderPlayerChallenge>(), c => c.Vo.name == "two"), "buttonChallenge");
		Assert.Equal("2", (string)host.Sent("Ladder.ReadyFight")["puid"]);
		Battles();
		// an opponent of the same power with its own main role at half its strength (coe)
		host.Reply("{\"players\":[{\"uid\":2,\"name\":\"two\",\"fight\":1142,\"coe\":0.5,\"pets\":" + RolePets.Replace("\"uid\":7", "\"uid\":2") + "}],\"halfAward\":\"\"}");
		Assert.Equal(FightStartTypeEnum.Ladder, GameInfo.fightSType.type);
		Assert.True(EngineHost.RunUntil(() => GameInfo.isStartFight, 30f), "the fight did not start");
		RoleBase enemy = Assert.Single(GameInfo.OpponentStageObjects.RoleList);
		Assert.Equal(FightEntrance.MainPlayer.Data.maxHp / 2, enemy.Data.maxHp);
		Assert.True(EngineHost.RunUntil(() => GameInfo.isFightEnd, 150f), "the fight did not end");
		Assert.True(GameInfo.isWin && enemy.Data.hp <= 0);
		host.Sent("W.CL");
		host.Reply("{}");
		JsonData end = host.Sent("Ladder.fightEnd");
		Assert.Equal((2, 1), ((int)end["puid"], (int)end["isWin"]));
		host.Reply("{\"data\":\"50,30,0,badge:5,30\",\"addWards\":\"badge:5\"}");
		FRContentLadder result = Object.FindObjectOfType<FRContentLadder>();
		Assert.Equal("rank 30(<color=red>↑20</color>)", TextOf(result, "txtCurRank"));
		Assert.Equal("5", TextOf(result, "txtHonor"));
	}

	// The event panel's bay entry takes the player into the bay (scene_gulftreasure with its chest controller, the bay's
	// screen over it); its big chest button shows the buy tip, whose buy button asks for the chest rain and closes the
	// tip; the ranking's last-round tab asks for the last round's scores.
	[Fact]
	public void TreasureBayBuysTheChestRainAndShowsTheLastRound()
	{
		// the big chest from VIP 0 on (base.sql's from VIP 1)
		host = new PanelHost(Row("UPDATE base_vip SET goldBoxOpen = ? WHERE lv = ?", 1, 0));
		GulfTreasure bay = Bay();
		Assert.Equal("50", TextOf(bay, "txtTipNeedSpar"));

		Tap(bay, "btnBigChest");
		Tap(bay, "TipBuyChest/btnBuy");
		host.Sent("Chest.Rain");
		host.Reply("{}");
		Assert.False(bay.transform.Find("TipBuyChest").gameObject.activeSelf);

		Tap(bay, "btnRank");
		host.Sent("Chest.CheckNowLog");
		host.Reply("{\"players\":[],\"myRank\":0}");
		GulfTreasureRank rank = Panel<GulfTreasureRank>("GulfTreasureRank");
		Tap(rank, "btnScoreAgo");
		host.Sent("Chest.CheckLastLog");
		host.Reply("{\"players\":[{\"uid\":3,\"name\":\"A\",\"lv\":40,\"fight\":5000,\"integral\":90}],\"myRank\":0}");
		Assert.Equal("A", TextOf(rank.tbView.content.GetComponentInChildren<GulfTreasureRankCell>(), "txtName"));
	}

	/// <summary>The bay entered by the tap on the event hub's bay cell, after the town's load of a player (VIP 0, 3 of the
	/// day's chests opened) with the walking roles of town/personwalk as the start registers them; its panel once the
	/// player's role stands in it.</summary>
	GulfTreasure Bay()
	{
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"vip\":0,\"teachID\":100,\"actGet\":\"\",\"actGetTime\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		PanelHost.Before("{\"user_chest\":{\"id\":7,\"uid\":7,\"integral\":50,\"oldIntegral\":20,\"num\":3}}");
		Town();
		global::Town.Bundles(new[] { "1001" });
		AssetBundles.AssetBundleManager.LoadedAssetBundles["town/personwalk"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("town/personwalk"));
		LoadManager.GetBundleAsset("town/personwalk", string.Empty, o => { });
		host.Open("CopyActivPanel");
		Tap(Panel<Panel_CopyActiv>("CopyActivPanel"), "Objs5");
		Assert.True(EngineHost.RunUntil(() => GulfTreasure.instance != null && GulfTreasureChestContorller.instance != null
			&& DORVILIO.Walk.LocalRoleCreater.singleton?.GetComponentInChildren<PersonModel>() != null, 10f), "no bay");
		return Panel<GulfTreasure>("GulfTreasure");
	}

	// The server's push lays the bay's chests (SR "D@id|cid|x|y|z|fightid|status"); a tap on a chest walks the
	// role to the chest's nearer side, where it locks the chest (Chest.LockBox, at once for a VIP level whose chestTime
	// is 0) and opens it (Chest.OpenBox), whose awards float up.
	[Fact]
	public void TreasureBayTapOnAChestWalksThereAndOpensIt()
	{
		host = new PanelHost(Row("UPDATE base_vip SET chestTime = ? WHERE lv = ?", 0, 0));
		Bay();
		GulfTreasureChest chest = Chests("1|1|3|0|5|0|0")[0];

		TapAt(chest.transform.position + Vector3.up * 0.5f);
		Assert.Equal(1, (int)host.Sent("Chest.LockBox")["id"]);
		Assert.True(Vector3.Distance(chest.openPosLeft.position, DORVILIO.Walk.LocalRoleCreater.singleton.GetComponentInChildren<PersonModel>().transform.position) < 0.5f);
		host.Reply("{\"ok\":1}");
		Assert.Equal(1, (int)host.Sent("Chest.OpenBox")["id"]);
		host.Reply("{\"addWards\":\"action:60\"}");
		Assert.Equal("60", TextOf(UIViewManager.FindPanel("TipUp").GetComponentInChildren<Tip>(), "txtNum"));
	}

	/// <summary>The bay's chests the server's push lays (SR "D@" and the chests, "^" between them), as the socket hands it on.</summary>
	static GulfTreasureChest[] Chests(string chests)
	{
		Server.Net.NetChannels.link.inMessages.Enqueue(JsonMapper.ToObject("{\"0\":8,\"SIG\":\"SR\",\"1\":{\"d\":\"D@" + chests + "\"}}"));
		GulfTreasureChest[] shown = null;
		Assert.True(EngineHost.RunUntil(() => (shown = Object.FindObjectsOfType<GulfTreasureChest>()).Length > 0, 10f), "no chest");
		return shown;
	}

	/// <summary>A tap on the screen where the bay's camera shows this point.</summary>
	static void TapAt(Vector3 point)
	{
		EngineHost.SetMousePosition(ControllerScene.instance.camera.WorldToScreenPoint(point));
		EngineHost.SetKey(KeyCode.Mouse0, true);
		EngineHost.RunFrames(1);
		EngineHost.SetKey(KeyCode.Mouse0, false);
	}

	// A chest being fought over refuses its opening with a tip when the role reaches it; where a VIP level's
	// chestTime (base.sql's level 0: 3 s) runs the progress bar over the role first, a new tap (on the ground) stops the
	// opening: no lock goes out.
	[Fact]
	public void TreasureBayRefusesATakenChestAndANewTapStopsAnOpening()
	{
		host = new PanelHost();
		host.Texts("treasure16", "taken");
		Bay();
		GulfTreasureChest[] chests = Chests("1|1|3|0|5|0|1^2|1|-3|0|5|0|0");
		GulfTreasureChest taken = System.Array.Find(chests, c => c.UserChestCommon.id == 1), free = System.Array.Find(chests, c => c.UserChestCommon.id == 2);

		TapAt(taken.transform.position + Vector3.up * 0.5f);
		Assert.True(EngineHost.RunUntil(() => Tip() == "taken", 10f), "no tip");

		GameObject progress = (GameObject)Kit.Get(GulfTreasureChestContorller.instance, "roleTopProgress");
		TapAt(free.transform.position + Vector3.up * 0.5f);
		Assert.True(EngineHost.RunUntil(() => progress.activeSelf, 10f), "no progress");
		TapAt(new Vector3(0f, 0f, 2f));
		Assert.False(progress.activeSelf);
		EngineHost.RunUntil(() => false, 1.5f);
		Assert.DoesNotContain("Chest.LockBox", Server.SocketServer.getCurrentAPI());
	}

	/// <summary>A team of the cup (FSTeamVo): open, not fought yet, with these heroes.</summary>
	static string Team(string pets) => "{\"hurt\":-1,\"fight\":100,\"open\":1,\"openNum\":0,\"tidE\":0,\"win\":0,\"record\":0,\"pets\":[" + pets + "]}";

	// At the cup's registration the enrol button lists the player's teams; a team's formation button opens the
	// formation of that team of the cup with the heroes not in another team.
	[Fact]
	public void KingOfBattleEnrolmentOpensATeamsFormation()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"actGet\":\"\",\"actGetTime\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		Town();
		host.Open("KingOfBattle");
		host.Sent("FightServers.GetData");
		host.Reply("{\"fs_ready\":{\"state\":1,\"open\":[3,5],\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"enroll\":0,\"noEnroll\":\"False\","
			+ "\"servers\":[],\"team\":[" + Team("1001") + "," + Team("") + "]}}");

		Tap(Panel<KingOfBattleController>("KingOfBattle").GetComponentInChildren<KOBReadyJoinStage>(), "btnComfirm");
		KOBFormationInfoCell[] teams = Panel<KOBFormationInfo>("KOBFormationInfo").tbView.content.GetComponentsInChildren<KOBFormationInfoCell>();
		Assert.Equal(2, teams.Length);
		Tap(teams[1], "btnForamtion");
		ForamtionData formation = (ForamtionData)UIViewPipeline.Get("Formation", false);
		Assert.Equal(FormationType.KINGOFBATTLE, formation.curFormationType);
		Assert.Equal(2, formation.kobFormationData.curTeam);
		Assert.Empty(formation.kobFormationData.listUserPetG);
		Assert.True(UIViewManager.FindPanel("Formation").IsShow);
	}

	/// <summary>A match of the sixteen (UserFsGroup) between two players.</summary>
	static string Match(int id, int uid1, int uid2) => "{\"id\":" + id + ",\"fid\":1,\"round\":16,\"gp\":1,\"record1\":\"\",\"record2\":\"\",\"win\":0,"
		+ "\"uid1\":\"" + uid1 + "\",\"uid2\":\"" + uid2 + "\",\"rid1\":\"1001\",\"rid2\":\"1001\"}";

	/// <summary>A player of the sixteen to bet on (FSUserVo).</summary>
	static string Player(int uid) => "{\"uid\":" + uid + ",\"name\":\"p" + uid + "\",\"serverName\":\"S1\",\"award\":\"\",\"numWin\":0,\"record\":0,\"rid\":\"1001\",\"pets\":[],\"fight\":100,\"ratio\":2}";

	// Before the sixteen fight, the bet button of the sixteen lists its players; three picked and the stake
	// raised once, the confirm button bets on them and the bet is locked. A fought match's record button shows its
	// record, a player's icon his teams.
	[Fact]
	public void KingOfBattleBetsOnThreeOfTheSixteen()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"fsCoin\":100}," + TownLogin(7) + "}");
		host.Texts("54011", "bet", "54030", "betted");
		host.Open("KingOfBattle");
		host.Sent("FightServers.GetData");
		host.Reply("{\"fs_16\":{\"state\":4,\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"curR\":16,\"r16\":[" + Match(1, 11, 12).Replace("\"win\":0", "\"win\":1") + "," + Match(2, 13, 14) + "]}}");

		Tap(Panel<KingOfBattleController>("KingOfBattle").GetComponentInChildren<KOBSixteenBattle>(), "btnRank");
		host.Sent("FightServers.GetBettingData");
		host.Reply("{\"users\":[" + Player(11) + "," + Player(12) + "," + Player(13) + "," + Player(14) + "],\"usersB\":[],\"numBet\":0,\"flagBet\":0,\"betMin\":10,\"betMax\":50,\"betEach\":10}");
		KOBGuessRank guess = Panel<KOBGuessRank>("KOBGuessRank");
		KOBGuessRankCell[] players = guess.tbView.content.GetComponentsInChildren<KOBGuessRankCell>();
		Tap(players[0]);
		Tap(players[2]);
		Tap(players[3]);
		Tap(guess, "btnAdd");
		Tap(guess, "btnComfirm");
		JsonData bet = host.Sent("FightServers.Betting");
		Assert.Equal(new[] { 11, 13, 14 }, new[] { (int)bet["uid1"], (int)bet["uid2"], (int)bet["uid3"] });
		Assert.Equal(20, (int)bet["betting"]);
		host.Reply("{}");
		Assert.Equal("betted", TextOf(guess, "txtBtnComfirm"));
		Assert.False(guess.transform.Find("btnAdd").gameObject.activeSelf);

		KOBSixteenBattleRole match = Panel<KingOfBattleController>("KingOfBattle").GetComponentInChildren<KOBSixteenBattleRole>();
		Tap(match, "btnGanTan");
		Assert.Equal(1, (int)host.Sent("FightServers.GetFightResult")["id"]);
		host.Reply("{\"fs_16record\":{\"win\":1,\"user1\":" + Player(11) + ",\"user2\":" + Player(12) + ",\"team1\":[],\"team2\":[]}}");
		Assert.Equal("p12", TextOf(Panel<KOBBattleResult>("KOBBattleResult"), "txtName1"));
		Tap(match.transform.Find("objRole2").GetComponentInChildren<CommonCell>());
		Assert.Equal("12", (string)host.Sent("FightServers.GetUserInfo")["fid"]);
		host.Reply("{\"fs_userInfo\":{\"user\":" + Player(12) + ",\"team\":[" + Team("1001") + "]}}");
		Assert.Equal("p12", TextOf(Panel<KOBTipUserInfo>("KOBTipUserInfo"), "txtName"));
	}

	// In the sixteen's later rounds the player's match button shows his match: an unfought team of the opponent's
	// has its fight button, which lists the player's teams, whose fight button asks to fight it with that team.
	[Fact]
	public void KingOfBattleMyMatchFightsAnOpponentsTeam()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001}," + TownLogin(7) + ",\"user_pet\":" + RolePets + "}");
		string team = Team("1001").Replace("\"win\":0", "\"win\":-1");
		host.Open("KingOfBattle");
		host.Sent("FightServers.GetData");
		host.Reply("{\"fs_16\":{\"state\":5,\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"curR\":16,\"r16\":[" + Match(1, 12, 7) + "],"
			+ "\"enemyTeam\":[" + team.Replace("{", "{\"uid\":12,") + "]}}");

		Tap(Panel<KingOfBattleController>("KingOfBattle").GetComponentInChildren<KOBSixteenBattle>(), "btnFight");
		Assert.Equal(1, (int)host.Sent("FightServers.GetFightResult")["id"]);
		host.Reply("{\"fs_16record\":{\"win\":0,\"user1\":" + Player(12) + ",\"user2\":" + Player(7) + ",\"team1\":[],\"team2\":[[" + team.Replace("{", "{\"uid\":7,") + "]]}}");
		KOBMyBattle match = Panel<KOBMyBattle>("KOBMyBattle");
		Assert.Equal("p12", TextOf(match, "txtName"));
		Tap(match.transform.Find("kobMyBattleAtkDefTop").GetComponentInChildren<KOBMyBattleAtkDefCell>(), "btnFight");
		Tap(Panel<KOBMyBattleAttack>("KOBMyBattleAttack").tbView.content.GetComponentInChildren<KOBMyBattleAttackCell>(), "btnFight");
		JsonData fight = host.Sent("FightServers.StartFight");
		Assert.Equal((1, 1), ((int)fight["id"], (int)fight["tid"]));
	}

	// At the cup's end the result's bet button shows the result of the bet: the players bet on among the three first.
	[Fact]
	public void KingOfBattleEndShowsTheBetsResult()
	{
		host = new PanelHost();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001}," + TownLogin(7) + "}");
		host.Open("KingOfBattle");
		host.Sent("FightServers.GetData");
		host.Reply("{\"fs_end\":{\"state\":9,\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"users\":[" + Player(11) + "," + Player(12) + "," + Player(13) + "],"
			+ "\"manito\":[\"0\",\"0\",\"0\"],\"usersBet\":[11,13],\"canGet\":0}}");
		Tap(Panel<KingOfBattleController>("KingOfBattle").GetComponentInChildren<KOBResultRank>(), "btnGuessResult");
		KOBTipGuessResult guess = Panel<KOBTipGuessResult>("KOBTipGuessResult");
		Assert.Equal(2, Shown<CommonCell>(guess).Length);
		// each shown bet (11, then 13) wears the success tip, the empty third slot none
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll((GameObject[])Kit.Get(guess, "objTips"), t => t.activeSelf));
	}

	// A player past the first fight opens the monster book: its top panel lists the chapter's reward monsters. A
	// card group whose monsters the player holds is activated by its button: the group goes out, the reply's book is kept,
	// the tip names what was done and the group's cell shows as finished. The book's property button shows the heroes'
	// bonus the group gives, its card button the chapter's monster with the count held, its exchange button the monster of
	// the chapter whose stages are passed; each closes by its button.
	[Fact]
	public void MonsterGroupIsActivatedWithItsTip()
	{
		// base.sql's chapter 1: Group 1 (id 101) of Monster 1; stage 1011 passed, as the zone's login holds it after the first fight
		host = new PanelHost();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"actGet\":\"\",\"actGetTime\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets
			+ ",\"user_copy\":[{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":1,\"num\":98,\"resetNum\":0,\"starMissionStatus\":\"1,1,1\"}]}");
		host.Texts("26009", "activate", "26018", "{0} done", "26045", "no plays");
		Town();
		host.Open("MonsterCard");
		host.Sent("Monster.open");
		host.Reply("{\"user_monster_info\":{\"uid\":7,\"refreshNum\":0,\"copyNum\":0},\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":1,\"num\":2},\"user_monster_copy\":[{\"id\":1,\"cid\":1,\"chapter\":1,\"gid\":\"1:0\",\"award\":\"1\"}]}");
		MonsterCardMain book = Panel<MonsterCardMain>("MonsterCard");
		Assert.Equal(new[] { 1 }, Shown<CommonCell>(book.GetComponentInChildren<MonsterPanelTopCell>()).Select(c => c.Data.baseId));
		MonsterCard.MonsterCard_Cell group = book.tbView.content.GetComponentInChildren<MonsterCard.MonsterCard_Cell>();

		Tap(group, "btn_activ");
		Assert.Equal(101, (int)host.Sent("Monster.upGroup")["groupid"]);
		host.Reply("{\"user_monster_copy\":[{\"id\":1,\"cid\":1,\"chapter\":1,\"gid\":\"1:1\",\"award\":\"1\"}]}");
		Assert.Equal("activate done", Tip());
		group = book.tbView.content.GetComponentInChildren<MonsterCard.MonsterCard_Cell>();
		Assert.True(group.transform.Find("finsh").gameObject.activeSelf);
		Assert.False(group.transform.Find("btn_activ").gameObject.activeSelf);

		Tap(book, "btnProperty");
		MonsterGroupPro property = Panel<MonsterGroupPro>("MonsterGroupPro");
		Assert.Equal("10", TextOf(property, "languageLabel4"));
		Tap(property, "btnClose");
		Tap(book, "btnCard");
		MonsterCardList cards = Panel<MonsterCardList>("MonsterCardList");
		MonsterCard.MonsterCardListCellChild monster = Shown<MonsterCard.MonsterCardListCellChild>(cards.transform)[0];
		Assert.Equal("Monster 1", TextOf(monster, "txt_name"));
		Assert.Equal("2", TextOf(monster, "txt_num"));
		// the monster's icon shows its card, whose decompose button shows its decompose, whose own gives one up
		Tap(monster.GetComponentInChildren<CommonCell>());
		MonsterInfo info = Panel<MonsterInfo>("MonsterInfo");
		Assert.Equal("Monster 1", TextOf(info, "txt_name"));
		Tap(info, "btnDisassembly");
		Tap(Panel<MonsterDisassembly>("MonsterDisassembly"), "btnDisassembly");
		JsonData given = host.Sent("Monster.decompose");
		Assert.Equal((1, 1), ((int)given["mid"], (int)given["num"]));
		host.Reply("{}");
		Tap(cards, "btnClose");
		Tap(book, "btnChange");
		MonsterChange exchange = Panel<MonsterChange>("MonsterChange");
		Assert.Equal("Monster 1", TextOf(Shown<MonsterCard.MonsterChangeCellChild>(exchange.transform)[0], "txt_name"));
		Tap(exchange, "btnClose");
		Assert.False(UIViewManager.FindPanel("MonsterChange")?.IsShow ?? false);

		// the top panel: with no plays its fight only tells so; the refresh asks for the chapter's new rewards (its reply
		// a second on, with the plays regained meanwhile); the fight then asks to fight the copy and loads its battle
		Tap(book, "topCell/btnFight");
		Assert.Equal("no plays", Tip());
		Tap(book, "topCell/btnRefresh");
		Assert.Equal(1, (int)host.Sent("Monster.refreshCopy", true)["chapter"]);
		host.Reply("{\"serverTime\":" + (Singleton.Instance.curServerTime + 1) + ",\"user_monster_info\":{\"uid\":7,\"refreshNum\":1,\"copyNum\":2}}");
		Tap(book, "topCell/btnFight");
		Assert.Equal(1, (int)host.Sent("Monster.startFight", true)["cid"]);
		Battles();
		host.Reply("{}");
		Assert.True(GameInfo.isLoadFight);
		Assert.Equal(FightStartTypeEnum.Monster, GameInfo.fightSType.type);
	}

	// A decompose that leaves fewer cards than were chosen counts only the cards left.
	[Fact]
	public void MonsterDecomposeCountsOnlyTheCardsLeft()
	{
		host = new PanelHost();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30}," + TownLogin(7) + ",\"user_pet\":" + RolePets
			+ ",\"user_copy\":[{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":1,\"num\":98,\"resetNum\":0,\"starMissionStatus\":\"1,1,1\"}]}");
		Town();
		host.Open("MonsterCard");
		host.Sent("Monster.open");
		host.Reply("{\"user_monster_info\":{\"uid\":7,\"refreshNum\":0,\"copyNum\":0},\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":1,\"num\":5},\"user_monster_copy\":[{\"id\":1,\"cid\":1,\"chapter\":1,\"gid\":\"1:0\",\"award\":\"1\"}]}");
		Tap(Panel<MonsterCardMain>("MonsterCard"), "btnCard");
		Tap(Shown<MonsterCard.MonsterCardListCellChild>(Panel<MonsterCardList>("MonsterCardList").transform)[0].GetComponentInChildren<CommonCell>());
		Tap(Panel<MonsterInfo>("MonsterInfo"), "btnDisassembly");
		MonsterDisassembly decompose = Panel<MonsterDisassembly>("MonsterDisassembly");
		for (int i = 0; i < 3; i++)
		{
			Tap(decompose, "btnAdd");
		}
		Tap(decompose, "btnDisassembly");
		Assert.Equal(4, (int)host.Sent("Monster.decompose")["num"]);
		host.Reply("{\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":1,\"num\":1}}");
		Assert.Equal("1", TextOf(decompose, "txt_num"));
	}

	// Where the chapter's activated groups open its sweep (base_monster_copy_pro), the top panel's fight sweeps the
	// copy and shows the sweep's awards.
	[Fact]
	public void MonsterSweepShowsItsAwards()
	{
		host = new PanelHost(TestDatabase.Row("INSERT INTO base_monster_copy_pro (id, chapter, groupNum, openRaids) VALUES (?, ?, ?, ?)", 1, 1, 1, "1"));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30}," + TownLogin(7) + ",\"user_pet\":" + RolePets
			+ ",\"user_copy\":[{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":1,\"num\":98,\"resetNum\":0,\"starMissionStatus\":\"1,1,1\"}]}");
		Town();
		host.Open("MonsterCard");
		host.Sent("Monster.open");
		host.Reply("{\"user_monster_info\":{\"uid\":7,\"refreshNum\":0,\"copyNum\":1},\"user_monster_copy\":[{\"id\":1,\"cid\":1,\"chapter\":1,\"gid\":\"1:1\",\"award\":\"1\"}]}");

		Tap(Panel<MonsterCardMain>("MonsterCard"), "topCell/btnFight");
		Assert.Equal(1, (int)host.Sent("Monster.raidsCopy")["cid"]);
		host.Reply("{\"addWards\":\"i_3:1,i_3:2\"}");
		Assert.Equal(2, Shown<CommonCell>(Panel<TipMonsterAward>("TipMonsterAward")).Length);
	}

	/// <summary>A maid of a player (User_maid): Anna (base_maid 101 of base.sql) at level 1, at home (the player's chosen one: train).</summary>
	static string Maid(int id, int uid) => "{\"id\":" + id + ",\"uid\":" + uid + ",\"mid\":101,\"lv\":1,\"exp\":0,\"goldlv\":0,\"giftlv\":0,\"boxlv\":0,\"train\":" + (uid == 7 ? "true" : "false") + ",\"ET\":0,\"status\":0,"
		+ "\"fightST\":0,\"ouid\":0,\"opponent\":\"\"}";

	// The maid panel's outing shows the other players' maids; its one-key button shows the travel tip, whose
	// button sends the chosen maid out and asks for the map again; a tap on another's maid asks to snatch it and shows
	// the snatch tip, whose fight button fights its owner.
	[Fact]
	public void MaidTravelsAndSnatchesAnothersMaid()
	{
		host = new PanelHost();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"vip\":0,\"maidNum\":0,\"headoffNum\":0}," + TownLogin(7) + ",\"user_pet\":" + RolePets.Replace("\"position\":1", "\"position\":1,\"positionMaid\":1") + ",\"user_maid\":[" + Maid(1, 7) + "]}");
		Loading();
		Assets.Maids();
		host.Load("town/personmaid");
		host.Open("MaidLive2D");
		MaidMain main = Panel<MaidMain>("MaidLive2D");
		Tap(main, "btnMaidOut");
		Assert.Equal(1, (int)host.Sent("Maid.RefreshMaid")["type"]);
		host.Reply("{\"other_info\":[{\"uid\":9,\"name\":\"Bob\"}],\"other_maid\":[" + Maid(5, 9) + "]}");
		PanelMaidOut outing = Panel<PanelMaidOut>("MaidLive2D");

		Tap(outing, "btnOneKey");
		Maid.MaidTipOut travel = Panel<Maid.MaidTipOut>("MaidTipOut");
		Tap(travel, "btnOut");
		Assert.Equal(101, (int)host.Sent("Maid.MaidTravle")["mid"]);
		host.Reply("{}");
		Assert.NotEqual(true, UIViewManager.FindPanel("MaidTipOut")?.IsShow);
		Assert.Equal(0, (int)host.Sent("Maid.RefreshMaid")["type"]);
		host.Reply("{\"other_info\":[{\"uid\":9,\"name\":\"Bob\"}],\"other_maid\":[" + Maid(5, 9) + "]}");

		MaidOutModel bob = outing.transform.Find("contSpines0").GetComponentInChildren<MaidOutModel>();
		Tap(bob);
		Assert.Equal(9, (int)host.Sent("Maid.SnatchMaid")["ouid"]);
		host.Reply("{\"otherUser\":{\"uid\":9,\"name\":\"Bob\",\"lv\":20,\"fight\":500},\"award\":\"10,1,1\"}");
		Tap(Panel<Maid.MaidTipKill>("MaidTipKill"), "btnFight");
		Assert.Equal(9, (int)host.Sent("Maid.MaidFightStart")["ouid"]);
		Battles();
		host.Reply("{\"outnum\":1,\"players\":[{\"uid\":9,\"name\":\"Bob\",\"fight\":500,\"pets\":" + RolePets + "}]}");
		Assert.True(GameInfo.isLoadFight);
		Assert.Equal(FightStartTypeEnum.Maid, GameInfo.fightSType.type);
	}

	// The maid panel's outing, with no other player's maid on its map.
	void Outing()
	{
		Loading();
		Assets.Maids();
		host.Load("town/personmaid");
		host.Open("MaidLive2D");
		Tap(Panel<MaidMain>("MaidLive2D"), "btnMaidOut");
		host.Sent("Maid.RefreshMaid");
		host.Reply("{\"other_info\":[],\"other_maid\":[]}");
	}

	// With the chosen maid back from her outings the outing's get button shows the returned trips' awards.
	[Fact]
	public void MaidBackFromHerOutingsShowsTheirAwards()
	{
		host = new PanelHost();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"vip\":0,\"maidNum\":1,\"headoffNum\":0}," + TownLogin(7) + ",\"user_maid\":[" + Maid(1, 7).Replace("\"ET\":0", "\"ET\":900") + "],"
			+ "\"user_maid_travel\":[{\"id\":1,\"uid\":7,\"num\":1,\"allaward\":\"\",\"award\":\"gold:100,gift:5,i_3:1\",\"name\":\"\",\"snatch\":\"\",\"status\":false}]}");
		Outing();

		Tap(Panel<PanelMaidOut>("MaidLive2D"), "btnGet");
		Assert.Equal("100", TextOf(Panel<Maid.MaidTipOutGet>("MaidTipOutGet"), "txt_gold"));
	}

	// The chosen maid's last trip ends two seconds after the outing shows; the refresh's reply sets the server's
	// time one second past the end (as the heartbeat's reply may), and the outing still asks for the last trip's award.
	[Fact]
	public void MaidOutingAsksTheLastTripsAwardPastItsEnd()
	{
		host = new PanelHost(Row("UPDATE base_vip SET headoff = ? WHERE lv = ?", 1, 0));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"vip\":0,\"maidNum\":1,\"headoffNum\":0}," + TownLogin(7) + ",\"user_maid\":[" + Maid(1, 7).Replace("\"ET\":0", "\"ET\":1002") + "]}");
		Outing();

		Tap(Panel<PanelMaidOut>("MaidLive2D"), "btnRefresh");
		Assert.Equal(0, (int)host.Sent("Maid.RefreshMaid")["type"]);
		host.Reply("{\"serverTime\":1003,\"other_info\":[],\"other_maid\":[]}");
		host.Sent("Maid.OneTimeAward");
	}
}
