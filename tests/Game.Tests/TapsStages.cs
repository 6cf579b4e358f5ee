// Jobs 8, 11-16 (stages from the town to the fight) through the player's taps: each test opens the job's panel by
// name as the town button does (PanelHost), presses the Buttons that the panel table (start/Panels.cs) ties, reads the
// call sent, hands the reply, and reads the result off the panel or the battle it loads.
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
		host?.Dispose();
	}

	// A main role (base_pet 1001 of base.sql) as the replies list a player's heroes, and the grow step its icon shows.
	const string Role = "[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1}]";
	static readonly object[] Grow = TestDatabase.Row("INSERT INTO base_grow (id, grow, star, star_type, phase) VALUES (?, ?, ?, ?, ?)", 1, 0, 0, 0, 1);
	static readonly object[] Gem = TestDatabase.Row("INSERT INTO base_item (id, name, quality) VALUES (?, ?, ?)", 3, "gem", 1);
	// Stage 1011 of base.sql (chapter 1, the last of its chapter) with its awards, advice and stamina.
	static readonly object[] StageRow = TestDatabase.Row("UPDATE base_copy SET chapterName = ?, awardShow = ?, info = ?, needAction = ? WHERE id = ?", "Forest", "i_3:1", "power:900", 6, 1011);

	// The player with stage 1011 reached, plays left as given.
	static void Stage(int plays)
	{
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":5,\"vip\":0,\"action\":20,\"spar\":100},\"user_pet\":" + Role + ","
			+ "\"user_copy\":{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":1,\"isFirst\":0,\"num\":" + plays + ",\"resetNum\":0,\"starMissionStatus\":\"1,1,0\"}}");
	}

	// Job 8: the town's stage button opens the chapter map; its chapter shows the chapter's stages, a stage the ready
	// panel, and its fight button asks to fight the stage.
	[Fact]
	public void MapStageOpensTheReadyPanelWhoseFightAsksForTheStage()
	{
		Host(Grow, StageRow, Gem);
		Stage(3);
		host.Open("CopySelect");
		Copy map = Panel<Copy>("CopySelect");

		Tap(map.GetComponentInChildren<Cell_CopyMap2D>());
		Cell_CopyInfoItem stage = Assert.Single(map.GetComponentsInChildren<Cell_CopyInfoItem>());
		Tap(stage);
		Panel_ReadyFight ready = Panel<Panel_ReadyFight>("ReadyFight");
		Assert.Equal("3", TextOf(ready, "txt_sweep").Substring(TextOf(ready, "txt_sweep").Length - 1));

		Tap(ready, "btnFight");
		Assert.Equal(1011, (int)host.Sent("Copy.goFight")["cid"]);
	}
}
