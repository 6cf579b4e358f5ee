// The town's screens from their panels: each test opens its panel by name through
// MainController.OpenUI with the prefab of start/Panels.cs, checks the call the panel sends, hands the reply
// to SocketServer's dispatcher as the socket does (PanelHost) and reads the result off the panel.
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PanelHost;

[Collection("Engine")]
public class PanelTests : System.IDisposable
{
	PanelHost host;

	void Host(params object[][] rows)
	{
		host = new PanelHost(rows);
	}

	public void Dispose()
	{
		host?.Dispose();
	}


	// The guild science panel opens on the guild's page, which asks for the guild (Guild.open) and lists the
	// sciences of base_guild_science at the guild's levels.
	[Fact]
	public void GuildScienceListsTheSciencesAtTheGuildsLevels()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gid\":3}," + PanelHost.TownLogin(7) + ",\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"1,0\",\"sexp\":\"4,0\"}}");
		host.Open("GuildScienceList");
		Assert.Equal(string.Empty, (string)host.Sent("Guild.open")["idstr"]);

		host.Reply("{}");
		GuildScienceListController list = PanelHost.Panel<GuildScienceListController>("GuildScienceList");
		GuildScienceCell[] cells = list.tbView.content.GetComponentsInChildren<GuildScienceCell>();
		Assert.Equal(new[] { "Members", "Attendance", "Dice", "Shop price", "Courage" }, System.Array.ConvertAll(cells, c => TextOf(c, "txt_name")));
		Assert.EndsWith("1", TextOf(cells[0], "txt_lv"));
		Assert.Equal("4/300", TextOf(cells[0], "txt_prog"));
	}

	// The tower panel asks for the tower on opening and shows the player's layer and rank; its ranking's box button
	// claims the rank's box, whose award shows in the box tip in the ranking's place.
	[Fact]
	public void TowerAsksForTheTowerAndShowsTheLayerAndRankWhoseBoxIsClaimed()
	{
		// base.sql's layers and ranking boxes (ranks 1-10: a box)
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7}," + PanelHost.TownLogin(7) + ",\"user_copyActivity_tower\":{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":3,\"isPass\":true,\"fightPro\":\"\"},"
			+ "\"user_tower\":{\"id\":2,\"uid\":7,\"layer\":2,\"rank\":9,\"num\":1,\"box\":1,\"isGet\":false}}");
		host.Texts("27017", "layer {0}");
		host.Open("TowerPanel");
		host.Sent("Tower.Open");

		host.Reply("{\"friendlist\":[]}");
		TowerPanel tower = PanelHost.Panel<TowerPanel>("TowerPanel");
		Assert.Equal("layer 3", TextOf(tower, "txt_Layer"));
		Assert.EndsWith("9", TextOf(tower, "txt_rank"));

		Tap(tower, "OnClickRanking");
		host.Sent("Tower.RefreshRank");
		host.Reply("{\"towerlist\":[{\"rank\":9,\"maxLayer\":2,\"fight\":100,\"name\":\"me\",\"lv\":30}]}");
		Tap(PanelHost.Panel<TowerUI.TipTowerRanking>("TipTowerRanking"), "btn_getBox");
		host.Sent("Tower.GetAward");
		host.Reply("{\"boxaward\":\"i_1:10\"}");
		Assert.Null(UIViewManager.FindPanel("TipTowerRanking"));
		Assert.Equal(1, PanelHost.Panel<TowerUI.TipTowerOpenBox>("TipTowerOpenBox").GetComponentsInChildren<TowerUI.TowerCell_BoxRes>().Length);
	}

	// The world boss panel asks for the boss on opening and lists its damage ranking and the player's own row.
	[Fact]
	public void WorldBossListsTheDamageRankingAndMyRow()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001}," + PanelHost.TownLogin(7) + "}");
		host.Open("WorldBoss");
		host.Sent("WorldBoss.init");

		const string team = "\"friend\":[{\"uid\":5,\"name\":\"five\",\"lv\":30,\"roleId\":1001},{\"uid\":8,\"name\":\"eight\",\"lv\":1,\"roleId\":1001},{\"uid\":6,\"name\":\"six\",\"lv\":1,\"roleId\":1001}]";
		host.Reply("{\"user_worldboss_boss\":1,\"user_worldboss_ranking_list\":[{\"id\":1,\"uid\":5,\"fid\":\"6,8\",\"total\":\"1000\",\"hurt\":\"300,200\"," + team + "}],"
			+ "\"user_worldboss_ranking\":{\"id\":3,\"uid\":7,\"fid\":\"\",\"total\":\"0\",\"hurt\":\"0\",\"times\":1,\"invite\":0,"
			+ "\"friend\":[{\"uid\":7,\"name\":\"me\",\"lv\":5,\"roleId\":1001}]}}");
		WorldBossController boss = PanelHost.Panel<WorldBossController>("WorldBoss");
		Assert.Equal("Dragon", TextOf(boss, "txtBossName"));
		Assert.EndsWith("2/3", TextOf(boss, "txtFight"));
		WorldBossCell top = boss.tbView.content.GetComponentInChildren<WorldBossCell>();
		Assert.Equal(new[] { "five", "six", "eight" }, new[] { TextOf(top, "txtName0"), TextOf(top, "txtName1"), TextOf(top, "txtName2") });
		Assert.Equal("500", TextOf(top, "txtHurt0"));
		Assert.Equal("500+", TextOf(boss.transform.Find("worldBossCell").GetComponent<WorldBossCell>(), "txtRankNumSmall"));
	}

	// The arena panel asks for the arena on opening and shows the player's rank, the challenges left and a
	// card per opponent.
	[Fact]
	public void ArenaShowsMyRankChallengesAndTheOpponents()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":0}," + PanelHost.TownLogin(7) + "}");
		host.Open("Ladder");
		Assert.NotNull(host.Sent("Ladder.InitLadder"));

		host.Reply("{\"user_ladder\":{\"rank\":50,\"count\":3,\"addCount\":1,\"addCountPrice\":100,\"players\":[{\"uid\":\"1\",\"name\":\"one\",\"rank\":40,\"pets\":" + RolePets + "},{\"uid\":\"2\",\"name\":\"two\",\"rank\":30,\"pets\":" + RolePets + "}]}}");
		LadderController ladder = PanelHost.Panel<LadderController>("Ladder");
		Assert.Equal("50", TextOf(ladder, "myRanking"));
		Assert.Equal("3/10", TextOf(ladder, "myLastChallengeTimes"));
		Assert.Equal(2, ladder.transform.Find("challengeGroup").childCount);

		// its rules button shows the rules: the day's award of the player's band (base.sql's ranks 11-100), a row a band
		PanelHost.Tap(ladder, "btnRule");
		LadderInstructionCell rules = PanelHost.Panel<LadderInstructionController>("LadderInstruction").GetComponentInChildren<LadderInstructionCell>();
		Assert.Equal("X100", TextOf(rules, "textHonor"));
		Assert.Equal(4, rules.GetComponentsInChildren<LadderInstructionTodayAwardInfo>().Length);
	}

	// The King of Battle panel asks for the cup on opening and shows the stage of its reply: at registration,
	// the cup's title and the servers that take part.
	[Fact]
	public void KingOfBattleShowsTheStageOfTheReply()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7}," + PanelHost.TownLogin(7) + "}");
		host.Texts("54017", "cup {0}");
		host.Open("KingOfBattle");
		host.Sent("FightServers.GetData");

		host.Reply("{\"fs_ready\":{\"state\":1,\"open\":[3,5],\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"enroll\":1,\"noEnroll\":\"False\","
			+ "\"servers\":[{\"enroll\":4,\"gid\":1,\"name\":\"S1\",\"hurt\":0,\"topUsers\":[]}],\"team\":[]}}");
		KingOfBattleController cup = PanelHost.Panel<KingOfBattleController>("KingOfBattle");
		Assert.Equal("cup 2", TextOf(cup, "txtTitle"));
		KOBReadyJoinStageCell server = cup.GetComponentInChildren<KOBReadyJoinStageCell>();
		Assert.Equal("S1", TextOf(server, "txtTitle"));
	}

	// The guild boss panel asks for the boss on opening and shows the player's damage and the members' ranking.
	[Fact]
	public void GuildBossShowsMyDamageAndTheMembersRanking()
	{
		// The guild's courage science (base.sql's id 5) adds its count to the boss fight.
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gid\":3}," + PanelHost.TownLogin(7) + ",\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0,0,0,0,0\",\"sexp\":\"0,0,0,0,0\"}}");
		host.Open("GuildBoss");
		host.Sent("GuildBoss.config");

		host.Reply("{\"uboss\":{\"gid\":3,\"uid\":7,\"num\":2,\"count\":1500},\"rank1\":1,\"rank2\":4,\"config\":{},"
			+ "\"guildbosslist\":[{\"gid\":3,\"uid\":7,\"name\":\"Me\",\"count\":1500,\"rank\":1},{\"gid\":3,\"uid\":8,\"name\":\"B\",\"count\":900,\"rank\":2}]}");
		GuildBossController boss = PanelHost.Panel<GuildBossController>("GuildBoss");
		Assert.EndsWith("\n1500", TextOf(boss, "txtMyScore"));
		Assert.EndsWith("\n1", TextOf(boss, "txtMyRank"));
		Assert.Equal("0%", TextOf(boss, "txtGuildScience"));
		Assert.Equal(2, boss.GetComponentsInChildren<GuildBossHurtCell>().Length);
	}

	// The player's guild (3, level 2) with its sciences (all at level 0).
	const string Guild = "\"user\":{\"uid\":7,\"gid\":3},\"user_guild_member\":{\"uid\":7,\"gid\":3},"
		+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0,0,0,0,0\",\"sexp\":\"0,0,0,0,0\"}";

	// The guild button of a member opens the guild, which opens the panel it was asked for (its boss here).
	[Fact]
	public void GuildButtonOfAMemberOpensTheGuildAtTheAskedPanel()
	{
		Host();
		PanelHost.Before("{" + Guild + "," + PanelHost.TownLogin(7) + "}");
		host.Open("GuildMain", new GuildJumpVo("GuildBoss"));
		EngineHost.RunFrames(1);
		Assert.Equal("G", TextOf(PanelHost.Panel<GuildMain>("GuildMain"), "txt_name"));
		host.Sent("GuildBoss.config");
		Assert.True(UIViewManager.FindPanel("GuildBoss").IsShow);
	}

	// The dice game asks for the guild's game once shown and lists today's players with the best one.
	[Fact]
	public void DiceGameListsTodaysPlayersAndTheBest()
	{
		Host(TestDatabase.Row("INSERT INTO base_guild_craps (type, value) VALUES (?, ?)", "CRAPS_TIMES", "3"));
		PanelHost.Before("{" + Guild + "," + PanelHost.TownLogin(7) + ",\"user_craps\":{\"num\":1,\"win\":0,\"serialWin\":0,\"award\":\"gold:100\"}}");
		host.Texts("23145", "best {0}");
		host.Open("GameGuess");
		Assert.Equal(3, (int)host.Sent("Guild_craps.initCrops")["gid"]);

		host.Reply("{\"rankMax\":{\"name\":\"B\",\"awardMax\":500},\"rankList\":[{\"name\":\"B\",\"awardToday\":500,\"num\":2},{\"name\":\"Me\",\"awardToday\":0,\"num\":0}]}");
		GameGuessController dice = PanelHost.Panel<GameGuessController>("GameGuess");
		Assert.Equal("best B", TextOf(dice, "txt_best"));
		Assert.Equal("X100", TextOf(dice, "txt_awards0"));
		Assert.Equal(2, dice.GetComponentsInChildren<GameGuessListCell>().Length);
	}

	// The gem mine asks for its mine on opening and lays out its sixteen cells with the bosses beaten.
	[Fact]
	public void GemMineLaysOutItsCellsAndTheBossesBeaten()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gold\":100}," + PanelHost.TownLogin(7) + "}");
		host.Open("CopyActiv_dig");
		host.Sent("CopyActivityDig.initCopyActivity");

		string sixteen = string.Join(",", System.Linq.Enumerable.Repeat("0", 16));
		host.Reply("{\"user_copyActivityDig\":{\"uid\":7,\"copyID\":1,\"type\":\"" + sixteen + "\",\"status\":\"" + sixteen + "\",\"num\":4,"
			+ "\"award\":\"" + string.Join(",", System.Linq.Enumerable.Repeat("i_3:1", 16)) + "\",\"fight\":\"" + sixteen + "\",\"isBox\":0,\"isPass\":0,\"isDouble\":0,\"refresh\":0,"
			+ "\"datetime\":1700000000000,\"buytimes\":0,\"dig_time\":0}}");
		Panel_CopyActiv_dig mine = PanelHost.Panel<Panel_CopyActiv_dig>("CopyActiv_dig");
		Assert.Equal("Mine", TextOf(mine, "txt_title"));
		Assert.Equal("4/15", TextOf(mine, "txt_times"));
		Assert.Equal(16, mine.listCopy.Count);
	}

	// Stage 1011 of base.sql, three plays left, and the player's main role.
	static void Stage()
	{
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":5,\"vip\":0,\"action\":20},\"user_pet\":" + RolePets + "," + PanelHost.TownLogin(7) + ","
			+ "\"user_copy\":{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":0,\"num\":3,\"resetNum\":0,\"starMissionStatus\":\"1,1,0\"}}");
	}

	// The stage's sweep panel sweeps the stage once for its button and lists a row of awards a sweep.
	[Fact]
	public void SweepPanelSweepsTheStageAndListsItsAwards()
	{
		Host();
		Stage();
		PanelHost.Before("{\"serverTime\":100}");
		host.Open("Raids", DataPort.copy.GetSection(1011));
		Raids raids = PanelHost.Panel<Raids>("Raids");
		Assert.Equal("10", TextOf(raids, "m_ShinaSlider/m_SliderText"));

		PanelHost.Tap(raids, "BtnRaids1");
		JsonData sent = host.Sent("Raids.StartRaids");
		Assert.Equal(1, (int)sent["modifiedNum"]);
		Assert.Equal(1011, (int)sent["cid"]);

		host.Reply("{\"raidsAwards\":[\"i_3:1\"],\"user_raids\":{\"raidsNum\":9}}");
		Transform rows = raids.transform.Find("m_RaidsInfoParent");
		Assert.True(EngineHost.RunUntil(() => rows.childCount == 1, 2f));
		Assert.Equal("9", TextOf(raids, "m_ShinaSlider/m_SliderText"));
	}

	// The land of despair asks for the mercenaries on opening and shows the chapters, the reached one chosen
	// with its stages.
	[Fact]
	public void DespairShowsTheChaptersAndTheStagesOfTheReachedOne()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"despairid\":0}," + PanelHost.TownLogin(7) + ",\"user_pet\":" + RolePets + ",\"user_copyactivity_despair\":["
			+ "{\"id\":11,\"uid\":7,\"cid\":11,\"chapter\":1,\"ispass\":true,\"num\":1},{\"id\":12,\"uid\":7,\"cid\":12,\"chapter\":1,\"ispass\":false,\"num\":1}]}");
		host.Open("TowerDespair");
		host.Sent("GuildMercenary.getMercList");

		host.Reply("{}");
		TowerDespair despair = PanelHost.Panel<TowerDespair>("TowerDespair");
		Assert.True(despair.transform.Find("layerView/layerCell0/select").gameObject.activeSelf);
		Assert.False(despair.transform.Find("layerView/layerCell1/openEff").gameObject.activeSelf);
		TowerD.TowerD_PassCell[] stages = despair.GetComponentsInChildren<TowerD.TowerD_PassCell>();
		Assert.Equal(new[] { "1-1", "1-2" }, System.Array.ConvertAll(stages, c => TextOf(c, "txtName")));
	}

	// The treasure bay's ranking asks for this round's scores and lists them with the player's own.
	[Fact]
	public void TreasureBayRankingListsThisRoundsScoresAndMine()
	{
		// The first one wears the bay's title (61 of base.sql).
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":12,\"name\":\"Me\"}," + PanelHost.TownLogin(7) + "}");
		PanelHost.Before("{\"user_chest\":{\"id\":1,\"uid\":7,\"integral\":50,\"oldIntegral\":20,\"num\":3}}");
		host.Open("GulfTreasureRank");
		host.Sent("Chest.CheckNowLog");

		host.Reply("{\"players\":[{\"uid\":3,\"name\":\"A\",\"lv\":40,\"fight\":5000,\"integral\":90},{\"uid\":7,\"name\":\"Me\",\"lv\":12,\"fight\":900,\"integral\":50}],\"myRank\":2}");
		GulfTreasureRank rank = PanelHost.Panel<GulfTreasureRank>("GulfTreasureRank");
		GulfTreasureRankCell[] cells = rank.tbView.content.GetComponentsInChildren<GulfTreasureRankCell>();
		Assert.Equal(new[] { "A", "Me" }, System.Array.ConvertAll(cells, c => TextOf(c, "txtName")));
		Assert.Equal("90", TextOf(cells[0], "txtFight"));
		Assert.Equal("2", TextOf(rank, "txtRank"));
		Assert.Equal("50", TextOf(rank, "txtFight"));
	}

	// The maid panel (with the maid models the start registers, Assets.Maids) refreshes the maids on opening and
	// shows the chosen maid's level as the reply has it; a new player's maid (the login's) is locked, her gold talent's tip at level 0.
	[Fact]
	public void MaidPanelShowsTheMaidsLevelOfTheReply()
	{
		Host();
		const string maid = "{{\"id\":101,\"uid\":7,\"mid\":101,\"lv\":{0},\"exp\":0,\"goldlv\":0,\"giftlv\":0,\"boxlv\":0,\"train\":false,\"ET\":0,\"status\":0,\"fightST\":0,\"ouid\":0,\"opponent\":\"\"}}";
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":0}," + PanelHost.TownLogin(7) + "}");
		host.Texts("47", "Lv", "31036", "Gold Lv");
		Assets.Maids();
		host.Load("town/personmaid");
		host.Open("MaidLive2D");
		Assert.Equal(1, (int)host.Sent("Maid.RefreshAll")["no_callback"]);
		EngineHost.RunFrames(1);
		PanelMaid panel = PanelHost.Panel<PanelMaid>("MaidLive2D");
		Assert.Equal("Anna", TextOf(panel, "txt_name"));
		Assert.Equal("Lv0/3", TextOf(panel, "txt_lv"));
		Tap(panel, "property/onClickGold");
		Assert.StartsWith("Gold Lv0\n", TextOf(panel, "property/tipObj/info"));

		host.Reply("{\"user_maid\":" + string.Format(maid, 2) + "}");
		Assert.Equal("Lv2/3", TextOf(panel, "txt_lv"));
	}
}
