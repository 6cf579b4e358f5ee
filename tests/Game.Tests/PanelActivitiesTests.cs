// Jobs 50-56, 59 and 66 (activities, plans, carnival, sign-in, quests, achievements, notices, friends, naming)
// from their panels (the mail's, chat's and options' taps are in TapsSocial): each test opens the job's panel by name through MainController.OpenUI with the
// prefab of start/Panels.cs, checks the call the panel sends, hands the reply to SocketServer's dispatcher as the
// socket does (PanelHost) and reads the result off the panel.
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

	// Job 54: the quest panel opened on the daily page (as the recharge screens open it) lists the daily quests, the
	// claimable first, and the buyback offers; claiming a quest sends its id and the claimed one goes last.
	[Fact]
	public void QuestPanelOpensOnTheDailyPageAndClaimsAQuest()
	{
		Host(Row("INSERT INTO base_mission_daily (id, sort, name, lv, num, jump, award, isShow, info) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 301, 2, "d1", 1, 2, "", "", 1, ""),
			Row("INSERT INTO base_mission_daily (id, sort, name, lv, num, jump, award, isShow, info) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 302, 1, "d2", 1, 3, "", "", 1, ""),
			Row("INSERT INTO base_buyback (id, type, content, award, cost) VALUES (?, ?, ?, ?, ?)", 1, 1, "c", "", "gold:10"));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":10,\"gold\":100},"
			+ "\"user_mission_daily\":[{\"id\":5,\"uid\":7,\"mid\":301,\"progress\":2,\"status\":1},{\"id\":6,\"uid\":7,\"mid\":302,\"progress\":0,\"status\":0}],"
			+ "\"user_buyback\":{\"id\":1,\"uid\":7,\"bid\":1,\"isGet\":\"0\",\"stime\":0,\"etime\":9000,\"num\":1,\"max\":1}}");
		host.Open("Mission", MissionController.Type_Day);
		EngineHost.RunFrames(1);
		MissionListController panel = PanelHost.Panel<MissionListController>("Mission");
		MissionCellViewPresenter[] cells = Shown<MissionCellViewPresenter>(panel);
		Assert.Equal(new[] { "d1", "d2" }, cells.Select(c => TextOf(c, "txtName")));
		Assert.Equal("2/2", TextOf(cells[0], "txtProgress"));
		MissionCellBuyBack offer = Assert.Single(Shown<MissionCellBuyBack>(panel));
		Assert.True(offer.transform.Find("btnGet").gameObject.activeSelf);

		cells[0].OnClick();
		Assert.Equal(301, (int)host.Sent("Mission.GetMissionDailyAward")["mid"]);
		host.Reply("{\"user_mission_daily\":{\"id\":5,\"uid\":7,\"mid\":301,\"progress\":2,\"status\":2}}");
		Assert.Equal(new[] { "d2", "d1" }, Shown<MissionCellViewPresenter>(panel).Select(c => TextOf(c, "txtName")));

		offer.OnClick();
		Assert.Equal(1, (int)host.Sent("BuyBack.update_buyback")["id"]);
		host.Reply("{\"user_buyback\":{\"id\":1,\"isGet\":\"1\"}}");
		Assert.True(offer.transform.Find("isGetIcon").gameObject.activeSelf);
		Assert.False(offer.transform.Find("btnGet").gameObject.activeSelf);
	}

	// Job 56: the activity notice panel lists the notices unlocked at the player's level; a click on one closes it
	// and opens the notice's function.
	[Fact]
	public void NoticePanelListsTheUnlockedNoticesAndGoesToItsFunction()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":7},\"NoticeActList\":[{\"id\":1,\"pic\":\"p1\",\"openlv\":5,\"func\":\"Mail\"},"
			+ "{\"id\":2,\"pic\":\"p2\",\"openlv\":10,\"func\":\"Mission\"}]}");
		host.Open("NoticeAct");
		Button notice = Assert.Single(Shown<Button>(PanelHost.Panel<NoticeAct_Controller>("NoticeAct")));

		notice.onClick.Invoke();
		host.Sent("Mail.MyMails");
		Assert.Null(UIViewManager.FindPanel("NoticeAct"));
		Assert.True(UIViewManager.FindPanel("Mail").IsShow);
	}

	// Job 59: the friends panel asks for the friends and notices (Social.Get) and opens on the tab asked for; the
	// friends' tab button lists the friends, the adding tab's button asks for suggestions (Social.getRandUsers).
	[Fact]
	public void FriendsPanelListsFriendsAndSuggestions()
	{
		Host();
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":20},\"user_social\":{\"send_action\":2,\"accept_action\":5}}");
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

	// Job 50: the activity panel asks for its notices (act.getAffiche) and for the tabs still open
	// (activity.checkExpire), then opens the tab asked for: the free action points list a cell for each time window
	// of the day from the activity's record (user_activity_action); claiming a window sends it, and the record of the
	// reply draws the tab again.
	[Fact]
	public void ActivityPanelOpensTheActionTabAndClaimsAWindow()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20},\"user_activity_action\":{\"id\":1,\"uid\":7,\"status\":\"0,1\",\"lastTime\":0},"
			+ "\"baseInit\":{\"actionPro\":\"{'cost':'spar:20','0':{'timeS':43200,'timeE':50400,'awards':'action:50'},'1':{'timeS':64800,'timeE':72000,'awards':'action:60'}}\"}}");
		host.Open("Activity", 6);
		host.Sent("act.getAffiche");
		host.Reply("{\"head\":{\"talent\":1.0}}");
		host.Sent("activity.checkExpire");
		host.Reply("{}");
		ActivityCellAction[] cells = Shown<ActivityCellAction>(PanelHost.Panel<Activity>("Activity"));
		Assert.Equal(new[] { "X50", "X60" }, cells.Select(c => TextOf(c, "actionNum")));
		Assert.True(cells[0].transform.Find("BtnGetPrize").gameObject.activeSelf);
		Assert.True(cells[1].transform.Find("BtnRepickPrizeSpar").gameObject.activeSelf);

		cells[0].getAction();
		Assert.Equal(0, (int)host.Sent("Activity.getActionAwards")["id"]);
		host.Reply("{\"user_activity_action\":{\"id\":1,\"uid\":7,\"status\":\"2,1\",\"lastTime\":1000}}");
		Assert.True(cells[0].transform.Find("getPrizeImg").gameObject.activeSelf);
		Assert.False(cells[0].transform.Find("BtnGetPrize").gameObject.activeSelf);
	}

	// Job 51: the operations plans panel, in the layout the version picks (0, the list), asks for the plans
	// (Plan.getData) and lists them; a started plan's cell opens its panel, which asks for the plan (Plan.get).
	[Fact]
	public void PlansPanelListsThePlansAndOpensOne()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20}}");
		host.Open("ActivityYY");
		host.Sent("Plan.getData");
		host.Reply("{\"list\":[{\"id\":3,\"type\":7,\"name\":\"Sum\",\"prize\":\"\",\"time_s\":\"0\",\"time_e\":\"90000\",\"status\":0,\"property\":\"{}\"},"
			+ "{\"id\":4,\"type\":7,\"name\":\"Later\",\"prize\":\"\",\"time_s\":\"5000\",\"time_e\":\"90000\",\"status\":0,\"property\":\"{}\"}]}");
		ActivityYYCell[] cells = Shown<ActivityYYCell>(PanelHost.Panel<ActivityYYController>("ActivityYY"));
		Assert.Equal(new[] { "Sum", "Later" }, cells.Select(c => TextOf(c, "txtTitle")));

		cells[0].OnClickPanel();
		Assert.Equal(3, (int)host.Sent("Plan.get")["pid"]);
	}

	// Job 55: the activity panel's achievement tab lists the player's achievements, the claimable first; claiming
	// one sends its id and the claimed one goes last.
	[Fact]
	public void AchievementTabListsTheAchievementsAndClaimsOne()
	{
		Host(Row("INSERT INTO base_achieve (id, name, prizes, goal) VALUES (?, ?, ?, ?)", 11, "Win # games", "gold:5", 5),
			Row("INSERT INTO base_achieve (id, name, prizes, goal) VALUES (?, ?, ?, ?)", 12, "Reach lv #", "gold:9", 10), Gold);
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":3},\"user_achieve\":[{\"id\":1,\"uid\":7,\"aid\":12,\"type\":1,\"progress\":3,\"status\":0},"
			+ "{\"id\":2,\"uid\":7,\"aid\":11,\"type\":1,\"progress\":5,\"status\":1}]}");
		host.Open("Activity", 7);
		host.Sent("act.getAffiche");
		host.Reply("{\"head\":{\"talent\":1.0}}");
		host.Sent("activity.checkExpire");
		host.Reply("{}");
		Activity activity = PanelHost.Panel<Activity>("Activity");
		Assert.Equal(new[] { "Win 5 games", "Reach lv 10" }, Shown<ActivCellAchieve>(activity).Select(c => TextOf(c, "txt_title")));

		Shown<ActivCellAchieve>(activity)[0].OnClickBtn();
		Assert.Equal(2, (int)host.Sent("Achieve.getAwards")["id"]);
		host.Reply("{\"user_achieve\":{\"id\":2,\"uid\":7,\"aid\":11,\"type\":1,\"progress\":5,\"status\":2}}");
		ActivCellAchieve[] cells = Shown<ActivCellAchieve>(activity);
		Assert.Equal(new[] { "Reach lv 10", "Win 5 games" }, cells.Select(c => TextOf(c, "txt_title")));
		Assert.False(cells[1].transform.Find("btnEnter").gameObject.activeSelf);
	}

	// Job 66 (naming): the naming dialog opened for the first name suggests a name drawn from base_name's parts,
	// never one holding a base_name_filter word (its dice button draws again), and its button sends the name
	// (Main.ResetName); the reply closes it.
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

	// Job 66 (guide-strengthen): the way of each guide node names a member of GuideStrengthenWayToType, the strengthen
	// master's included (it opens nothing).
	[Fact]
	public void GuideKnowsTheStrengthenMastersWay()
	{
		DataPort.guideStrengthen.WayToView(new Base_guide_node { wayTo = "strengthen" });
	}

	// Job 52: the seven-day carnival asks for the event (SevenAct.open) and lists the tasks of the open day's first
	// tab; claiming a reached task sends it, and the task shows claimed.
	[Fact]
	public void CarnivalListsTheDaysTasksAndClaimsOne()
	{
		Host(Gold);
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20,\"flock\":0,\"sevenGet\":\"0\"},\"baseInit\":{\"sevenAct\":\"10-gold:5\"}}");
		host.Open("ActivityCrazy");
		host.Sent("SevenAct.open");
		string days = string.Join(",", Enumerable.Range(1, 4).Select(i => "{\"id\":" + i + ",\"days\":1,\"paging\":" + i + ",\"type\":2,\"name\":\"tab" + i
			+ "\",\"info\":\"\",\"property\":\"3#gold:5#Win three#\\n5#gold:9#Win five#\"}"));
		host.Reply("{\"base_seven\":[" + days + "],\"user_seven\":[{\"sid\":1,\"sum\":\"3\",\"gets\":\"0,1\"},{\"sid\":2,\"sum\":\"0\",\"gets\":\"0,0\"},"
			+ "{\"sid\":3,\"sum\":\"0\",\"gets\":\"0,0\"},{\"sid\":4,\"sum\":\"0\",\"gets\":\"0,0\"}]}");
		ActivityCrazyCell[] cells = Shown<ActivityCrazyCell>(PanelHost.Panel<ActivityCrazyController>("ActivityCrazy"));
		Assert.Equal(new[] { "Win five", "Win three" }, cells.Select(c => TextOf(c, "txtTitle")));
		Assert.True(cells[0].transform.Find("objGet").gameObject.activeSelf);

		cells[0].OnClickBtn();
		JsonData sent = host.Sent("SevenAct.getAward");
		Assert.Equal(1, (int)sent["id"]);
		Assert.Equal(1, (int)sent["index"]);
		host.Reply("{\"user_seven\":{\"sid\":1,\"sum\":\"3\",\"gets\":\"0,2\"}}");
		ActivityCrazyCell done = Shown<ActivityCrazyCell>(PanelHost.Panel<ActivityCrazyController>("ActivityCrazy")).Last();
		Assert.Equal("Win five", TextOf(done, "txtTitle"));
		Assert.True(done.transform.Find("objDone").gameObject.activeSelf);
	}

	// Job 53: the monthly sign-in panel asks for the player's sign-in (Sign.resetData) and lists a cell a day of the
	// month; signing today sends it, and the reply's record marks the day signed.
	[Fact]
	public void SignInPanelListsTheMonthAndSignsToday()
	{
		object[][] rows = Enumerable.Range(1, 3).Select(d => Row("INSERT INTO base_sign (id, name, day, type, prize, property) VALUES (?, ?, ?, ?, ?, ?)", d, "d" + d, d, 2, "gold:5", " "))
			.Concat(new[] { Row("INSERT INTO base_sign_price (id, num, spar) VALUES (?, ?, ?)", 1, 1, 10), Row("INSERT INTO base_vip (id, lv, signNum) VALUES (?, ?, ?)", 1, 0, 2), Gold }).ToArray();
		Host(rows);
		PanelHost.Before("{\"serverTime\":1000,\"inSignActivity\":1,\"user\":{\"uid\":7,\"lv\":20,\"vip\":0},\"user_sign\":{\"id\":1,\"uid\":7,\"mthSignNum\":0,\"mthStatus\":\"0,0,0\",\"daysTime\":0}}");
		host.Open("SignMthPanel");
		host.Sent("Sign.resetData");
		host.Reply("{}");
		ActivCellSignMth[] days = Shown<ActivCellSignMth>(PanelHost.Panel<ActivityPanelSignMth>("SignMthPanel"));
		Assert.Equal(3, days.Length);
		Assert.False(days[0].transform.Find("imgComplete").gameObject.activeSelf);

		PanelHost.Panel<ActivityPanelSignMth>("SignMthPanel").onClickSign();
		Assert.False((bool)host.Sent("Sign.signMonthDays")["addSign"]);
		host.Reply("{\"user_sign\":{\"id\":1,\"uid\":7,\"mthSignNum\":1,\"mthStatus\":\"1,0,0\",\"daysTime\":99999999}}");
		days = Shown<ActivCellSignMth>(PanelHost.Panel<ActivityPanelSignMth>("SignMthPanel"));
		Assert.True(days[0].transform.Find("imgComplete").gameObject.activeSelf);
		Assert.False(days[1].transform.Find("imgComplete").gameObject.activeSelf);
	}
}
