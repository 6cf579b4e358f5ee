// The panel jobs (shared/jobs.md section 4) from their panels: each test opens the job's panel by name through
// MainController.OpenUI with the prefab of start/Panels.cs, checks the call the panel sends, hands the reply
// to SocketServer's dispatcher as the socket does (PanelHost) and reads the result off the panel.
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class PanelTests : System.IDisposable
{
	PanelHost host;
	// The grow step of a new hero, which a hero's icon (CommonCell) shows.
	// A main role (base_pet 1001 of base.sql) as the replies list a player's heroes.
	const string Role = "[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1}]";
	static readonly object[] Grow = TestDatabase.Row("INSERT INTO base_grow (id, grow, star, star_type, phase) VALUES (?, ?, ?, ?, ?)", 1, 0, 0, 0, 1);

	void Host(params object[][] rows)
	{
		host = new PanelHost(rows);
	}

	public void Dispose()
	{
		host?.Dispose();
	}

	static string TextOf(Component c, string path)
	{
		Transform t = c.transform.Find(path);
		Assert.True(t != null, path);
		return t.GetComponent<Text>()?.text ?? t.GetComponent<TMP_Text>().text;
	}

	// Job 60: the ranking panel asks for the tab it is opened on and lists the rows with the player's own line.
	[Fact]
	public void RankingAsksForItsTabAndListsTheRowsWithMyRank()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":12,\"name\":\"Me\",\"fight\":900}}");
		host.Open("Ranking", Rank.RankType.Pk);
		Assert.Equal("Pk", (string)host.Sent("Ranking.getRanking")["type"]);

		host.Reply("{\"ranking\":[{\"uid\":3,\"name\":\"A\",\"lv\":40,\"fight\":5000,\"lp\":120},{\"uid\":7,\"name\":\"Me\",\"lv\":12,\"fight\":900}],\"myRank\":2}");
		Rank.Ranking ranking = PanelHost.Panel<Rank.Ranking>("Ranking");
		Rank.RankingCell[] cells = ranking.tbView.content.GetComponentsInChildren<Rank.RankingCell>();
		Assert.Equal(2, cells.Length);
		Assert.Equal("A", TextOf(cells[0], "txtName"));
		Assert.Equal("120", TextOf(cells[0], "txtPoint"));
		Assert.Equal("2", TextOf(ranking, "txtRank"));
		Assert.Equal("Me", TextOf(ranking, "txtName"));
	}

	// Job 62: the guild science panel opens on the guild's page, which asks for the guild (Guild.open) and lists the
	// sciences of base_guild_science at the guild's levels.
	[Fact]
	public void GuildScienceListsTheSciencesAtTheGuildsLevels()
	{
		Host(TestDatabase.Row("INSERT INTO base_guild (lv, max) VALUES (?, ?)", 2, 0),
			TestDatabase.Row("INSERT INTO base_guild_science (id, name, info, nextInfo, exp, guildLv, count, cost, quality) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 1, "atk", "+{0}", "+{0}", "0,10,20", "1,1,5", "10,20,30", "c:50", "1,1,1"),
			TestDatabase.Row("INSERT INTO base_guild_science (id, name, info, nextInfo, exp, guildLv, count, cost, quality) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 2, "def", "+{0}", "+{0}", "0,10,20", "1,2,5", "10,20,30", "c:50", "1,1,1"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"gid\":3},\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"1,0\",\"sexp\":\"4,0\"}}");
		host.Open("GuildScienceList");
		Assert.Equal(string.Empty, (string)host.Sent("Guild.open")["idstr"]);

		host.Reply("{}");
		GuildScienceListController list = PanelHost.Panel<GuildScienceListController>("GuildScienceList");
		GuildScienceCell[] cells = list.tbView.content.GetComponentsInChildren<GuildScienceCell>();
		Assert.Equal(new[] { "atk", "def" }, System.Array.ConvertAll(cells, c => TextOf(c, "txt_name")));
		Assert.EndsWith("1", TextOf(cells[0], "txt_lv"));
		Assert.Equal("4/20", TextOf(cells[0], "txt_prog"));
	}

	// Job 14: the tower panel asks for the tower on opening and shows the player's layer and rank.
	[Fact]
	public void TowerAsksForTheTowerAndShowsTheLayerAndRank()
	{
		object[][] layers = new object[5][];
		for (int i = 0; i < 5; i++)
			layers[i] = TestDatabase.Row("INSERT INTO base_copyactivity_tower (id, part, layer, awardShow) VALUES (?, ?, ?, ?)", i + 1, 1, i + 1, "g_1|10");
		Host(layers);
		PanelHost.Before("{\"user\":{\"uid\":7},\"user_copyActivity_tower\":{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":3,\"isPass\":true,\"fightPro\":\"\"},"
			+ "\"user_tower\":{\"id\":2,\"uid\":7,\"layer\":2,\"rank\":9,\"num\":1}}");
		host.Texts("27017", "layer {0}");
		host.Open("TowerPanel");
		host.Sent("Tower.Open");

		host.Reply("{\"friendlist\":[]}");
		TowerPanel tower = PanelHost.Panel<TowerPanel>("TowerPanel");
		Assert.Equal("layer 3", TextOf(tower, "txt_Layer"));
		Assert.EndsWith("9", TextOf(tower, "txt_rank"));
	}

	// Job 18: the world boss panel asks for the boss on opening and lists its damage ranking and the player's own row.
	[Fact]
	public void WorldBossListsTheDamageRankingAndMyRow()
	{
		Host(TestDatabase.Row("INSERT INTO base_worldboss (id, type, name, times, invite) VALUES (?, ?, ?, ?, ?)", 1, 1, "Dragon", 3, 5), Grow);
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001}}");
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

	// Job 19: the arena panel asks for the arena on opening and shows the player's rank, the challenges left and a
	// card per opponent.
	[Fact]
	public void ArenaShowsMyRankChallengesAndTheOpponents()
	{
		Host(Grow);
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":0},\"baseInit\":{\"ladderPosAdd\":\"1-1,0-0\"}}");
		host.Open("Ladder");
		Assert.NotNull(host.Sent("Ladder.InitLadder"));

		host.Reply("{\"user_ladder\":{\"rank\":50,\"count\":3,\"addCount\":1,\"addCountPrice\":100,\"players\":[{\"uid\":\"1\",\"name\":\"one\",\"rank\":40,\"pets\":" + Role + "},{\"uid\":\"2\",\"name\":\"two\",\"rank\":30,\"pets\":" + Role + "}]}}");
		LadderController ladder = PanelHost.Panel<LadderController>("Ladder");
		Assert.Equal("50", TextOf(ladder, "myRanking"));
		Assert.Equal("3/10", TextOf(ladder, "myLastChallengeTimes"));
		Assert.Equal(2, ladder.transform.Find("challengeGroup").childCount);
	}
}
