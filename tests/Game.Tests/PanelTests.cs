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
}
