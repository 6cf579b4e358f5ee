// Bag, summons, shops, gold pointing, recharge, gift packs, VIP, activities, plans, carnival, sign-in:
// the server's replies handed to the program's own SocketController.before or to the api callback a port registers
// (answered through SocketServer's own dispatcher, as a reply off the socket is), then the port rules their screens use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssetBundles;
using com.pelsalio.starsdk;
using DB;
using LitJson;
using Server;
using SimpleSQL;
using SQLite;
using UnityEngine;
using Xunit;
using static TestDatabase;

[Collection("Engine")]
public class JobsShopsTests : IDisposable
{
	GameObject dbManager;
	// Kept apart from DataPort.Reset: put back as found.
	readonly PortFirstChargeAward firstCharge = DataPort.firstCharge;
	readonly Dictionary<string, int> channelC = GameVO.channelC;

	public JobsShopsTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
		DataPort.firstCharge = null;
		// Singleton.Instance (server time, global timers) is made from the "God" prefab.
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		// The version settings, the SDK and the start config that SocketController.api reads for every call.
		GameObject version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		version.SetActive(true);
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();
		// The socket layer without a connection: replies come only through Answer. A test before may have left it set
		// up (its reconnect handlers) with its "<Net>" pump gone.
		SocketServer.UnInit();
		SocketController.Reset();
		SocketServer.setAPIFlow(SocketController.getInstance());
	}

	public void Dispose()
	{
		SocketServer.setAPIFlow(null);
		GameVO.channelC = channelC;
		OpenFunc.ClearData();
		DataPort.Reset();
		DataPort.firstCharge = firstCharge;
		TestDatabase.Close(dbManager);
		EngineHost.Reset();
	}

	/// <summary>The game database built from base.sql plus the test's own rows (SQL with ? parameters), opened by
	/// DBManager.InitDB from the "db" bundle as the program does.</summary>
	void Database(params object[][] inserts)
	{
		dbManager = TestDatabase.Open(inserts);
	}

	/// <summary>The call SocketServer is waiting on (kept for re-sending), null when none: its api and arguments.</summary>
	static string PendingApi()
	{
		object cmd = typeof(SocketServer).GetField("currentAPI", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return (string)cmd.GetType().GetField("api").GetValue(cmd);
	}

	static JsonData PendingArgs()
	{
		object cmd = typeof(SocketServer).GetField("currentAPI", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return (JsonData)cmd.GetType().GetField("args").GetValue(cmd);
	}

	/// <summary>Runs frames for the given seconds of game time.</summary>
	static void Seconds(float seconds)
	{
		for (int i = 0; i < (int)(seconds * 4); i++)
			EngineHost.Step(0.25f);
	}

	/// <summary>The reply to the last call, handed to SocketServer's own dispatcher as a frame off the socket is:
	/// before() first, then the callback registered under the call's SIG.</summary>
	static void Answer(string json)
	{
		var msg = new JsonData();
		msg["SIG"] = (string)typeof(SocketServer).GetField("currentSig", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		msg["1"] = JsonMapper.ToObject(json);
		typeof(SocketServer).GetMethod("CmdDispatcher", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { msg });
	}

	// The bag (ItemPort) filled from user_item as Panel_Bag and TipItemUse read it.
	[Fact]
	public void ItemReplyFillsTheBagAndDropsUnknownOrEmptyStacks()
	{
		// 1121 base.sql's first equip ball
		Database();
		int changes = 0;
		DataPort.item.onValueChanged += i => changes++;
		Assert.True(Before("{\"user\":{\"uid\":7,\"spar\":50}," +
			"\"user_item\":[{\"id\":1,\"uid\":7,\"iid\":1001,\"num\":3},{\"id\":2,\"uid\":7,\"iid\":9999,\"num\":4}," +
			"{\"id\":3,\"uid\":7,\"iid\":1121,\"num\":0}]}").success);

		// 9999 has no base_item row and 1121 has no stack: only 1001 is in the bag.
		List<User_item> bag = DataPort.item.GetAllUserBag();
		Assert.Single(bag);
		Assert.Equal(3, DataPort.item.GetUserBag(1001).num);
		Assert.Equal(3, DataPort.item.GetUserHasNum("i_1001:20"));
		Assert.Empty(DataPort.item.GetAllEquipBalls());
		// Currencies are not in the bag: they are read from the user record.
		Assert.Equal(50, DataPort.item.GetUserBag(2).num);
		Assert.Equal(2, changes);

		Before("{\"user_item\":[{\"id\":3,\"uid\":7,\"iid\":1121,\"num\":2},{\"id\":1,\"uid\":7,\"iid\":1001,\"num\":0}]}");
		Assert.Null(DataPort.item.GetUserBag(1001));
		Assert.Equal(0, DataPort.item.GetUserHasNum("i_1001:20"));
		Assert.Equal(2, DataPort.item.GetAllEquipBalls()[0].num);
	}

	// The hero summon screen's free single draw (BoxBag timers from user_box).
	[Fact]
	public void HeroDrawTurnsFreeWhenItsTimerEnds()
	{
		Database();
		Assert.True(Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"vip\":0}," +
			"\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1002,\"isGetFirstPrize\":true,\"num\":5,\"equipOneET\":900," +
			"\"equipNum\":0,\"pokedexET\":1500,\"pete_et\":1500,\"pete_num\":0,\"pete_enum\":0}}").success);
		Assert.False(DataPort.box.IsHeroFree);
		Assert.True(DataPort.box.IsEquipFree);
		Assert.Equal(2, DataPort.box.userBoxData.oneET);

		Seconds(1.5f);
		Assert.False(DataPort.box.IsHeroFree);
		Seconds(1.5f);
		Assert.True(DataPort.box.IsHeroFree);
		Assert.Equal(0, DataPort.box.userBoxData.oneET);
	}

	// A shop's list (Port_Exchange, the silver shop of Exchange) asked of the server once, then served from
	// the cache; a paid refresh without the spar for it never reaches the server.
	[Fact]
	public void ShopListComesFromServerOnceThenFromCache()
	{
		Database();
		Before("{\"user\":{\"uid\":7,\"spar\":10}}");
		List<ExchangeItemData> got = null;
		DataPort.exchange.GetPagingSilverItems(l => got = l);
		Assert.Equal("Exchange.GetInitData", PendingApi());
		Assert.Equal("silver", (string)PendingArgs()["type"]);
		Assert.Null(got);
		Answer("{\"prices\":\"11,i_1001:2,gold,500,0|12,i_1002:1,spar,20,1\",\"timeString\":\"21:00\",\"timeRefresh\":3600," +
			"\"SilverRefreshMoney\":20,\"silverRefreshCount\":1}");

		Assert.Equal(2, got.Count);
		Assert.Equal(11, got[0].id);
		Assert.Equal("i_1001:2", got[0].award);
		Assert.Equal(500, got[0].price);
		Assert.Equal(1, got[1].isBuy);
		ShopDataVo shop = DataPort.exchange.GetShopData(ExchangeCellType.Silver);
		Assert.Equal(20, shop.RefreshMoney);
		Assert.False(DataPort.exchange.isTimeToRefresh(ExchangeCellType.Silver));

		// Bought: the cell is marked. Opened again: the cached list, no new call.
		DataPort.exchange.AfterBuy(ExchangeCellType.Silver, 0);
		List<ExchangeItemData> again = null;
		DataPort.exchange.GetPagingSilverItems(l => again = l);
		Assert.Same(got, again);
		Assert.Equal(1, again[0].isBuy);
		Assert.Null(PendingApi());

		// A paid refresh costs 20 spar and the player has 10.
		again = null;
		DataPort.exchange.GetPagingSilverItems(l => again = l, "1");
		Assert.Null(again);
		Assert.Null(PendingApi());

		// With the spar, the refresh replaces the cells in place.
		Before("{\"user\":{\"spar\":30}}");
		DataPort.exchange.GetPagingSilverItems(l => again = l, "1");
		Answer("{\"prices\":\"13,i_1003:1,gold,100,0|14,i_1004:1,gold,200,0\",\"timeString\":\"21:00\",\"timeRefresh\":3600," +
			"\"SilverRefreshMoney\":40,\"silverRefreshCount\":2}");
		Assert.Same(got, again);
		Assert.Equal(13, again[0].id);
		Assert.Equal(0, again[0].isBuy);
		Assert.Equal(40, shop.RefreshMoney);
	}

	// Recharge offers (Port_Charge from base_charge), the month card (ChargeCardPort), the first charge
	// award (kept from the first reply only).
	[Fact]
	public void RechargeOffersMonthCardAndFirstChargeAward()
	{
		Database();
		Assert.True(Before("{\"base_charge\":[{\"id\":1,\"fpid\":\"p60\",\"name\":\"60\",\"price\":\"0.99\",\"spar\":60}," +
			"{\"id\":2,\"fpid\":\"p300\",\"name\":\"300\",\"price\":\"4.99\",\"spar\":300}]," +
			"\"user_charge_card\":{\"id\":1,\"uid\":7,\"isBuy\":true,\"buyTime\":900,\"isGet\":false,\"daysNum\":29," +
			"\"isBuyExtreme\":false,\"isGetExtreme\":false,\"buyExtremeTime\":0,\"todayLogin\":0}," +
			"\"firstCharge\":\"i_1001:1,p_2001:1\"}").success);
		List<Base_charge> offers = DataPort.charge.GetListBaseCharge();
		Assert.Equal(new[] { "p60", "p300" }, offers.ConvertAll(c => c.fpid));
		Assert.Equal(4.99f, offers[1].price);
		Assert.True(DataPort.chargeCard.CheckCardPrize());
		Assert.True(DataPort.firstCharge.IsHaveItem("p_2001"));
		Assert.False(DataPort.firstCharge.IsHaveItem("p_2002"));

		User_charge_card told = null;
		DataPort.chargeCard.onValueChange += c => told = c;
		Before("{\"base_charge\":{\"id\":3,\"fpid\":\"p980\",\"name\":\"980\",\"price\":\"14.99\",\"spar\":980}," +
			"\"user_charge_card\":{\"id\":1,\"uid\":7,\"isBuy\":true,\"buyTime\":900,\"isGet\":true,\"daysNum\":28," +
			"\"isBuyExtreme\":false,\"isGetExtreme\":false,\"buyExtremeTime\":0,\"todayLogin\":1000}," +
			"\"firstCharge\":\"i_1002:1\"}");
		Assert.Equal("p980", Assert.Single(DataPort.charge.GetListBaseCharge()).fpid);
		Assert.Same(DataPort.chargeCard.userChargeCard, told);
		Assert.False(DataPort.chargeCard.CheckCardPrize());
		Assert.Equal("i_1001:1,p_2001:1", DataPort.firstCharge.award);
	}

	// Limited gift packs (Port_LimitGift) from cGift_ggid, cGift_timeEnd and user_charge_gift, as
	// LimitGiftController and the town button read them.
	[Fact]
	public void LimitGiftPacksOpenSortAndCloseWithTheReplies()
	{
		int newCharge = 0, endTime = 0;
		List<User_charge_gift> told = null;
		DataPort.limitGift.OnNewChargeCallBack = () => newCharge++;
		DataPort.limitGift.OnEndTimeNew = t => endTime = t;
		DataPort.limitGift.OnValueChanged = l => told = l;
		Assert.False(DataPort.limitGift.IsOpen());

		Assert.True(Before("{\"cGift_ggid\":[5],\"cGift_timeEnd\":2000,\"user_charge_gift\":[" +
			"{\"ggid\":6,\"uid\":7,\"title\":\"b\",\"name\":\"b\",\"statue\":0,\"sort\":2,\"price\":\"2\",\"priceOrg\":\"4\",\"timeEnd\":2000,\"awards\":\"i_1:1\"}," +
			"{\"ggid\":5,\"uid\":7,\"title\":\"a\",\"name\":\"a\",\"statue\":0,\"sort\":1,\"price\":\"1\",\"priceOrg\":\"3\",\"timeEnd\":2000,\"awards\":\"i_1:1\"}]}").success);
		Assert.True(DataPort.limitGift.IsOpen());
		Assert.Equal(2000, endTime);
		Assert.Equal(new[] { 1, 2 }, told.ConvertAll(g => g.sort));
		Assert.Equal(1, newCharge);
		Assert.Equal(new[] { 5, 6 }, DataPort.limitGift.loginRed);

		// The same packs again are nothing new; an end time of -1 tells nobody.
		endTime = 0;
		Before("{\"cGift_timeEnd\":-1,\"user_charge_gift\":[" +
			"{\"ggid\":5,\"uid\":7,\"title\":\"a\",\"name\":\"a\",\"statue\":1,\"sort\":1,\"price\":\"1\",\"priceOrg\":\"3\",\"timeEnd\":2000,\"awards\":\"i_1:1\"}]}");
		Assert.Equal(1, newCharge);
		Assert.Equal(0, endTime);
		Assert.Single(told);

		// No packs left and the login mark cleared: the button closes.
		Before("{\"user_charge_gift\":[]}");
		DataPort.limitGift.SetLoginOpen();
		Assert.Empty(DataPort.limitGift.loginRed);
		Assert.False(DataPort.limitGift.IsOpen());

		// A pack open to buy opens the offer; an empty list of them closes it again.
		Before("{\"cGift_ggid\":[7]}");
		Assert.True(DataPort.limitGift.IsOpen());
		Before("{\"cGift_ggid\":[]}");
		Assert.False(DataPort.limitGift.IsOpen());
	}

	// VIP rewards (VipPort) from user_vip and base_vip, as VipView claims them.
	[Fact]
	public void VipRewardsAreClaimableUpToThePlayersLevel()
	{
		// The levels 0 to 3 and their prizes are the database's own (base.sql); levels 2 and 3 the test's GM levels 1 and 2.
		Database(Row("UPDATE base_vip SET gm_lv = ? WHERE lv = ?", 1, 2), Row("UPDATE base_vip SET gm_lv = ? WHERE lv = ?", 2, 3));
		Assert.True(Before("{\"user\":{\"uid\":7,\"vip\":2},\"user_vip\":{\"id\":1,\"uid\":7,\"isGet\":\"1,1,0\",\"dailyGet\":false}}").success);
		Assert.Equal(2, DataPort.vip.VipLv());
		Assert.False(DataPort.vip.CanReceiveAwards());

		User_vip told = null;
		DataPort.vip.onValueChange += v => told = v;
		Before("{\"user\":{\"vip\":3},\"user_vip\":{\"id\":1,\"uid\":7,\"isGet\":\"1,1,0\",\"dailyGet\":true}}");
		Assert.Same(DataPort.vip.userVipPower, told);
		// The top level has no next row: the level is the table's last.
		Assert.Equal(3, DataPort.vip.VipLv());
		Assert.True(DataPort.vip.CanReceiveAwards());
		// spar is a prize of levels 2 and 3: the lowest
		Assert.Equal(2, DataPort.vip.AwardInVipLv("spar"));
		Assert.Equal(0, DataPort.vip.AwardInVipLv("i_1003"));
		Assert.True(DataPort.vip.IsUserVipAchieveByGMLv(2));
		Assert.Equal(1, DataPort.vip.ConvertVIP2GM(2));
	}

	// The activity panel's parts loaded from one reply: recharge sums (Port_Activity), bank, shop, snatch
	// (Port_ActivitySnatch), puzzle (PuzzlePort) and the new-server rank (Port_newRank).
	[Fact]
	public void ActivityPanelRepliesFillSumsBankShopSnatchPuzzleAndRank()
	{
		Database(
			Row("INSERT INTO base_activity (id, name, time_show, time_s, time_e, time_close) VALUES (?, ?, ?, ?, ?, ?)",
				1, "sum", "2024-01-01 00:00:00", "2024-01-02 00:00:00", "2030-01-01 00:00:00", "2030-01-02 00:00:00"),
			Row("INSERT INTO base_activity_sum (id, aid, sum, awards) VALUES (?, ?, ?, ?)", 11, 1, 100, "i_1:1"),
			Row("INSERT INTO base_activity_sum (id, aid, sum, awards) VALUES (?, ?, ?, ?)", 12, 1, 500, "i_1:1"));
		// Mid-2025: between the start and the end of the recharge-sum activity.
		Assert.True(Before("{\"serverTime\":1750000000," +
			"\"user_activity\":[{\"id\":1,\"uid\":7,\"aid\":1,\"gets\":\"11\",\"sum\":600},{\"id\":2,\"uid\":7,\"aid\":2,\"gets\":\"\",\"sum\":0}]," +
			"\"user_activity_bank\":{\"id\":1,\"uid\":7,\"onceDeposit\":0,\"onceAward\":0,\"deposit\":100,\"income\":5,\"awards\":\"1,2\",\"status\":\"0,2\",\"firstTime\":900,\"isReturn\":false}," +
			"\"base_activity_shop\":[{\"id\":9,\"content\":\"c\",\"type\":2,\"step\":0,\"cur\":0,\"max\":1,\"awards\":\"i_1:1\",\"originalPrice\":2,\"curPrice\":1,\"vip\":0}," +
			"{\"id\":8,\"content\":\"c\",\"type\":1,\"step\":0,\"cur\":0,\"max\":1,\"awards\":\"i_1:1\",\"originalPrice\":2,\"curPrice\":1,\"vip\":0}," +
			"{\"id\":3,\"content\":\"c\",\"type\":2,\"step\":0,\"cur\":0,\"max\":1,\"awards\":\"i_1:1\",\"originalPrice\":2,\"curPrice\":1,\"vip\":0}]," +
			"\"user_activity_snatch\":[{\"snid\":4,\"period\":1,\"num\":3,\"buyUids\":\"7\"}]," +
			"\"user_puzzle\":{\"uid\":7,\"status\":\"2,0,1\",\"isGet\":0}," +
			"\"user_newRank\":{\"id\":1,\"uid\":7,\"type\":\"lv\",\"status\":\"0,1\",\"datetime\":900}}").success);

		// Recharged 600: the 500 step is not claimed yet (the 100 one is).
		Assert.Equal(600, DataPort.activity.GetDataBuyType(true).sum);
		Assert.True(DataPort.activity.tipRedPointForSum(true));
		Before("{\"user_activity\":{\"id\":1,\"uid\":7,\"aid\":1,\"gets\":\"11,12\",\"sum\":600}}");
		Assert.Equal(2, DataPort.activity.GetDataAll().Count);
		Assert.False(DataPort.activity.tipRedPointForSum(true));

		Assert.False(DataPort.activity.GetBankPrize());
		Before("{\"user_activity_bank\":{\"id\":1,\"uid\":7,\"onceDeposit\":0,\"onceAward\":0,\"deposit\":100,\"income\":5,\"awards\":\"1,2\",\"status\":\"1,2\",\"firstTime\":900,\"isReturn\":false}}");
		Assert.True(DataPort.activity.GetBankPrize());

		Assert.Equal(new[] { 8, 3, 9 }, DataPort.activity.baseActShop.ConvertAll(s => s.id));

		Before("{\"user_activity_snatch\":{\"snid\":4,\"period\":1,\"num\":5,\"buyUids\":\"7,8\"}}");
		Assert.Equal(5, Assert.Single(DataPort.activitySnatch.GetDataAll()).num);
		Assert.Same(DataPort.activitySnatch.GetDataBuyID(4), DataPort.activitySnatch.GetSection(4));

		// A piece to claim (status 1) shows the red tip; all pieces placed and the prize not taken too.
		Assert.True(DataPort.puzzle.IsRedTip);
		Before("{\"user_puzzle\":{\"uid\":7,\"status\":\"2,0,2\",\"isGet\":0}}");
		Assert.False(DataPort.puzzle.IsRedTip);
		Before("{\"user_puzzle\":{\"uid\":7,\"status\":\"2,2,2\",\"isGet\":0}}");
		Assert.True(DataPort.puzzle.IsRedTip);

		User_newRank rank = DataPort.newRank.userNewRank;
		Before("{\"user_newRank\":{\"id\":1,\"uid\":7,\"type\":\"lv\",\"status\":\"1,1\",\"datetime\":950}}");
		Assert.Same(rank, DataPort.newRank.userNewRank);
		Assert.Equal("1,1", rank.status);
	}

	// An activity whose property is empty (the server's "NULL" too) gives empty data for both its seven-day and its
	// one-time part, whichever is read first.
	[Fact]
	public void ActivityWithNoPropertyGivesEmptyDataForBothParts()
	{
		Database();
		Assert.True(Before("{\"base_activity\":[{\"id\":3,\"name\":\"Bank\",\"property\":\"\"},{\"id\":11,\"name\":\"BuyTimer\",\"property\":\"NULL\"}]}").success);
		GM.Base_activity bank = DataPort.activity.baseActivList.Find(a => a.id == 3), timer = DataPort.activity.baseActivList.Find(a => a.id == 11);
		Assert.NotNull(bank.propertyDataSeven);
		Assert.NotNull(bank.propertyDataOnce);
		Assert.NotNull(timer.propertyDataOnce);
		Assert.NotNull(timer.propertyDataSeven);
	}

	// Operations plans (Port_PlanBetting for the betting wheel and secret turntable, Port_ActivityYY's
	// plan shop) as ActivityYYController and the plan panels read them.
	[Fact]
	public void PlanRepliesFillBettingTurntableAndPlanShop()
	{
		int told = 0;
		DataPort.planBetting.OnValueChange = b => told++;
		Assert.Null(DataPort.planBetting.GetUser());
		Assert.True(Before("{\"user_plan_betting\":[{\"id\":3,\"uid\":7,\"num\":2,\"free\":1,\"award\":\"i_1:1,i_2:2\"}]," +
			"\"user_plan_secret_turntable\":{\"id\":1,\"uid\":7,\"pumpnum\":4,\"pumppos\":\"1,5\"}}").success);
		User_planBetting betting = DataPort.planBetting.GetUser();
		Assert.Equal(2, betting.num);
		Assert.Equal(new[] { "i_1:1", "i_2:2" }, betting.award);
		Assert.Equal(4, DataPort.planBetting.GetUserSecreTurn().pumpnum);
		Assert.Equal(1, told);

		Before("{\"user_plan_betting\":{\"id\":3,\"uid\":7,\"num\":3,\"free\":0}}");
		Assert.Same(betting, Assert.Single(DataPort.planBetting.GetAll()));
		Assert.Equal(3, betting.num);
		Assert.Equal(new[] { "i_1:1", "i_2:2" }, betting.award);
		Assert.Equal(2, told);
	}

	// The seven-day carnival (Port_Seven from base_seven/user_seven, the times) and the 7th-day login and
	// peak rank (Port_ActivityCrazy from user7thData/PAData), as ActivityCrazyController reads them.
	[Fact]
	public void SevenDayCarnivalDaysPrizesAndPeakRank()
	{
		Assert.True(Before("{\"serverTime\":1000,\"sevenActEndTime\":1500,\"sevenActAwardTime\":2000," +
			"\"base_seven\":[{\"id\":1,\"days\":1,\"paging\":1,\"property\":\"\",\"name\":\"a\",\"type\":1,\"info\":\"\"}," +
			"{\"id\":2,\"days\":1,\"paging\":2,\"property\":\"\",\"name\":\"b\",\"type\":1,\"info\":\"\"}," +
			"{\"id\":3,\"days\":2,\"paging\":1,\"property\":\"\",\"name\":\"c\",\"type\":1,\"info\":\"\"}]," +
			"\"user_seven\":[{\"uid\":7,\"sid\":1,\"sum\":\"1,0\",\"gets\":\"2,0\"},{\"uid\":7,\"sid\":2,\"sum\":\"3\",\"gets\":\"1\"}," +
			"{\"uid\":7,\"sid\":3,\"sum\":\"0\",\"gets\":\"0\"}]," +
			"\"user7thData\":[{\"id\":1,\"uid\":7,\"day\":1,\"islogin\":1,\"isreceive\":0}]," +
			"\"PAData\":{\"otherData\":[{\"id\":1,\"uid\":8,\"rank\":1,\"lv\":50,\"name\":\"x\",\"fight\":\"900\"}]," +
			"\"meData\":{\"id\":2,\"uid\":7,\"rank\":5,\"lv\":30,\"name\":\"me\",\"fight\":\"300\"}}}").success);

		Assert.True(DataPort.seven.IsOpenActivityCrazy());
		Assert.True(DataPort.seven.IsCanGetDay(1));
		Assert.False(DataPort.seven.IsCanGetDay(2));
		Assert.False(DataPort.seven.IsCanGetDayTab(1, 0));
		Assert.True(DataPort.seven.IsCanGetDayTab(1, 1));

		Before("{\"user_seven\":{\"uid\":7,\"sid\":3,\"sum\":\"1\",\"gets\":\"1\"},\"sevenActAwardTime\":900}");
		Assert.True(DataPort.seven.IsCanGetDay(2));
		Assert.Equal(3, DataPort.seven.queueNotSort.Count);
		Assert.False(DataPort.seven.IsOpenActivityCrazy());

		Assert.Equal(1, Assert.Single(DataPort.activityCrazy.GetListUserActivity7th()).islogin);
		Before("{\"user7thData\":{\"id\":1,\"uid\":7,\"day\":1,\"islogin\":1,\"isreceive\":1},\"PAData\":{\"otherData\":{\"id\":1,\"uid\":8,\"rank\":2,\"lv\":50,\"name\":\"x\",\"fight\":\"900\"}}}");
		Assert.Equal(1, Assert.Single(DataPort.activityCrazy.GetListUserActivity7th()).isreceive);
		Assert.Equal(2, Assert.Single(DataPort.activityCrazy.GetListUserPeak()).rank);
		Assert.Equal(5, DataPort.activityCrazy.GetMyUserPeak().rank);
	}

	// Sign-in (Port_sign): the player's record from user_sign and the day lists of base_sign that
	// ActivityPanelSign(Mth) shows, by the build's sign-day mode.
	[Fact]
	public void SignInRecordAndDayLists()
	{
		Database(
			Row("INSERT INTO base_sign (id, name, day, type, prize, month) VALUES (?, ?, ?, ?, ?, ?)", 1, "d2", 2, 1, "i_1001:1", 1),
			Row("INSERT INTO base_sign (id, name, day, type, prize, month) VALUES (?, ?, ?, ?, ?, ?)", 2, "d1", 1, 1, "i_1002:1", 1),
			Row("INSERT INTO base_sign (id, name, day, type, prize, month) VALUES (?, ?, ?, ?, ?, ?)", 3, "d31", 31, 1, "i_1003:1", 2),
			Row("INSERT INTO base_sign (id, name, day, type, prize, month) VALUES (?, ?, ?, ?, ?, ?)", 4, "m1", 1, 2, "i_1004:1", 0));
		int told = 0;
		DataPort.sign.onValueChanged = s => told++;
		Assert.Null(DataPort.sign.data);
		Assert.True(Before("{\"user_sign\":{\"id\":1,\"uid\":7,\"daysSignNum\":2,\"daysStatus\":\"1,1,0\",\"daysTime\":20240101," +
			"\"weekSignNum\":0,\"weekStatus\":\"\",\"weekTime\":0,\"mthSignNum\":0,\"mthStatus\":\"\",\"signNum\":2,\"addUpStatus\":\"\"}}").success);
		Assert.Equal(2, DataPort.sign.data.daysSignNum);
		Before("{\"user_sign\":{\"id\":1,\"uid\":7,\"daysSignNum\":3,\"daysStatus\":\"1,1,1\",\"daysTime\":20240102}}");
		Assert.Same(DataPort.sign.data, Assert.Single(DataPort.sign.GetDataAll()));
		Assert.Equal(new[] { "1", "1", "1" }, DataPort.sign.data.daysStatus);
		Assert.Equal(2, told);

		// The build's UnlimitedSign: every row of the type, by day.
		Assert.Equal(new[] { 2, 1, 3 }, DataPort.sign.BaseListBuyType((int)VersionEnum.SignType.SIGN).ConvertAll(s => s.id));
		Assert.Equal(4, Assert.Single(DataPort.sign.BaseSignMthBox).id);
		Assert.Equal(2, DataPort.sign.IsHaveItem((int)VersionEnum.SignType.SIGN, "i_1003"));
	}
}
