// Quests, achievements, announcements, mail, chat, friends, guild, options: the server's
// replies handed to the program's own SocketController.before, its pushes to SocketController.SendBoUser and
// its api callbacks, then the port rules their screens use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssetBundles;
using DB;
using LitJson;
using SimpleSQL;
using SQLite;
using UnityEngine;
using Xunit;
using static TestDatabase;

[Collection("Engine")]
public class JobsSocialTests : IDisposable
{
	GameObject dbManager;
	// Port_mission.Load sets the music volume for the tutorial through TeachStepManage.SetBgmVolume.
	static readonly FieldInfo LastTeachForVol = typeof(TeachStepManage).GetField("lastTeachForVol", BindingFlags.NonPublic | BindingFlags.Static);
	readonly object lastTeachForVol = LastTeachForVol.GetValue(null);
	readonly float playlistVolume = DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume;

	public JobsSocialTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
		// Singleton.Instance (server time) is made from the "God" prefab.
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
	}

	public void Dispose()
	{
		LastTeachForVol.SetValue(null, lastTeachForVol);
		DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = playlistVolume;
		DataPort.Reset();
		TestDatabase.Close(dbManager);
		EngineHost.Reset();
	}

	/// <summary>The game database built from base.sql plus the test's own rows (SQL with ? parameters), opened by
	/// DBManager.InitDB from the "db" bundle as the program does.</summary>
	void Database(params object[][] inserts)
	{
		dbManager = TestDatabase.Open(inserts);
	}

	/// <summary>A push as SocketServer hands "sig_boUser" to the handler SocketController.connectGame registers.</summary>
	static void Push(string json)
	{
		typeof(SocketController).GetMethod("SendBoUser", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { JsonMapper.ToObject(json) });
	}

	// The quest list (Port_mission), daily liveness quests and chest (Port_missionDaily) and buyback
	// offers (BuyBackPort) loaded from the replies, read as MissionListController / DayMissionBox / the red
	// dots do.
	[Fact]
	public void QuestRepliesFillMainDailyAndBuybackLists()
	{
		Database(
			Row("INSERT INTO base_mission (id, name, isMain, lv, c_num) VALUES (?, ?, ?, ?, ?)", 101, "main", 1, 1, 3),
			Row("INSERT INTO base_mission (id, name, isMain, lv, c_num) VALUES (?, ?, ?, ?, ?)", 201, "side", 0, 20, 1),
			Row("INSERT INTO base_mission_lively (id, sort, lively) VALUES (?, ?, ?)", 1, 2, 60),
			Row("INSERT INTO base_mission_lively (id, sort, lively) VALUES (?, ?, ?)", 2, 1, 30));
		Assert.True(Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":10,\"setmid\":201,\"lively\":40}," +
			"\"user_mission\":[{\"id\":1,\"uid\":7,\"mid\":101,\"progress\":1,\"status\":0,\"isReceive\":true}," +
			"{\"id\":2,\"uid\":7,\"mid\":201,\"progress\":0,\"status\":0,\"isReceive\":true}]}").success);

		// The pinned side quest needs level 20: the main quest is the one shown in town.
		Assert.Equal(101, DataPort.mission.GetCurrDoMission().mid);
		Assert.Single(DataPort.mission.GetAllMissionBuyType(1));
		Assert.False(DataPort.mission.isHaveNew());

		// A finished quest turns the red dot on; a swept one is removed.
		Assert.True(Before("{\"updateMission\":{\"id\":1,\"uid\":7,\"mid\":101,\"progress\":3,\"status\":1,\"isReceive\":true}}").success);
		Assert.Equal(3, DataPort.mission.GetUserMission(101).progress);
		Assert.True(DataPort.mission.isHaveNew());
		Assert.True(Before("{\"delectMissions\":101}").success);
		Assert.Null(DataPort.mission.GetUserMission(101));
		Assert.Equal(201, DataPort.mission.GetAllUserMission()[0].mid);

		// Liveness chests: slot i pairs with the i-th lowest sort; 40 reaches the 30 chest only.
		Assert.True(Before("{\"user_mission_daily\":[{\"id\":5,\"uid\":7,\"mid\":301,\"progress\":1,\"status\":1}]," +
			"\"user_mission_box\":{\"id\":1,\"uid\":7,\"status\":\"0,0\"}}").success);
		Assert.True(DataPort.missionDaily.isHaveNew());
		Assert.True(DataPort.missionDaily.HasGetBox());
		Assert.True(Before("{\"user_mission_box\":{\"id\":1,\"uid\":7,\"status\":\"1,0\"}}").success);
		Assert.False(DataPort.missionDaily.HasGetBox());

		// Buyback: the button shows while any offer exists; the red dot only for one unclaimed and unexpired.
		Assert.False(DataPort.bugBack.isBuyBackBtnShow());
		Assert.True(Before("{\"user_buyback\":[{\"id\":1,\"uid\":7,\"bid\":1,\"isGet\":\"0\",\"stime\":0,\"etime\":900}," +
			"{\"id\":2,\"uid\":7,\"bid\":2,\"isGet\":\"0\",\"stime\":0,\"etime\":2000}]}").success);
		Assert.True(DataPort.bugBack.HasBuyBack());
		Assert.True(Before("{\"user_buyback\":{\"id\":2,\"isGet\":\"1\"}}").success);
		Assert.Equal(2, DataPort.bugBack.UserBuyback.Count);
		Assert.False(DataPort.bugBack.HasBuyBack());
		Assert.True(DataPort.bugBack.isBuyBackBtnShow());
	}
	// Achievements (AchievePort) as ActivCellAchieve and the activity red dot read them.
	[Fact]
	public void AchievementUpdateToClaimableRaisesTheFlagAndClaimingDropsIt()
	{
		var flags = new List<bool>();
		DataPort.achieve.onValueChangedMsg += flags.Add;
		Assert.True(Before("{\"user_achieve\":[{\"id\":1,\"uid\":7,\"aid\":11,\"type\":1,\"progress\":0,\"status\":0}," +
			"{\"id\":2,\"uid\":7,\"aid\":12,\"type\":1,\"progress\":5,\"status\":1}]}").success);
		// First loads add silently, even a claimable one.
		Assert.Equal(2, DataPort.achieve.GetUserAll().Count);
		Assert.False(DataPort.achieve.isAchieveComplete);

		Assert.True(Before("{\"user_achieve\":{\"id\":1,\"uid\":7,\"aid\":11,\"type\":1,\"progress\":9,\"status\":1}}").success);
		Assert.True(DataPort.achieve.isAchieveComplete);
		Assert.Equal(9, DataPort.achieve.GetUserAchieve(1).progress);

		// Achieve.getAwards: the claimed one goes to status 2, but the other is still claimable.
		Assert.True(Before("{\"user_achieve\":{\"id\":1,\"uid\":7,\"aid\":11,\"type\":1,\"progress\":9,\"status\":2}}").success);
		Assert.True(DataPort.achieve.isAchieveComplete);
		Assert.True(Before("{\"user_achieve\":{\"id\":2,\"uid\":7,\"aid\":12,\"type\":1,\"progress\":5,\"status\":2}}").success);
		Assert.False(DataPort.achieve.isAchieveComplete);
		Assert.Equal(new[] { true, false }, flags);
	}

	// The cover announcement (NoticePort, read by Notice) and the player's notice setting (user_noticeAct)
	// that MainController checks before it opens the activity notices.
	[Fact]
	public void AnnouncementRepliesFillTheNoticeAndTheNoticeSetting()
	{
		Assert.True(Before("{\"user\":{\"uid\":7,\"lv\":5},\"notice\":{\"baseNotice\":{\"id\":3,\"starttime\":\"0\",\"endtime\":\"100\"," +
			"\"gmtitle\":\"gm\",\"title\":\"Hello\",\"content\":\"a\\\\nb\",\"time\":\"1\"}}}").success);
		Assert.Equal("Hello", DataPort.notice.baseNotice.title);
		// A later reply without baseNotice keeps it.
		Assert.True(Before("{\"notice\":{}}").success);
		Assert.Equal(3, DataPort.notice.baseNotice.id);

		Assert.True(Before("{\"user_noticeAct\":{\"uid\":\"7\",\"isAuto\":\"1\"}}").success);
		Assert.Equal(1, DataPort.noticeAct.userData.isAuto);
	}

	// The mail list (MailBLL) from mailInfo / the Mail.MyMails callback, read, claimed and sorted as the
	// Mail and MailDetail screens do.
	[Fact]
	public void MailListTakesTableMailFromBaseListAndTracksReadAndClaimed()
	{
		Assert.True(Before("{\"serverTime\":1000,\"mailInfo\":{" +
			"\"baselist\":[{\"id\":5,\"title\":\"T5\",\"content\":\"C5\",\"prizes\":\"i_1:1\",\"time\":0,\"startlv\":1,\"endlv\":99," +
			"\"regtime_s\":0,\"regtime_e\":0,\"starttime\":0,\"endtime\":5000}]," +
			"\"list\":[{\"id\":1,\"mid\":5,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":1}," +
			"{\"id\":2,\"mid\":0,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":0," +
			"\"prizes\":\"\",\"expirationTime\":3000,\"content\":\"C\",\"title\":\"T\"}]}}").success);
		List<User_mail> mails = DataPort.mail.user_mail;
		Assert.Equal(2, mails.Count);
		Assert.Equal("T5", mails[0].title);
		Assert.Equal(5000, mails[0].endtime);
		Assert.Equal("T", mails[1].title);
		Assert.True(DataPort.mail.Available());

		// MailDetail after Mail.GetPrize / Mail.ReadMail: status 2, the newest mail first.
		DataPort.mail.UpdataStatus(new[] { "2", "x" }, (int)ENUM_MAIL_STATUS.READ);
		Assert.False(DataPort.mail.Available());
		DataPort.mail.sortUserMailList();
		Assert.Equal(new[] { 2, 1 }, mails.ConvertAll(m => m.id));
		Assert.Same(mails, DataPort.mail.user_mail);

		// The timed poll (CheckForMailNew) replaces the list.
		DataPort.mail.CheckForMail(JsonMapper.ToObject("[{\"id\":3,\"mid\":5,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":0}]"), true);
		Assert.Single(DataPort.mail.user_mail);
		Assert.Equal("C5", DataPort.mail.user_mail[0].content);
		Assert.True(DataPort.mail.Available());
	}

	// Chat pushes ("sig_boUser", sigType Chat) into Port_chat: world messages (blacklist filtered, horns
	// not), private messages into the channel list from Chat.getPrivateChat, with its red dot.
	[Fact]
	public void ChatPushesFillWorldAndPrivateChannels()
	{
		// The chat red dot checks the unlock table (base_openfunc).
		Database();
		Assert.True(Before("{\"user\":{\"uid\":7,\"lv\":5}}").success);
		DataPort.social.PostGetBlackFriendCb(JsonMapper.ToObject("[{\"id\":1,\"uid\":7,\"fid\":55}]"));
		var world = new List<string>();
		DataPort.chat.onReceivedWorld += (n, m) => world.Add(m);

		Push("{\"sigType\":\"Chat\",\"ChatType\":\"worldChat\",\"name\":\"Ann,3,44\",\"msg\":\"hi\"}");
		Push("{\"sigType\":\"Chat\",\"ChatType\":\"worldChat\",\"name\":\"Bad,3,55\",\"msg\":\"spam\"}");
		Push("{\"sigType\":\"Chat\",\"ChatType\":\"worldChat\",\"name\":\"Bad,3,55\",\"msg\":\"horn\",\"horn\":1}");
		Assert.Equal(new[] { "hi", "horn" }, world);
		Assert.Equal(2, DataPort.chat.worldChat.Count);
		Assert.True(DataPort.chat.HaveWorldNew);

		// Chat.getPrivateChat's reply (the callback of GetPrivateData), then a push on that channel.
		DataPort.chat.SetPrivateN(JsonMapper.ToObject("[{\"userName\":\"Ann\",\"lv\":\"3\",\"vip\":\"0\",\"state\":\"1\",\"pet\":1,\"channel\":\"7_44\"," +
			"\"Chat\":[{\"name\":\"Me\",\"msg\":\"yo\",\"type\":\"0\",\"channel\":\"7_44\",\"time\":\"10\",\"jump\":\"0\",\"isread\":\"true\",\"uid\":\"7\"}]}]"));
		Assert.False(DataPort.chat.IsShowRed());
		string channel = null;
		DataPort.chat.onReceivedPrivate += (n, c, c2) => channel = c;
		Push("{\"sigType\":\"Chat\",\"ChatType\":\"privateChat\",\"userName\":\"Ann\",\"lv\":\"3\",\"vip\":\"0\",\"state\":\"1\",\"pet\":1,\"channel\":\"7_44\"," +
			"\"Chat\":{\"name\":\"Ann\",\"msg\":\"hey\",\"type\":\"1\",\"channel\":\"7_44\",\"time\":\"5\",\"jump\":\"0\",\"isread\":\"false\",\"uid\":\"44\"}}");
		Assert.Equal("7_44", channel);
		ChatUserPrivateData ann = Assert.Single(DataPort.chat.ListChatUserPrivate);
		Assert.Equal(new[] { "hey", "yo" }, ann.chatData.ConvertAll(c => c.msg));
		Assert.True(DataPort.chat.IsShowRed());
		ann.UpdateRead();
		Assert.False(DataPort.chat.IsShowRed());
	}

	// Friends, stamina notices and blacklist from the Social.Get callback (SocialBLL.Get_cb) and
	// user_social, counted as the social red dot counts them.
	[Fact]
	public void SocialReplyFillsFriendsNoticesAndBlacklist()
	{
		Assert.True(Before("{\"user_social\":{\"send_action\":2,\"accept_action\":5}}").success);
		DataPort.social.Get_cb(JsonMapper.ToObject("{" +
			"\"friends\":{\"socialFriends\":[{\"uid\":2,\"name\":\"b\",\"fight\":100,\"vip\":0,\"lv\":9},{\"uid\":3,\"name\":\"c\",\"fight\":300,\"vip\":0,\"lv\":1}]," +
			"\"SEND_ACTION_MAX\":\"10\",\"ACCEPT_ACTION_MAX\":\"20\",\"DEFAULT_NUMBEROF_FRIENDS\":\"30\"}," +
			"\"askForList\":{\"noticeInfo\":[{\"uid\":4,\"name\":\"d\"}],\"uApplyforNotice\":[{\"id\":1,\"apply_id\":4}]}," +
			"\"actionNotice\":{\"noticeInfo\":[{\"uid\":2,\"name\":\"b\"}],\"uActionNotice\":[{\"id\":1,\"fid\":2},{\"id\":2,\"fid\":3},{\"id\":3,\"fid\":9}]}," +
			"\"actionApply\":{\"uActionApply\":[{\"id\":1,\"fid\":2,\"isGive\":false},{\"id\":2,\"fid\":3,\"isGive\":true}]}," +
			"\"blacks\":{\"id\":1,\"uid\":7,\"fid\":55}}"), null);
		Assert.True(DataPort.social.isInitData);
		Assert.Equal(new[] { 3, 2 }, DataPort.social.Friends.ConvertAll(f => f.uid));
		Assert.Equal(20, DataPort.social.ACCEPT_ACTION_MAX);
		Assert.Equal("b", DataPort.social.Action_Notice[0].info.name);
		Assert.Equal(4, DataPort.social.MakeFriend_Notice[0].info.uid);
		// 1 request + 3 stamina notices capped by send_action 2 + 1 stamina not yet given back.
		Assert.Equal(4, DataPort.social.GetSocialNoticeNum());
		Assert.True(DataPort.social.IsTipOnBaseCamp);
		Assert.True(DataPort.social.CheckInBlack("55"));
		Assert.False(DataPort.social.CheckInBlack("2"));

		// Taking several stamina gifts at once clears them all; giving back one marks that friend.
		DataPort.social.DelNotice("1,2");
		Assert.False(DataPort.social.IsHaveGetAciton());
		Assert.Equal(2, DataPort.social.GetSocialNoticeNum());
		DataPort.social.UpdateApplyNotice("2");
		Assert.False(DataPort.social.IsHaveApplyAciton());
		Assert.Equal(1, DataPort.social.GetSocialNoticeNum());
	}
	// The player's guild, members, guild list and applications from the replies, the sign-in box rule
	// (GuildInformation) and the "evict" push that drops the guild.
	[Fact]
	public void GuildRepliesFillGuildMembersAndApplicationsAndEvictionDropsThem()
	{
		Database();
		Assert.True(Before("{\"user\":{\"uid\":7,\"lv\":30,\"gid\":3},\"user_guild\":{\"id\":3,\"name\":\"G\",\"signNum\":12}," +
			"\"user_guild_member\":[{\"id\":1,\"gid\":3,\"uid\":7,\"signAward\":\"1,0\"},{\"id\":2,\"gid\":3,\"uid\":8},{\"id\":3,\"gid\":4,\"uid\":9}]," +
			"\"guildlist\":[{\"id\":3,\"name\":\"G\"},{\"id\":4,\"name\":\"H\"}],\"user_guild_apply\":{\"gid\":4,\"uid\":7,\"time\":1}}").success);
		Assert.Equal("G", DataPort.guild.userGuild.name);
		Assert.Equal(new[] { 7, 8 }, DataPort.guild.GetDataAllUserMember().ConvertAll(m => m.uid));
		Assert.Equal(2, DataPort.guild.userGuildList.Count);
		Assert.NotNull(DataPort.guild.GetMyApplyBuyGID(4));
		Assert.Null(DataPort.guild.GetMyApplyBuyGID(3));
		// 12 signs reach the second box (10), not yet taken.
		Assert.True(DataPort.guild.IsCanGetGuildSignBox());
		Assert.True(Before("{\"user_guild_member\":{\"uid\":7,\"signAward\":\"1,1\"},\"guildlist\":{\"id\":4,\"name\":\"H2\"}}").success);
		Assert.False(DataPort.guild.IsCanGetGuildSignBox());
		Assert.Equal("H2", DataPort.guild.userGuildList[1].name);

		Push("{\"sigType\":\"evict\"}");
		Assert.Null(DataPort.guild.userGuild);
		Assert.Empty(DataPort.guild.GetDataAllUserMember());
	}

	// The sound options (user_options) applied to the audio as OptionBLL does on each place change.
	[Fact]
	public void OptionsReplySetsTheSoundOfEachPlace()
	{
		bool playlists = DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted, mixer = DarkTonic.MasterAudio.MasterAudio.MixerMuted;
		try
		{
			// town on, fight off, ui on, stop-all off
			Assert.True(Before("{\"user_options\":{\"uid\":7,\"setting\":\"1,0,1,0\"}}").success);
			DataPort.option.currentPlace = OptionBLL.Place.Town;
			Assert.False(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);
			Assert.False(DarkTonic.MasterAudio.MasterAudio.MixerMuted);
			DataPort.option.currentPlace = OptionBLL.Place.Fight;
			Assert.True(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);
			Assert.True(DarkTonic.MasterAudio.MasterAudio.MixerMuted);

			// Stop-all silences the town too.
			Assert.True(Before("{\"user_options\":{\"uid\":7,\"setting\":\"1,1,1,1\"}}").success);
			Assert.True(DataPort.option.user.isStopAllMusic);
			DataPort.option.currentPlace = OptionBLL.Place.Town;
			Assert.True(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);
			Assert.True(DarkTonic.MasterAudio.MasterAudio.MixerMuted);
		}
		finally
		{
			DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = playlists;
			DarkTonic.MasterAudio.MasterAudio.MixerMuted = mixer;
		}
	}
	// A first options reply with stop-all on silences the town's music and the UI at once, with no place change.
	[Fact]
	public void OptionsReplyWithStopAllSilencesAtOnce()
	{
		bool playlists = DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted, mixer = DarkTonic.MasterAudio.MasterAudio.MixerMuted;
		try
		{
			Assert.True(Before("{\"user_options\":{\"uid\":7,\"setting\":\"1,1,1,1\"}}").success);
			Assert.True(DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted);
			Assert.True(DarkTonic.MasterAudio.MasterAudio.MixerMuted);
		}
		finally
		{
			DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = playlists;
			DarkTonic.MasterAudio.MasterAudio.MixerMuted = mixer;
		}
	}
	// Guild war: the team lists of the GuildFight replies as GuildFightList hands them to
	// Port_GuildFight.LoadUserData, the rematch pair and the empty-slot rule of the line-up screen.
	[Fact]
	public void GuildWarTeamsLoadWithoutEmptyLineUpsAndFindTheRematch()
	{
		Database();
		Assert.True(Before("{\"user\":{\"uid\":7,\"lv\":25,\"gid\":3}}").success);
		DataPort.guildFight.LoadUserData(JsonMapper.ToObject("{\"type\":2," +
			"\"myteamlist\":[{\"id\":1,\"uid\":7,\"formation\":\"1001,2001,0\",\"blood\":\"100,50,0\"},{\"id\":2,\"uid\":7,\"formation\":\"0,0,0\"},{\"id\":3,\"uid\":8,\"formation\":\"2002,0,0\"}]," +
			"\"enemyteamlist\":[{\"id\":9,\"uid\":20,\"formation\":\"3001,0,0\",\"isfight\":true,\"activeid\":1},{\"id\":10,\"uid\":21,\"formation\":\"3002,0,0\",\"isfight\":false,\"activeid\":3}]}"));
		Assert.Equal(2, DataPort.guildFight.statusType);
		Assert.Equal(new[] { 1, 3 }, DataPort.guildFight.ListMyTeam.ConvertAll(t => t.id));
		Assert.Equal(1, Assert.Single(DataPort.guildFight.GetMyTeams()).id);
		List<User_guild_fight_team> rematch = DataPort.guildFight.AgainFight();
		Assert.Equal(1, rematch[0].id);
		Assert.Equal(9, rematch[1].id);
		// Level 25 unlocks two slots (1 and 20); one team is set.
		Assert.True(DataPort.guildFight.myTeamHasEmpty());

		// A later list merges by id; the enemy team no longer fighting gives no rematch.
		DataPort.guildFight.LoadUserData(JsonMapper.ToObject("{\"myteamlist\":{\"id\":4,\"uid\":7,\"formation\":\"1001,0,0\"},\"enemyteamlist\":{\"id\":9,\"isfight\":false}}"));
		Assert.False(DataPort.guildFight.myTeamHasEmpty());
		Assert.Null(DataPort.guildFight.AgainFight());

		// After the war (type 3) the lists carry members and the teams come in the "Old" lists.
		DataPort.guildFight.LoadUserData(JsonMapper.ToObject("{\"type\":3,\"myteamlist\":[{\"uid\":7,\"gid\":3},{\"uid\":8,\"gid\":3}]," +
			"\"myteamlistOld\":[{\"id\":5,\"uid\":7,\"formation\":\"1001,0,0\"}]}"));
		Assert.Equal(2, DataPort.guildFight.ListMyMenber.Count);
		Assert.Equal(5, Assert.Single(DataPort.guildFight.ListMyTeam).id);
	}

	// Guild mercenaries (mine, the others, the one I hired), the dice record and the worship statues
	// with the worship table as Manito_controller reads them.
	[Fact]
	public void GuildMercenaryDiceAndWorshipRepliesFillTheirPorts()
	{
		Database(Row("INSERT INTO base_guild_manito (type, value) VALUES (?, ?)", "GOLD_AWARD", "500"));
		try
		{
			Assert.True(Before("{\"user\":{\"uid\":7,\"gid\":3},\"user_guild_mercenary\":[" +
				"{\"id\":1,\"gid\":3,\"uid\":7,\"name\":\"Me\",\"pos\":1,\"chooseuid\":\"8\"},{\"id\":2,\"gid\":3,\"uid\":8,\"name\":\"B\"},{\"id\":3,\"gid\":3,\"uid\":9,\"name\":\"C\"}]," +
				"\"user_craps\":{\"num\":2,\"win\":1}," +
				"\"user_guild_manito\":{\"uid\":7,\"num\":1,\"manitoRole\":\"1,2,0\"},\"manitoList\":[{\"uid\":8,\"name\":\"B\"},{\"uid\":9,\"name\":\"C\"}]}").success);
			Assert.Equal(1, DataPort.guild.GetMercenaryMy().id);
			Assert.Equal(new[] { 8, 9 }, DataPort.guild.GetMercenaryAll(false).ConvertAll(m => m.uid));
			Assert.Equal(8, DataPort.guild.GetMercenaryBuyPos().uid);
			// Taking my mercenary back (pos 0) leaves no hired one.
			Assert.True(Before("{\"user_guild_mercenary\":{\"id\":1,\"uid\":7,\"name\":\"Me\",\"pos\":0}}").success);
			Assert.Null(DataPort.guild.GetMercenaryBuyPos());
			Assert.Equal(3, DataPort.guild.GetMercenaryAll(true).Count);

			Assert.Equal(2, DataPort.guessGame.userGuess.num);
			Assert.True(Before("{\"user_craps\":{\"num\":3}}").success);
			Assert.Equal(3, DataPort.guessGame.userGuess.num);
			Assert.Equal(1, DataPort.guessGame.userGuess.win);

			Assert.Equal(1, DataPort.manito.userData.num);
			Assert.Equal(new[] { 8, 9 }, DataPort.manito.listData.ConvertAll(m => m.uid));
			Assert.True(Before("{\"manitoList\":[{\"uid\":9,\"name\":\"C\"}]}").success);
			Assert.Single(DataPort.manito.listData);
			Assert.Equal("500", Manito_port.getBaseDataFirst("GOLD_AWARD"));
			Assert.Equal(string.Empty, Manito_port.getBaseDataFirst("NONE"));
		}
		finally
		{
			Manito_port.baseData = null;
		}
	}
	// Guide-strengthen: the recommended power of the player's level from base.sql's base_guide_grade and the
	// grade bands Port_guideStrengthen gives the strengthen guide.
	[Fact]
	public void GuideStrengthenGradesPowerAgainstTheLevelsRecommendation()
	{
		Database();
		Assert.True(Before("{\"user\":{\"uid\":7,\"lv\":10}}").success);
		Port_guideStrengthen guide = DataPort.guideStrengthen;
		Assert.Equal(10000f, guide.GetRecommendGradePower("strengthen"));
		// A type without a value in the row recommends 0.
		Assert.Equal(0f, guide.GetRecommendGradePower("roleSkill"));

		Assert.Equal(0, guide.GetGrade(GuideStrengthenType.strengthen, 500f, 1000f));
		Assert.Equal(1, guide.GetGrade(GuideStrengthenType.strengthen, 599.6f, 1000f));
		Assert.Equal(2, guide.GetGrade(GuideStrengthenType.strengthen, 800f, 1000f));
		Assert.Equal(3, guide.GetGrade(GuideStrengthenType.strengthen, 1000f, 1000f));
		Assert.Equal(4, guide.GetGrade(GuideStrengthenType.strengthen, 1100f, 1000f));
		// Only strengthen has the fifth band.
		Assert.Equal(3, guide.GetGrade(GuideStrengthenType.equipStrengthen, 1100f, 1000f));
	}
}
