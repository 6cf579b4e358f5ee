// Mail, chat, friends, rankings, guild, options and naming through the player's taps: each test opens
// its panel by name as the town's button does (PanelHost), presses the Buttons that start/Panels.cs ties as the
// prefabs tie them (PanelHost.Tap), hands the server's replies and reads the result off the panels.
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PanelHost;
using static TestDatabase;

[Collection("Engine")]
public class TapsSocial : System.IDisposable
{
	PanelHost host;

	void Host(params object[][] rows)
	{
		host = new PanelHost(rows);
	}

	public void Dispose()
	{
		try { host?.Dispose(); }
		finally
		{
			Port_sign.isLand = true;
			// the worship table, which worship keeps once read
			Manito_port.baseData = null;
			// the chat's tab asked last (the private one), which the pipeline keeps until a view is given other data
			UIViewPipeline.Remove("Chat");
		}
	}

	/// <summary>The shown buttons of a list that carry a name.</summary>
	static Button[] Named(Component list)
	{
		return Shown<Button>(list).Where(b => b.GetComponent<Text>() != null).ToArray();
	}

	/// <summary>The town's UI scene (MainController with its containers, where the guild's pages open) with what it
	/// reads as it starts (the player of uid 7, of this level) and more of the player's data.</summary>
	void Town(string more, int lv = 30)
	{
		PanelHost.Before("{\"serverTime\":1000000,\"user\":{\"uid\":7,\"lv\":" + lv + ",\"roleId\":1001,\"town\":1,\"gid\":3,\"name\":\"Me\",\"spar\":500,\"gold\":500},"
			+ "\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30}],"
			+ TownLogin(7) + more + "}");
		global::Town.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Assert.True(EngineHost.RunUntil(() => MainController.instance != null && MainController.ContainerFrontTop != null, 5f), "no town");
	}

	/// <summary>The text of the system tip shown last (TipSys).</summary>
	static string Tip()
	{
		UIView tip = UIViewManager.FindPanel("TipSys");
		Assert.True(tip != null, "no tip");
		return tip.GetComponentInChildren<Text>(true).text;
	}

	// A mail's row, tapped, shows its detail, whose button takes the prize: the row shows it taken.
	[Fact]
	public void MailRowShowsItsDetailWhoseButtonTakesThePrize()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":7}," + TownLogin(7) + "}");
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

		Tap(unread, "btn_readMail");
		Mail.Script.MailDetail detail = PanelHost.Panel<Mail.Script.MailDetail>("Mail");
		Assert.Equal("C1", TextOf(detail, "txt_Content"));
		Tap(detail, "Btn_GetMail");
		Assert.Equal("1", (string)host.Sent("Mail.GetPrize")["id"]);
		host.Reply("{\"reason\":1,\"awards\":{\"ok\":1}}");
		Assert.Equal(2, unread.UserMail.status);
		Assert.True(unread.transform.Find("img_finish").gameObject.activeSelf);
	}

	// A mail whose end has passed shows on its row that it has expired.
	[Fact]
	public void MailRowPastItsEndShowsItHasExpired()
	{
		Host();
		host.Texts("35004", "expired");
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":7}," + TownLogin(7) + "}");
		host.Open("Mail");
		host.Sent("Mail.MyMails");
		host.Reply("{\"list\":[{\"id\":1,\"mid\":0,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":0,"
			+ "\"prizes\":\"gold:5\",\"expirationTime\":500,\"content\":\"C1\",\"title\":\"T1\"}]}");
		Mail.Script.MailItem row = Assert.Single(Shown<Mail.Script.MailItem>(PanelHost.Panel<Mail.Script.Mail>("Mail")));
		Assert.Equal("expired", TextOf(row, "txt_Time"));
	}

	// The world page lists the messages kept so far; its send button sends the typed message
	// (Chat.worldChat), the horn box's its own as a world talk; the private tab lists the channels (Chat.getPrivateChat), a channel's button shows its messages.
	[Fact]
	public void ChatSendsWorldMessagesAndShowsAPrivateChannel()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":5,\"name\":\"Me\",\"vip\":0}," + TownLogin(7) + "}");
		// a world message pushed before the panel opens ("sig_boUser", as the socket hands it)
		Server.Net.NetChannels.link.inMessages.Enqueue(JsonMapper.ToObject("{\"0\":8,\"SIG\":\"sig_boUser\",\"1\":"
			+ "{\"sigType\":\"Chat\",\"ChatType\":\"worldChat\",\"name\":\"Ann,3,44\",\"msg\":\"hi\"}}"));
		EngineHost.RunFrames(2);
		host.Open("Chat");
		ChatAll chat = PanelHost.Panel<ChatAll>("Chat");
		Assert.Contains("hi", Assert.Single(Shown<Text>(chat.world.sender.content)).text);
		chat.world.sender.input.text = "hello";
		Tap(chat, "world/sender/OnClickSend");
		JsonData sent = host.Sent("Chat.worldChat");
		Assert.Equal("hello", (string)sent["msg"]);
		Assert.EndsWith("Me,7", (string)sent["name"]);
		Assert.Equal(0, (int)sent["isWorldTalk"]);
		host.Reply("{\"msg\":\"hello\"}");
		Assert.Contains("hello", Shown<Text>(chat.world.sender.content).Last().text);

		Tap(chat, "world/onClickWorldTalk");
		chat.world.worldTalk.input.text = "all";
		Tap(chat, "world/worldTalk/OnClickSend");
		Assert.Equal(1, (int)host.Sent("Chat.worldChat")["isWorldTalk"]);
		host.Reply("{\"msg\":\"all\"}");
		Assert.False(chat.world.worldTalk.gameObject.activeSelf);

		Tap(chat, "tabController/btnTabs" + (int)ChatTabType.PRIVATE);
		host.Sent("Chat.getPrivateChat");
		host.Reply("{\"Chat\":[{\"userName\":\"Ann\",\"lv\":\"3\",\"vip\":\"0\",\"state\":\"1\",\"pet\":1,\"channel\":\"7_44\","
			+ "\"Chat\":[{\"name\":\"Ann\",\"msg\":\"yo\",\"type\":\"1\",\"channel\":\"7_44\",\"time\":\"10\",\"jump\":\"0\",\"isread\":\"false\",\"uid\":\"44\"}]}]}");
		Button channel = Assert.Single(Shown<Button>(chat.privateContent));
		Assert.Equal("Ann Lv.3", channel.GetComponent<Text>().text);
		Tap(channel);
		Assert.Contains("yo", Assert.Single(Shown<Text>(chat.privateSender.content)).text);
		Assert.False(DataPort.chat.IsShowRed());
	}

	// Private chat: another player's menu asks to chat with a player who is no friend (Chat.privateChat), then
	// opens the chat on the private tab with the channels.
	[Fact]
	public void PlayerMenuOpensAPrivateChat()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":5,\"name\":\"Me\",\"vip\":0}," + TownLogin(7) + ",\"user_social\":{\"fids\":\"\"}}");
		DataPort.tip.ViewTipMenu(new TipMenuData { uid = "44" });
		EngineHost.RunFrames(1);
		Tap(PanelHost.Panel<TipMenuController>("TipMenu"), "BtnPrivateChat");
		Assert.Equal("44", (string)host.Sent("Chat.privateChat")["fid"]);
		host.Reply("{}");
		host.Sent("Chat.getPrivateChat");
		host.Reply("{\"Chat\":[{\"userName\":\"Ann\",\"lv\":\"3\",\"vip\":\"0\",\"state\":\"1\",\"pet\":1,\"channel\":\"7_44\",\"Chat\":[]}]}");
		EngineHost.RunFrames(2);
		ChatAll chat = PanelHost.Panel<ChatAll>("Chat");
		Assert.Equal((int)ChatTabType.PRIVATE, chat.tabController.CurrIndex);
		Assert.Equal("Ann Lv.3", Assert.Single(Shown<Button>(chat.privateContent)).GetComponent<Text>().text);
	}

	// A player put on the blacklist from his menu (Social.addBlack); on the friends panel's notices tab a
	// friend's request is agreed (Social.AskForPass, then the lists again), a friend's stamina taken
	// (Social.getActionGift) and given back (Social.giveAction); the blacklist tab lists the player, whose button takes
	// him off it (Social.removeBlack).
	[Fact]
	public void FriendsAgreeTakeAndGiveStaminaAndBlacklist()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20,\"vip\":0}," + TownLogin(7) + ",\"user_social\":{\"fids\":\"\",\"send_action\":2,\"accept_action\":5}}");
		DataPort.tip.ViewTipMenu(new TipMenuData { uid = "9" });
		EngineHost.RunFrames(1);
		Tap(PanelHost.Panel<TipMenuController>("TipMenu"), "BtnBlack");
		Assert.Equal("9", (string)host.Sent("Social.addBlack")["fid"]);
		host.Reply("{\"blacks\":{\"id\":1,\"uid\":7,\"fid\":9,\"name\":\"bad\",\"status\":0}}");
		host.Open("Social", SocialJumpType.NOTICE);
		host.Sent("Social.Get");
		host.Reply("{\"askForList\":{\"noticeInfo\":[{\"uid\":4,\"name\":\"d\"}],\"uApplyforNotice\":[{\"id\":1,\"apply_id\":4}]},"
			+ "\"actionNotice\":{\"noticeInfo\":[{\"uid\":2,\"name\":\"b\"}],\"uActionNotice\":[{\"id\":5,\"fid\":2}]},"
			+ "\"actionApply\":{\"uActionApply\":[{\"id\":6,\"fid\":3,\"isGive\":false}]}}");
		Social_Main social = PanelHost.Panel<Social_Main>("Social");
		Social_Notice notices = social.GetComponentInChildren<Social_Notice>();
		Button[] cells = Named(notices);
		Assert.Equal(3, cells.Length);
		Assert.Equal(new[] { "d", "b" }, cells.Take(2).Select(c => c.GetComponent<Text>().text));

		Tap(cells[0]);
		Assert.Equal("1", (string)host.Sent("Social.AskForPass")["id"]);
		host.Reply("{\"addid\":\"4\"}");
		host.Sent("Social.Get");
		host.Reply("{\"friends\":{\"socialFriends\":[{\"uid\":4,\"name\":\"d\",\"fight\":100}]},\"askForList\":{\"uApplyforNotice\":[]},"
			+ "\"actionNotice\":{\"noticeInfo\":[{\"uid\":2,\"name\":\"b\"}],\"uActionNotice\":[{\"id\":5,\"fid\":2}]}}");
		cells = Named(notices);
		Assert.Equal("b", cells[0].GetComponent<Text>().text);
		Tap(cells[0]);
		Assert.Equal("5", (string)host.Sent("Social.getActionGift")["ids"]);
		host.Reply("{\"delId\":\"5\",\"user_social\":{\"accept_action\":4}}");
		Tap(Assert.Single(Named(notices)));
		Assert.Equal("3", (string)host.Sent("Social.giveAction")["fids"]);
		host.Reply("{\"user_social\":{\"send_action\":1}}");
		Assert.Empty(Named(notices));
		Assert.Equal(0, DataPort.social.GetSocialNoticeNum());

		Tap(social, "tabController/btnTabs3");
		Social_Black_Item black = Assert.Single(Shown<Social_Black_Item>(social));
		Assert.Equal("bad", TextOf(black, "txt_name"));
		Tap(black, "OnClickRemove");
		Assert.Equal(9, (int)host.Sent("Social.removeBlack")["fid"]);
		host.Reply("{}");
		Assert.Empty(Shown<Social_Black_Item>(social));
		Assert.False(DataPort.social.CheckInBlack("9"));
	}

	// The ranking panel asks for the tab it is opened on and lists the rows with the player's own line; a tap on a
	// ranked player asks for his data and shows his info tip; the level tab asks for the level ranking.
	[Fact]
	public void RankingListsItsTabsAndShowsARankedPlayersInfo()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":12,\"name\":\"Me\",\"fight\":900}," + TownLogin(7) + ",\"user_social\":{\"fids\":\"\"}}");
		host.Open("Ranking", Rank.RankType.Pk);
		Assert.Equal("Pk", (string)host.Sent("Ranking.getRanking")["type"]);
		host.Reply("{\"ranking\":[{\"uid\":3,\"name\":\"A\",\"lv\":40,\"fight\":5000,\"lp\":120},{\"uid\":7,\"name\":\"Me\",\"lv\":12,\"fight\":900}],\"myRank\":2}");
		Rank.Ranking ranking = PanelHost.Panel<Rank.Ranking>("Ranking");
		Rank.RankingCell[] cells = ranking.tbView.content.GetComponentsInChildren<Rank.RankingCell>();
		Assert.Equal(2, cells.Length);
		Assert.Equal("A", TextOf(cells[0], "txtName"));
		Assert.Equal("120", TextOf(cells[0], "txtPoint"));
		Assert.Equal("2", TextOf(ranking, "txtRank"));

		Tap(cells[0]);
		Assert.Equal("3", (string)host.Sent("Chat.GetChatPlayerData")["ouid"]);
		host.Reply("{\"name\":\"A\",\"fight\":\"5000\",\"lv\":40}");
		TipUserInfo info = PanelHost.Panel<TipUserInfo>("TipUserInfo");
		Assert.Equal("A", TextOf(info, "nameTxt"));
		Assert.EndsWith("5000", TextOf(info, "fight"));

		Tap(ranking, "togLv");
		Assert.Equal("Lv", (string)host.Sent("Ranking.getRanking")["type"]);
		host.Reply("{\"ranking\":[{\"uid\":7,\"name\":\"Me\",\"lv\":12,\"fight\":900}],\"myRank\":1}");
		Assert.Equal("Me", TextOf(Assert.Single(ranking.tbView.content.GetComponentsInChildren<Rank.RankingCell>()), "txtName"));
		Assert.Equal("1", TextOf(ranking, "txtRank"));
	}

	// The options panel's town music switch silences the town at once, and its close button saves the
	// switches (Options.Save).
	[Fact]
	public void OptionsSaveTheSwitchesOnClose()
	{
		bool playlists = DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted;
		try
		{
			Host();
			PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20}," + TownLogin(7) + ",\"user_options\":{\"uid\":7,\"setting\":\"1,1,1,0\"}}");
			host.Open("Options");
			EngineHost.RunFrames(1);
			Toggle town = PanelHost.Panel<Transform>("Options").Find("Toggle_CitySount").GetComponent<Toggle>();
			Assert.True(town.isOn);
			town.isOn = false;
			Assert.True(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);

			Tap(PanelHost.Panel<Options>("Options"), "OnClickClose");
			JsonData saved = host.Sent("Options.Save");
			Assert.Equal(0, (int)saved["town"]);
			Assert.Equal(1, (int)saved["ui"]);
			Assert.Null(UIViewManager.FindPanel("Options"));
		}
		finally
		{
			DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = playlists;
		}
	}

	// Rename: the naming dialog in rename mode sends the typed name (Main.ResetName); the reply closes it.
	[Fact]
	public void RenameSendsTheNewName()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":10,\"name\":\"Old\"}," + TownLogin(7) + "}");
		host.Open("ResetName", "reset");
		ResetName dialog = PanelHost.Panel<ResetName>("ResetName");
		dialog.transform.Find("resetName").GetComponent<InputField>().text = "Newname";
		Tap(dialog, "resetBtn");
		JsonData sent = host.Sent("Main.ResetName");
		Assert.Equal(0, (int)sent["isInit"]);
		Assert.Equal("Newname", (string)sent["rename"]);
		host.Reply("{\"rename\":\"Newname\"}");
		Assert.Null(UIViewManager.FindPanel("ResetName"));
	}

	// A player in no guild gets the guilds' list (Guild.open); a guild that asks a higher level than his has its
	// apply button greyed and deaf; another takes his application (Guild.applyGuild); the create button's dialog founds
	// a guild (Guild.createGuild), whose main panel opens.
	[Fact]
	public void PlayerInNoGuildAppliesToOneAndCreatesHisOwn()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":10,\"gid\":0,\"spar\":500}," + TownLogin(7) + "}");
		MainController.OpenUI("GuildMain");
		host.Sent("Guild.open");
		host.Reply("{\"guildlist\":[{\"id\":3,\"name\":\"G\",\"lv\":1,\"num\":4,\"slv\":\"0\",\"sexp\":\"0\"},"
			+ "{\"id\":4,\"name\":\"H\",\"lv\":1,\"num\":2,\"lvclaim\":50,\"slv\":\"0\",\"sexp\":\"0\"}]}");
		Guild_List list = PanelHost.Panel<Guild_List>("GuildList");
		Guild_ListCell[] cells = list.tbView.content.GetComponentsInChildren<Guild_ListCell>();
		Assert.Equal(new[] { "G", "H" }, cells.Select(c => TextOf(c, "txt_name")));
		Button high = cells[1].transform.Find("btn_Apply").GetComponent<Button>();
		Assert.False(high.interactable);

		Tap(cells[0], "btn_Apply");
		Assert.Equal(3, (int)host.Sent("Guild.applyGuild")["gid"]);
		host.Reply("{\"user_guild_apply\":{\"gid\":3,\"uid\":7,\"time\":1}}");
		Assert.False(cells[0].transform.Find("btn_Apply").GetComponent<Button>().interactable);

		Tap(list, "OnClickCreate");
		Guild_Create create = list.transform.parent.GetComponentInChildren<Guild_Create>();
		create.transform.Find("txtName").GetComponent<InputField>().text = "Lions";
		Tap(create, "OnClickCreate");
		Assert.Equal("Lions", (string)host.Sent("Guild.createGuild")["name"]);
		host.Reply("{\"user\":{\"uid\":7,\"gid\":5},\"user_guild_member\":{\"uid\":7,\"gid\":5,\"duty\":2},"
			+ "\"user_guild\":{\"id\":5,\"name\":\"Lions\",\"lv\":1,\"slv\":\"0\",\"sexp\":\"0\"}}");
		EngineHost.RunFrames(2);
		Assert.Equal("Lions", TextOf(PanelHost.Panel<GuildMain>("GuildMain"), "txt_name"));
		Assert.Null(UIViewManager.FindPanel("GuildList"));
	}

	// For a guild member, the guild's floor buttons open the members (Guild.guildMember) and the guild's
	// information, which asks for the sign-in (Guild.openSign); its sign button signs (Guild.sign), its mercenaries' tab
	// lists the guild's mercenaries (GuildMercenary.getMercList), its log button the log (Guild.guildLog), its icon
	// button the icons, of which the one chosen is sent (Guild.changeIcon); the activity menu's worship entry opens
	// worship (Guild_manito.init).
	[Fact]
	public void MemberOpensTheGuildsPagesSignsAndGoesToWorship()
	{
		Host(Row("INSERT INTO base_guild_icon (id, quality, type, lv, urlPic) VALUES (?, 0, 0, 1, 1), (?, 0, 0, 1, 2)", 1, 2));
		Town(",\"uboss\":{\"gid\":3,\"uid\":7,\"num\":2},\"user_guild_member\":{\"uid\":7,\"gid\":3,\"duty\":2,\"signAward\":\"0,0\",\"signTime\":0},"
			+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"num\":2,\"signNum\":1,\"slv\":\"0,0\",\"sexp\":\"0,0\"}");
		GuildMain main = host.Open("GuildMain").GetComponent<GuildMain>();

		Tap(main, "btnGuildMember");
		Assert.Equal(3, (int)host.Sent("Guild.guildMember")["gid"]);
		host.Reply("{\"user_guild_member\":[{\"uid\":7,\"gid\":3,\"duty\":2,\"name\":\"Me\"},{\"uid\":8,\"gid\":3,\"duty\":0,\"name\":\"B\"}]}");
		Assert.Equal(2, PanelHost.Panel<Guild_Member>("GuildMember").GetComponentsInChildren<Guild_MemberCell>().Length);

		Tap(main, "btnGuildInformation");
		host.Sent("Guild.openSign");
		host.Reply("{}");
		GuildInformation info = PanelHost.Panel<GuildInformation>("GuildInformation");
		Assert.EndsWith("1/2", TextOf(info, "txtTodaySignNum"));
		Tap(info, "btnSign");
		Assert.Equal(3, (int)host.Sent("Guild.sign")["gid"]);
		host.Reply("{\"user_guild\":{\"id\":3,\"signNum\":2},\"user_guild_member\":{\"uid\":7,\"gid\":3,\"signTime\":1000000}}");
		Assert.EndsWith("2/2", TextOf(info, "txtTodaySignNum"));
		Assert.True(DataPort.guild.IsChectSignComplete());

		Tap(info, "btnTabSoldiers");
		host.Sent("GuildMercenary.getMercList");
		host.Reply("{\"user_guild_mercenary\":[{\"id\":1,\"gid\":3,\"uid\":8,\"name\":\"B\",\"pid\":1001}]}");
		Assert.Single(Shown<GuildSoldiersCell>(info));

		Tap(info, "OnClickGuildLog");
		Assert.Equal(3, (int)host.Sent("Guild.guildLog")["gid"]);
		host.Reply("{\"user_guild_log\":[{\"id\":1,\"gid\":3,\"type\":1,\"info\":\"B joined\",\"time\":900}]}");
		Assert.Equal("B joined", TextOf(Assert.Single(PanelHost.Panel<GuildLog>("GuildLog").GetComponentsInChildren<GuildLogCell>()), "txtName"));

		// the information again (the log took its place): its icon button
		Tap(main, "btnGuildInformation");
		host.Sent("Guild.openSign");
		host.Reply("{}");
		Tap(PanelHost.Panel<GuildInformation>("GuildInformation"), "btnChangeHead");
		Guild_ChangeIcon icons = PanelHost.Panel<Guild_ChangeIcon>("GuildChangeIcon");
		Tap(Shown<Guild_ChangeIconCell>(icons)[1], "btn");
		Tap(icons, "OnClickYes");
		Assert.Equal(2, (int)host.Sent("Guild.changeIcon")["iconid"]);

		Tap(main, "btnGuildPlay");
		Tap(PanelHost.Panel<GuildPlay>("GuildPlay"), "Objs2");
		Assert.Equal(3, (int)host.Sent("Guild_manito.init")["gid"]);
	}

	// The player's guild (3, level 2) with its sciences at level 0.
	const string Guild = "\"user\":{\"uid\":7,\"gid\":3,\"roleId\":1001,\"consCoin\":100,\"gold\":500},\"user_guild_member\":{\"uid\":7,\"gid\":3},"
		+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0,0,0,0,0\",\"sexp\":\"0,0,0,0,0\"}";

	// A science's donate button donates (Guild.donation); the reply's level shows on its cell. The log button
	// lists the donations (Guild.scienceLog).
	[Fact]
	public void ScienceDonationShowsTheNewLevel()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gid\":3,\"consCoin\":100}," + TownLogin(7) + ",\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0\",\"sexp\":\"0\"}}");
		host.Open("GuildScienceList");
		host.Sent("Guild.open");
		host.Reply("{}");
		GuildScienceCell cell = PanelHost.Panel<GuildScienceListController>("GuildScienceList").tbView.content.GetComponentInChildren<GuildScienceCell>();
		Assert.EndsWith("0", TextOf(cell, "txt_lv"));

		Tap(cell, "objButton");
		JsonData sent = host.Sent("Guild.donation");
		Assert.Equal(1, (int)sent["id"]);
		Assert.Equal(3, (int)sent["gid"]);
		host.Reply("{\"user\":{\"uid\":7,\"consCoin\":50},\"user_guild\":{\"id\":3,\"slv\":\"1\",\"sexp\":\"0\"}}");
		cell = PanelHost.Panel<GuildScienceListController>("GuildScienceList").tbView.content.GetComponentInChildren<GuildScienceCell>();
		Assert.EndsWith("1", TextOf(cell, "txt_lv"));
		Assert.Equal("0/300", TextOf(cell, "txt_prog"));

		Tap(PanelHost.Panel<GuildScienceListController>("GuildScienceList"), "OnClickBtnOpenLog");
		host.Sent("Guild.scienceLog");
		host.Reply("{\"sciencelogs\":[{\"content\":\"0,Me,Members,50\",\"time\":900}]}");
		Assert.Single(Shown<GuildScienceLogCell>(PanelHost.Panel<GuildScienceLogListController>("GuildScienceLogList")));
	}

	// A science the guild's record (slv) does not list yet is at level 0; its donate button donates it too.
	[Fact]
	public void ScienceDonationOfAScienceWithoutARecord()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"gid\":3,\"consCoin\":100}," + TownLogin(7) + ",\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0\",\"sexp\":\"0\"}}");
		host.Open("GuildScienceList");
		host.Sent("Guild.open");
		host.Reply("{}");
		GuildScienceCell cell = PanelHost.Panel<GuildScienceListController>("GuildScienceList").tbView.content.GetComponentsInChildren<GuildScienceCell>()[1];
		Assert.Equal("Attendance", TextOf(cell, "txt_name"));

		Tap(cell, "objButton");
		Assert.Equal(2, (int)host.Sent("Guild.donation")["id"]);
	}

	// The guild's activity menu opens the boss (GuildBoss.config), whose inspire button inspires
	// (Embrave.embrave): the inspiring hero raises the bonus; its fight button readies the boss fight: the attempts
	// left and the featured heroes. Its prize button lists the members' prizes.
	[Fact]
	public void BossInspiresAndReadiesTheFight()
	{
		Host(Row("INSERT INTO base_prize_rank (id, type, name, award) VALUES (1, 2, ?, 'gold:10')", "1-3"));
		host.Texts("23075", "left {0}");
		Town(",\"uboss\":{\"gid\":3,\"uid\":7,\"num\":2},\"user_guild_member\":{\"uid\":7,\"gid\":3},"
			+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0,0,0,0,0\",\"sexp\":\"0,0,0,0,0\"}");
		Tap(host.Open("GuildMain"), "btnGuildPlay");
		Tap(PanelHost.Panel<GuildPlay>("GuildPlay"), "Objs1");
		host.Sent("GuildBoss.config");
		host.Reply("{\"uboss\":{\"gid\":3,\"uid\":7,\"num\":2,\"count\":1500,\"challenge\":\"1001\"},\"rank1\":1,\"rank2\":4,"
			+ "\"config\":{\"id\":1,\"fid\":1011,\"award\":\"gold:10\",\"cost\":10},\"guildbosslist\":[{\"gid\":3,\"uid\":7,\"name\":\"Me\",\"count\":1500,\"rank\":1}]}");
		GuildBossController boss = PanelHost.Panel<GuildBossController>("GuildBoss");
		Assert.Equal("0%", TextOf(boss, "txtInspire"));

		Tap(boss, "OnClickOpenInspire");
		Tap(boss, "btnInspire");
		host.Sent("Embrave.embrave");
		host.Reply("{\"inspire\":[{\"name\":\"Me\",\"user_pet\":{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"grow\":0},\"user_dress\":[]}]}");
		Assert.Equal("10%", TextOf(boss, "txtInspire"));
		Assert.Equal("Me", TextOf(boss, "txtName0"));

		Tap(boss, "OnClickFight");
		GuildBossReadyFight ready = PanelHost.Panel<GuildBossReadyFight>("GuildBossReadyFight");
		Assert.Equal("left 2", TextOf(ready, "txtFightNum"));
		Assert.Equal(1001, ready.transform.Find("cellHeroList").GetComponentInChildren<CommonCell>().Data.baseId);

		Tap(boss, "OnClickPrize");
		Assert.Equal("1-3", TextOf(Assert.Single(Shown<GuildBossPrizeRankCell>(PanelHost.Panel<GuildBossPrizeRank>("GuildBossPrizeRank"))), "txtName"));
	}

	// The guild war panel asks for the war (GuildFight.open) and shows the two guilds; its team button shows the
	// player's own teams, a slot each. Opened again once the war is over, its ranking button lists the guilds
	// (GuildFight.ranking), its likes button counts the player's likes (GuildFight.getThumb).
	[Fact]
	public void GuildWarShowsBothGuildsAndMyTeams()
	{
		Host();
		PanelHost.Before("{" + Guild + "," + TownLogin(7) + "}");
		host.Open("GuildFightList");
		host.Sent("GuildFight.open");
		host.Reply("{\"type\":1,\"enemyguild\":{\"id\":4,\"name\":\"Foe\",\"lv\":3},"
			+ "\"myteamlist\":[{\"id\":1,\"uid\":7,\"teamid\":1,\"formation\":\"1001,0,0\",\"blood\":\"100,0,0\",\"lv\":\"1,0,0\",\"grow\":\"0,0,0\"}],\"enemyteamlist\":[]}");
		GuildFightList war = PanelHost.Panel<GuildFightList>("GuildFightList");
		Assert.Equal("Foe", TextOf(war, "topCellEnemy/txtName"));
		Assert.Equal("G", TextOf(war, "topCellMy/txtName"));

		Tap(war, "panelReady/onClickMyTeam");
		GuildFightMyTeam teams = PanelHost.Panel<GuildFightMyTeam>("GuildFightMyTeam");
		Assert.Equal(3, teams.GetComponentsInChildren<GuildFightUI.GuildFightTeamCell>().Length);

		Tap(war, "onClickClose");
		host.Open("GuildFightList");
		host.Sent("GuildFight.open");
		host.Reply("{\"type\":3,\"win\":1,\"myteamlist\":[],\"myteamlistOld\":[],\"enemyteamlist\":[],\"enemyteamlistOld\":[]}");
		war = PanelHost.Panel<GuildFightList>("GuildFightList");
		Tap(war, "panelEnd/onClickRank");
		host.Sent("GuildFight.ranking");
		host.Reply("{\"ranklist\":[{\"id\":4,\"name\":\"Foe\",\"fightrank\":1}]}");
		Assert.Contains("Foe", Shown<GuildFightUI.GuildFightRankCell>(PanelHost.Panel<GuildFightRank>("GuildFightRank")).Select(c => TextOf(c, "txtName")));
		Tap(war, "panelEnd/onClickMyGood");
		host.Sent("GuildFight.getThumb");
		host.Reply("{\"userlist\":[{\"uid\":8,\"name\":\"B\",\"pid\":1001}],\"totalNum\":2}");
		Assert.Equal("x2", TextOf(PanelHost.Panel<GuildFightGood>("GuildFightGood"), "txtNum"));
	}

	// The guild's dice (three bets a day) opened by a guild's member, the dice's animation skipped.
	GameGuessController Dice()
	{
		Host(Row("INSERT INTO base_guild_craps (type, value) VALUES (?, ?)", "CRAPS_TIMES", "3"));
		PanelHost.Before("{\"serverTime\":1000," + Guild + "," + TownLogin(7) + ",\"user_craps\":{\"num\":1,\"win\":0,\"serialWin\":0,\"award\":\"gold:100\"}}");
		host.Texts("55030", "big");
		host.Open("GameGuess");
		host.Sent("Guild_craps.initCrops");
		host.Reply("{\"rankList\":[]}");
		GameGuessController dice = PanelHost.Panel<GameGuessController>("GameGuess");
		dice.transform.Find("toggle_skipAnimation").GetComponent<Toggle>().isOn = true;
		return dice;
	}

	// A bet on big (Guild_craps.betCrops, the dice's animation skipped) shows the won bet's result; a bet on
	// small, a second later, the lost bet's.
	[Fact]
	public void DiceBetShowsItsResult()
	{
		GameGuessController dice = Dice();

		Tap(dice, "btnBig");
		Assert.Equal(1, (int)host.Sent("Guild_craps.betCrops")["bet"]);
		host.Reply("{\"isWin\":1,\"isDice\":0,\"isBig\":1,\"total\":12,\"cAward\":\"gold:100\",\"craps\":\"4,4,4\",\"eAward\":\"\",\"user_craps\":{\"num\":2}}");
		EngineHost.RunFrames(2);
		Assert.Equal("big", TextOf(PanelHost.Panel<GameGuessSucceedController>("GameGuessSucceed"), "txt_Imgreuslt"));
		Assert.Equal(2, DataPort.guessGame.userGuess.num);

		// a bet goes out a second after the last one at the earliest
		int now = Singleton.Instance.curServerTime;
		Assert.True(EngineHost.RunUntil(() => Singleton.Instance.curServerTime > now, 2f));
		Tap(dice, "btnSmall");
		Assert.Equal(0, (int)host.Sent("Guild_craps.betCrops")["bet"]);
		host.Reply("{\"isWin\":0,\"isDice\":0,\"isBig\":1,\"total\":12,\"cAward\":\"gold:10\",\"craps\":\"4,4,4\",\"eAward\":\"\",\"user_craps\":{\"num\":3}}");
		EngineHost.RunFrames(2);
		Assert.Equal("big", TextOf(PanelHost.Panel<GameGuessLoseController>("GameGuessLose"), "txt_Imgreuslt"));
		Assert.Equal(3, DataPort.guessGame.userGuess.num);
	}

	// A bet whose reply has no extra award (no eAward) shows its result too.
	[Fact]
	public void DiceBetWithoutAnExtraAwardShowsItsResult()
	{
		GameGuessController dice = Dice();

		Tap(dice, "btnBig");
		host.Sent("Guild_craps.betCrops");
		host.Reply("{\"isWin\":1,\"isDice\":0,\"isBig\":1,\"total\":12,\"cAward\":\"gold:100\",\"craps\":\"4,4,4\",\"user_craps\":{\"num\":2}}");
		EngineHost.RunFrames(2);
		Assert.Equal("big", TextOf(PanelHost.Panel<GameGuessSucceedController>("GameGuessSucceed"), "txt_Imgreuslt"));
	}

	// Worship: a statue's player, tapped, shows his card, whose gold button worships him (Guild_manito.manitoGod);
	// the award shows in its tip and the worships left go down, the day's first worship's popup follows. The show button
	// shows the ranks' awards, whose close shows the statues' badges again.
	[Fact]
	public void WorshipOfAStatuesPlayer()
	{
		Host(Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "GOLD_AWARD", "consCoin:10"),
			Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "SPAR_AWARD", "consCoin:20"),
			Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "LUCKY_SPAR_AWARD", "spar:500"),
			Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "GOLD_COST", "100"),
			Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "SPAR_COST", "50"),
			Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "RANK_AWARD", "gold:5,spar:1|gold:4,spar:1|gold:3,spar:1|gold:2,spar:1|gold:1,spar:1"));
		PanelHost.Before("{\"serverTime\":1000," + Guild + "," + TownLogin(7) + ",\"user_guild_manito\":{\"uid\":7,\"num\":0,\"manitoRole\":\"0,0,0\"},"
			+ "\"manitoList\":[{\"uid\":8,\"name\":\"B\",\"fight\":100}]}");
		host.Texts("23004", "{0}/{1}");
		host.Open("Manito");
		Assert.Equal(3, (int)host.Sent("Guild_manito.init")["gid"]);
		host.Reply("{}");
		Manito_controller manito = PanelHost.Panel<Manito_controller>("Manito");
		Assert.Equal("3/3", TextOf(manito, "txt_times"));
		Assert.Equal("B", TextOf(manito, "role0/txt_name"));

		Tap(manito, "role0");
		Tap(manito, "info/OnClickGold");
		JsonData sent = host.Sent("Guild_manito.manitoGod");
		Assert.Equal(8, (int)sent["manito"]);
		Assert.Equal(2, (int)sent["type"]);
		host.Reply("{\"award\":\"consCoin:10\",\"isfirst\":1,\"user_guild_manito\":{\"uid\":7,\"num\":1,\"manitoRole\":\"2,0,0\"}}");
		// the award's tip shows base.sql's item of the money consCoin
		Assert.Equal("consCoin", PanelHost.Panel<TipManage>("TipUp").GetComponentInChildren<CommonCell>().Data.name);
		Assert.Equal("2/3", TextOf(manito, "txt_times"));
		Assert.False(manito.info.gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => UIViewManager.FindPanel("ManitoLucky") != null, 3f), "no lucky popup");

		Tap(manito, "OnClickShow");
		ManitoIns_controller awards = PanelHost.Panel<ManitoIns_controller>("ManitoIns");
		Assert.Equal("X5", TextOf(awards, "txt_topOne1"));
		GameObject badges = manito.transform.Find("statusController").gameObject;
		Assert.False(badges.activeSelf);
		// its close shows the statues and their status badges again
		Tap(awards, "OnClickClose");
		Assert.True(badges.activeSelf);
	}

	// Refusals with their tips (TipSys): a name too short; the war of a guild below its level, from
	// the guild's activity menu.
	[Fact]
	public void RefusalsShowTheirTips()
	{
		Host();
		Town(",\"uboss\":{\"gid\":3,\"uid\":7,\"num\":2},\"user_guild_member\":{\"uid\":7,\"gid\":3},"
			+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":1,\"slv\":\"0\",\"sexp\":\"0\"}", 10);
		host.Texts("38091", "4 to 12 letters", "22015", "not open yet");
		host.Open("ResetName", "reset");
		ResetName dialog = PanelHost.Panel<ResetName>("ResetName");
		dialog.transform.Find("resetName").GetComponent<InputField>().text = "ab";
		Tap(dialog, "resetBtn");
		Assert.Equal("4 to 12 letters", Tip());

		Tap(host.Open("GuildMain"), "btnGuildPlay");
		Tap(PanelHost.Panel<GuildPlay>("GuildPlay"), "Objs3");
		Assert.Equal("not open yet", Tip());
		Assert.Null(UIViewManager.FindPanel("GuildFightList"));
	}
}
