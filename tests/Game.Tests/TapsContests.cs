// Contests and side places (jobs 17-23) through the player's taps: each test opens the job's panel (or place) as the
// town does, presses its tied Buttons (PanelHost.Tap), hands the server's replies (PanelHost) and reads the result off
// the panel, the call sent or the state the program changed.
using LitJson;
using UnityEngine;
using Xunit;
using static PanelHost;
using static TestDatabase;

[Collection("Engine")]
public class TapsContests : System.IDisposable
{
	PanelHost host;
	// The player's main role (base_pet 1001 of base.sql) in the team, as the replies list a player's heroes.
	const string Role = "[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1}]";
	// The grow step of a new hero, which a hero's icon (CommonCell) shows.
	static readonly object[] Grow = Row("INSERT INTO base_grow (id, grow, star, star_type, phase) VALUES (?, ?, ?, ?, ?)", 1, 0, 0, 0, 1);

	public void Dispose()
	{
		host?.Dispose();
	}

	/// <summary>The town's UI scene as the start registers it (start/Town.cs): MainController with its containers.</summary>
	static void TownUI()
	{
		Town.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Assert.True(EngineHost.RunUntil(() => MainController.instance != null, 10f), "no town");
	}

	/// <summary>The text of the last system tip shown (TipPort.ViewSys).</summary>
	static string Tip() => (string)Kit.Get(DataPort.tip, "_lastContent");

	// Job 18: the world boss's help button lists the friends, one is invited; its fight button readies the fight,
	// whose own fight button asks to fight the boss.
	[Fact]
	public void WorldBossInvitesAFriendAndFightsTheBoss()
	{
		host = new PanelHost(Row("INSERT INTO base_worldboss (id, type, name, pet, award, fid, times, invite) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 1, 1, "Dragon", "", "", "1011", 3, 5), Grow);
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"actGet\":\"\",\"actGetTime\":0},\"baseInit\":{\"fb\":\"\",\"actionPro\":\"\"},\"user_pet\":" + Role + "}");
		host.Texts("Activity282", "invited");
		TownUI();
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
	}
}
