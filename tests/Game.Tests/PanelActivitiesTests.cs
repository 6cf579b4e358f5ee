// Friends, naming and the strengthen guide (the activity panels' taps are TapsActivities', the mail's, chat's and options' taps TapsSocial's)
// from their panels: each test opens its panel by name through MainController.OpenUI with the prefab of
// start/Panels.cs, checks the call the panel sends, hands the reply to SocketServer's dispatcher as the socket does
// (PanelHost) and reads the result off the panel.
using System.Linq;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelActivitiesTests : System.IDisposable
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


	// The friends panel asks for the friends and notices (Social.Get) and opens on the tab asked for; the
	// friends' tab button lists the friends, the adding tab's button asks for suggestions (Social.getRandUsers).
	[Fact]
	public void FriendsPanelListsFriendsAndSuggestions()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20}," + TownLogin(7) + ",\"user_social\":{\"send_action\":2,\"accept_action\":5}}");
		host.Open("Social", SocialJumpType.NOTICE);
		host.Sent("Social.Get");
		host.Reply("{\"friends\":{\"socialFriends\":[{\"uid\":2,\"name\":\"b\",\"fight\":100},{\"uid\":3,\"name\":\"c\",\"fight\":300}]}}");
		Social_Main social = PanelHost.Panel<Social_Main>("Social");

		Tap(social, "tabController/btnTabs0");
		Assert.Equal(new[] { "c", "b" }, Shown<Social_AddMyFriends_Item>(social.GetComponentInChildren<Social_MyFriends>()).Select(i => TextOf(i, "txt_name")));
		Tap(social, "tabController/btnTabs1");
		host.Sent("Social.getRandUsers");
		host.Reply("{\"socialRandUsers\":[{\"uid\":9,\"name\":\"new\",\"fight\":50}]}");
		Assert.Equal("new", TextOf(Assert.Single(Shown<Social_AddMyFriends_Item>(social.GetComponentInChildren<Social_AddMyFriends>())), "txt_name"));
	}

	// Flowers: the flower ranking panel asks for the ranking and lists its rows, first rank first; its close
	// button closes it.
	[Fact]
	public void FlowerRankingAsksForTheRankingAndListsIt()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20}," + TownLogin(7) + "}");
		host.Open("TipFlowerRanking");
		Assert.Equal("Flower", (string)host.Sent("Ranking.getRanking")["type"]);

		host.Reply("{\"ranking\":[{\"flowerRank\":2,\"flower\":40,\"name\":\"B\"},{\"flowerRank\":1,\"flower\":90,\"name\":\"A\"}]}");
		SocialUI.FlowerRankingCell[] rows = Shown<SocialUI.FlowerRankingCell>(PanelHost.Panel<TipFlowerRanking>("TipFlowerRanking"));
		Assert.Equal(new[] { "A", "B" }, rows.Select(r => TextOf(r, "txtName")));
		Assert.Equal("90", TextOf(rows[0], "txtGetNum"));
		Tap(PanelHost.Panel<TipFlowerRanking>("TipFlowerRanking"), "OnClickClose");
		Assert.Null(UIViewManager.FindPanel("TipFlowerRanking"));
	}

	// Naming: the naming dialog opened for the first name suggests a name drawn from base_name's parts,
	// never one holding a base_name_filter word (its dice button draws again), and its button sends the name
	// (Main.ResetName); the reply closes it.
	[Fact]
	public void NamingDialogSuggestsANameAndSendsIt()
	{
		Host(Row("INSERT INTO base_name (id, name1, name2, name3) VALUES (?, ?, ?, ?)", 1, "Ab", "none", "cd"),
			Row("INSERT INTO base_name (id, name1, name2, name3) VALUES (?, ?, ?, ?)", 2, "Xx", "none", "none"),
			Row("INSERT INTO base_name_filter (id, fname) VALUES (?, ?)", 1, "Xx"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":1,\"roleId\":1002}," + TownLogin(7) + "}");
		// The town holds the "God" object (Singleton), on which the dialog's fade runs.
		Assert.Equal("God(Clone)", Singleton.Instance.name);
		host.Open("ResetName", "init");
		ResetName dialog = PanelHost.Panel<ResetName>("ResetName");
		InputField name = dialog.transform.Find("initName").GetComponent<InputField>();
		Assert.True(EngineHost.RunUntil(() => name.text != string.Empty, 5f));
		Assert.Equal("Abcd", name.text);
		for (int i = 0; i < 5; i++)
		{
			Tap(dialog, "onClickRank");
			Assert.Equal("Abcd", name.text);
		}

		Tap(dialog, "initBtn");
		JsonData sent = host.Sent("Main.ResetName");
		Assert.Equal(1, (int)sent["isInit"]);
		Assert.Equal("Abcd", (string)sent["rename"]);
		host.Reply("{\"rename\":\"Abcd\"}");
		Assert.Null(UIViewManager.FindPanel("ResetName"));
	}

	// Guide-strengthen: the way of each guide node names a member of GuideStrengthenWayToType, the strengthen
	// master's included (it opens nothing).
	[Fact]
	public void GuideKnowsTheStrengthenMastersWay()
	{
		DataPort.guideStrengthen.WayToView(new Base_guide_node { wayTo = "strengthen" });
	}

}
