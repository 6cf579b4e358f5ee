// Jobs 57-59 and 66 (mail, chat, friends, options; jobs 50-56 are TapsActivities') from their panels: each test
// opens the job's panel by name through MainController.OpenUI with the prefab of start/Panels.cs, checks the call
// the panel sends, hands the reply to SocketServer's dispatcher as the socket does (PanelHost) and reads the result
// off the panel.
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
	// The item that the money "gold" of an award shows as.
	static readonly object[] Gold = Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 1, "gold", 0);

	void Host(params object[][] rows)
	{
		host = new PanelHost(rows);
	}

	public void Dispose()
	{
		host?.Dispose();
	}


	static T[] Shown<T>(Component list) where T : Component
	{
		return list.GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	// A server push, as the socket hands "sig_boUser" to SocketServer's dispatcher.
	static void Push(string json)
	{
		Server.Net.NetChannels.link.inMessages.Enqueue(JsonMapper.ToObject("{\"0\":8,\"SIG\":\"sig_boUser\",\"1\":" + json + "}"));
		EngineHost.RunFrames(2);
	}

	static string[] Lines(MsgSender sender)
	{
		return sender.content.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	// Job 57: the mail panel asks for the mails and lists a row for each; an unread mail's prize is claimed from its
	// detail and the row shows it taken.
	[Fact]
	public void MailPanelListsTheMailsAndClaimsAPrize()
	{
		Host(Gold);
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":7}}");
		host.Open("Mail");
		host.Sent("Mail.MyMails");

		host.Reply("{\"list\":[{\"id\":1,\"mid\":0,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":0,"
			+ "\"prizes\":\"gold:5\",\"expirationTime\":3000,\"content\":\"C1\",\"title\":\"T1\"},"
			+ "{\"id\":2,\"mid\":0,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":2,"
			+ "\"prizes\":\"gold:5\",\"expirationTime\":3000,\"content\":\"C2\",\"title\":\"T2\"}]}");
		Mail.Script.MailItem[] rows = Shown<Mail.Script.MailItem>(PanelHost.Panel<Mail.Script.Mail>("Mail"));
		Assert.Equal(2, rows.Length);
		Mail.Script.MailItem unread = rows.Single(r => r.UserMail.id == 1);
		Assert.Equal("T1", TextOf(unread, "txt_Title"));

		unread.DisplayDetail();
		PanelHost.Panel<Mail.Script.MailDetail>("Mail").transform.Find("Btn_GetMail").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("1", (string)host.Sent("Mail.GetPrize")["id"]);
		host.Reply("{\"reason\":1,\"awards\":{\"ok\":1}}");
		Assert.Equal(2, unread.UserMail.status);
		Assert.True(unread.transform.Find("img_finish").gameObject.activeSelf);
	}

	// Job 58: the chat panel lists the world messages kept so far, sends the player's message (Chat.worldChat) and
	// a horn message from its horn box, and lists the private channels asked for on the private tab.
	[Fact]
	public void ChatPanelSendsWorldMessagesAndListsThePrivateChannels()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":5,\"name\":\"Me\",\"vip\":0}}");
		Push("{\"sigType\":\"Chat\",\"ChatType\":\"worldChat\",\"name\":\"Ann,3,44\",\"msg\":\"hi\"}");
		host.Open("Chat");
		ChatAll chat = PanelHost.Panel<ChatAll>("Chat");
		MsgSender sender = chat.world.sender;
		Assert.Contains("hi", Assert.Single(Lines(sender)));

		sender.input.text = "hello";
		sender.OnClickSend();
		JsonData sent = host.Sent("Chat.worldChat");
		Assert.Equal("hello", (string)sent["msg"]);
		Assert.EndsWith("Me,7", (string)sent["name"]);
		Assert.Equal(0, (int)sent["isWorldTalk"]);
		host.Reply("{\"msg\":\"hello\"}");
		Assert.Contains("hello", Lines(sender).Last());

		chat.world.onClickWorldTalk();
		ChatWorldTalk horn = chat.world.worldTalk;
		horn.input.text = "all";
		horn.OnClickSend();
		Assert.Equal(1, (int)host.Sent("Chat.worldChat")["isWorldTalk"]);
		host.Reply("{\"msg\":\"all\"}");
		Assert.False(horn.gameObject.activeSelf);
		Assert.Contains("all", Lines(sender).Last());

		chat.tabController.OnSwitchTab((int)ChatTabType.PRIVATE);
		host.Sent("Chat.getPrivateChat");
		host.Reply("{\"Chat\":[{\"userName\":\"Ann\",\"lv\":\"3\",\"vip\":\"0\",\"state\":\"1\",\"pet\":1,\"channel\":\"7_44\","
			+ "\"Chat\":[{\"name\":\"Ann\",\"msg\":\"yo\",\"type\":\"1\",\"channel\":\"7_44\",\"time\":\"10\",\"jump\":\"0\",\"isread\":\"false\",\"uid\":\"44\"}]}]}");
		Button channel = Assert.Single(Shown<Button>(chat.privateContent));
		Assert.Equal("Ann Lv.3", channel.GetComponent<Text>().text);
		channel.onClick.Invoke();
		Assert.Contains("yo", Assert.Single(Lines(chat.privateSender)));
		Assert.False(DataPort.chat.IsShowRed());
	}

	// Job 59: the friends panel asks for the friends and notices (Social.Get) and opens on the tab asked for; taking
	// a stamina gift drops its notice; the friend tab lists the friends and the add tab asks for suggestions.
	[Fact]
	public void FriendsPanelListsNoticesFriendsAndSuggestions()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20},\"user_social\":{\"send_action\":2,\"accept_action\":5}}");
		host.Open("Social", SocialJumpType.NOTICE);
		host.Sent("Social.Get");
		host.Reply("{\"friends\":{\"socialFriends\":[{\"uid\":2,\"name\":\"b\",\"fight\":100},{\"uid\":3,\"name\":\"c\",\"fight\":300}]},"
			+ "\"askForList\":{\"noticeInfo\":[{\"uid\":4,\"name\":\"d\"}],\"uApplyforNotice\":[{\"id\":1,\"apply_id\":4}]},"
			+ "\"actionNotice\":{\"noticeInfo\":[{\"uid\":2,\"name\":\"b\"}],\"uActionNotice\":[{\"id\":5,\"fid\":2}]}}");
		Social_Main social = PanelHost.Panel<Social_Main>("Social");
		Social_Notice notices = social.GetComponentInChildren<Social_Notice>();
		Button[] cells = Shown<Button>(notices);
		Assert.Equal(new[] { "d", "b" }, cells.Select(c => c.GetComponent<Text>().text));

		cells[1].onClick.Invoke();
		Assert.Equal("5", (string)host.Sent("Social.getActionGift")["ids"]);
		host.Reply("{\"delId\":\"5\"}");
		Assert.Equal("d", Assert.Single(Shown<Button>(notices)).GetComponent<Text>().text);

		social.GetComponentInChildren<TabController>().OnSwitchTab(0);
		Assert.Equal(new[] { "c", "b" }, Shown<Social_AddMyFriends_Item>(social.GetComponentInChildren<Social_MyFriends>()).Select(i => TextOf(i, "txt_name")));
		social.GetComponentInChildren<TabController>().OnSwitchTab(1);
		host.Sent("Social.getRandUsers");
		host.Reply("{\"socialRandUsers\":[{\"uid\":9,\"name\":\"new\",\"fight\":50}]}");
		Assert.Equal("new", TextOf(Assert.Single(Shown<Social_AddMyFriends_Item>(social.GetComponentInChildren<Social_AddMyFriends>())), "txt_name"));
	}

	// Job 59 (flowers): the flower ranking panel asks for the ranking and lists its rows, first rank first.
	[Fact]
	public void FlowerRankingAsksForTheRankingAndListsIt()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20}}");
		host.Open("TipFlowerRanking");
		Assert.Equal("Flower", (string)host.Sent("Ranking.getRanking")["type"]);

		host.Reply("{\"ranking\":[{\"flowerRank\":2,\"flower\":40,\"name\":\"B\"},{\"flowerRank\":1,\"flower\":90,\"name\":\"A\"}]}");
		SocialUI.FlowerRankingCell[] rows = Shown<SocialUI.FlowerRankingCell>(PanelHost.Panel<TipFlowerRanking>("TipFlowerRanking"));
		Assert.Equal(new[] { "A", "B" }, rows.Select(r => TextOf(r, "txtName")));
		Assert.Equal("90", TextOf(rows[0], "txtGetNum"));
	}

	// Job 66: the options panel shows the player's sound switches; turning the town music off silences the town at
	// once, and closing the panel saves the switches (Options.Save).
	[Fact]
	public void OptionsPanelSwitchesTheTownMusicAndSavesOnClosing()
	{
		bool playlists = DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted;
		try
		{
			Host();
			PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20},\"user_options\":{\"uid\":7,\"setting\":\"1,1,1,0\"}}");
			host.Open("Options");
			EngineHost.RunFrames(1);
			Toggle town = PanelHost.Panel<Transform>("Options").Find("Toggle_CitySount").GetComponent<Toggle>();
			Assert.True(town.isOn);

			town.isOn = false;
			Assert.True(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);
			PanelHost.Panel<Options>("Options").OnClickClose();
			JsonData saved = host.Sent("Options.Save");
			Assert.Equal(0, (int)saved["town"]);
			Assert.Equal(1, (int)saved["ui"]);
		}
		finally
		{
			DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = playlists;
		}
	}

	// Job 66 (naming): the naming dialog opened for the first name suggests a name drawn from base_name's parts,
	// never one holding a base_name_filter word, and sends the name (Main.ResetName); the reply closes it.
	[Fact]
	public void NamingDialogSuggestsANameAndSendsIt()
	{
		Host(Row("INSERT INTO base_name (id, name1, name2, name3) VALUES (?, ?, ?, ?)", 1, "Ab", "none", "cd"),
			Row("INSERT INTO base_name (id, name1, name2, name3) VALUES (?, ?, ?, ?)", 2, "Xx", "none", "none"),
			Row("INSERT INTO base_name_filter (id, fname) VALUES (?, ?)", 1, "Xx"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":1,\"roleId\":1002}}");
		// The town holds the "God" object (Singleton), on which the dialog's fade runs.
		Assert.Equal("God(Clone)", Singleton.Instance.name);
		host.Open("ResetName", "init");
		ResetName dialog = PanelHost.Panel<ResetName>("ResetName");
		InputField name = dialog.transform.Find("initName").GetComponent<InputField>();
		Assert.True(EngineHost.RunUntil(() => name.text != string.Empty, 5f));
		Assert.Equal("Abcd", name.text);
		for (int i = 0; i < 5; i++)
		{
			dialog.onClickRank();
			Assert.Equal("Abcd", name.text);
		}

		dialog.onClickSure();
		JsonData sent = host.Sent("Main.ResetName");
		Assert.Equal(1, (int)sent["isInit"]);
		Assert.Equal("Abcd", (string)sent["rename"]);
		host.Reply("{\"rename\":\"Abcd\"}");
		Assert.Null(UIViewManager.FindPanel("ResetName"));
	}

	// Job 66 (guide-strengthen): the way of each guide node names a member of GuideStrengthenWayToType, the strengthen
	// master's included (it opens nothing).
	[Fact]
	public void GuideKnowsTheStrengthenMastersWay()
	{
		DataPort.guideStrengthen.WayToView(new Base_guide_node { wayTo = "strengthen" });
	}

}
