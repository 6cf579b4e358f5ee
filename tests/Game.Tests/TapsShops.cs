// The bag, summons, shops, gold pointing and recharge through the player's taps: each test opens its panel by name as
// the town's button does (PanelHost), presses the panel's tied Buttons (PanelHost.Tap), checks the call it sends,
// hands the reply as the server would and reads the result off the panel. Purchases for money go to the server,
// which refuses them: nothing is credited.
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class TapsShops : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		Port_sign.isLand = true;
		host?.Dispose();
	}

	/// <summary>The town as the start builds it (start/Town.cs: the town scene scene_1 with the player's walking role of
	/// town/personwalk, and the UI scene "Main", whose MainController puts the panels in its containers and the popups
	/// on its front canvas), for the player of the json (user, the data of the town's
	/// start: the free action points' windows, VIP rewards, liveness chests, monster book, event stages' plays);
	/// login's members join the login's own, over the stand-in's.</summary>
	void InTown(string player = "", string login = "")
	{
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":30,\"roleId\":1001,\"town\":1},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30}],"
			+ TownLogin(7) + login + "}");
		if (player != string.Empty) PanelHost.Before(player);
		Town.Register();
		Town.Bundles(new[] { "1001" });
		host.Load("town/personwalk");
		SceneManager.LoadScene("scene_1", LoadSceneMode.Additive);
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		EngineHost.RunFrames(2);
	}

	/// <summary>The shown cells of type T under the component whose label at path reads text.</summary>
	static T Shown<T>(Component under, string path, string text) where T : Component
	{
		return under.GetComponentsInChildren<T>().First(c => c.transform.Find(path) != null && TextOf(c, path) == text);
	}

	static string Goods(string shop, string money, int count, string prices)
	{
		return "{\"prices\":\"" + prices + "\",\"timeString\":\"21:00\",\"timeRefresh\":7200,\"" + money + "RefreshMoney\":15,\"" + shop + "RefreshCount\":" + count + "}";
	}

	// A chest in the bag: its tip tells where it is got (GetWayTo), uses one, the reply's awards fill the bag; then
	// all at once, and the chest is gone.
	[Fact]
	public void BagChestIsUsedOnceThenAllAtOnceFromItsTip()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name, type, property) VALUES (?, ?, ?, ?)", 1100, "chest", 1, "{\"open\":\"i_1001:1\"}"));
		// the login's ways of getting things (read once): the shop sells the chest
		InTown(login: ",\"user_item\":{\"id\":5,\"uid\":7,\"iid\":1100,\"num\":3},\"way_shop\":[{\"award\":\"i_1100:1\"}]");
		Panel_Bag bag = host.Open("Bag").GetComponent<Panel_Bag>();
		System.Func<string, CommonCell> item = name => bag.tbView.content.GetComponentsInChildren<CommonCell>().FirstOrDefault(c => c.Data.name == name);

		// its tip's get button lists where it is got
		Tap(item("chest"));
		Tap(Panel<TipUseGet>("TipUseGet"), "btn_Get");
		Assert.Equal(GetWayTo.GoToType.Shop, Assert.Single(PanelHost.Shown<GetWayTo.GetWayCellTo>(Panel<GetWayTo.GetWayTo>("GetWayTo"))).VO.gotoType);

		Tap(item("chest"));
		Tap(Panel<TipUseGet>("TipUseGet"), "btn_Use");
		Assert.Equal(5, (int)host.Sent("Item.UseOne")["id"]);
		host.Reply("{\"addWards\":\"i_1001:1\",\"user_item\":[{\"id\":5,\"uid\":7,\"iid\":1100,\"num\":2},{\"id\":6,\"uid\":7,\"iid\":1001,\"num\":1}]}");
		Assert.NotEqual(true, UIViewManager.FindPanel("TipUseGet")?.IsShow);
		Assert.Equal(2, item("chest").Data.num);
		Assert.Equal(1, item("expBottle2").Data.num);

		Tap(item("chest"));
		Tap(Panel<TipUseGet>("TipUseGet"), "btn_OneKeyUse");
		Assert.Equal(5, (int)host.Sent("Item.UseMax")["id"]);
		host.Reply("{\"addWards\":\"i_1001:2\",\"user_item\":[{\"id\":5,\"uid\":7,\"iid\":1100,\"num\":0},{\"id\":6,\"uid\":7,\"iid\":1001,\"num\":3}]}");
		Assert.Null(item("chest"));
		Assert.Equal(3, item("expBottle2").Data.num);
	}

	// A hero's stones in the bag, got (as its stones pf_2001 and as the hero p_2001) at VIP levels 1 and 2: each time
	// their tip tells where they are got, the VIP row names the two levels once.
	[Fact]
	public void BagStonesTipNamesTheirVipLevelsOnceEachTime()
	{
		host = new PanelHost(Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2001, 1, 3, "Hero", "2001", "2001", 1, 1),
			Row("UPDATE base_vip_power SET award = ? WHERE lv = ?", "pf_2001:10", 1), Row("UPDATE base_vip_power SET award = ? WHERE lv = ?", "p_2001:1", 2));
		InTown("{\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":0,\"card\":3}}");
		Panel_Bag bag = host.Open("Bag").GetComponent<Panel_Bag>();
		Tap(bag, "tabCont/btnTabs2");
		for (int i = 0; i < 2; i++)
		{
			Tap(bag.tbView.content.GetComponentsInChildren<CommonCell>().Single(c => c.Data.originData is Base_pet));
			Tap(Panel<TipUseGet>("TipUseGet"), "btn_Get");
			GetWayTo.GetWayCellTo vip = PanelHost.Shown<GetWayTo.GetWayCellTo>(Panel<GetWayTo.GetWayTo>("GetWayTo")).Single(c => c.VO.gotoType == GetWayTo.GoToType.Vip);
			Assert.Equal(new[] { 1, 2 }, vip.VO.vipLvs);
		}
	}

	// The ways to get potion 1001 (a VIP level's prize), then (the panel shown again) those of 1003, which nothing gives: no
	// row of the first stays.
	[Fact]
	public void GetWayToOfAnItemWithNoWayShowsNoRowOfTheOneBefore()
	{
		host = new PanelHost();
		InTown();
		GetWayTo.GetWayTo ways = host.Open("GetWayTo", "i_1001:0").GetComponent<GetWayTo.GetWayTo>();
		Assert.NotEmpty(PanelHost.Shown<GetWayTo.GetWayCellTo>(ways));
		host.Open("GetWayTo", "i_1003:0");
		Assert.Empty(PanelHost.Shown<GetWayTo.GetWayCellTo>(ways));
	}

	// A rune's ways shown for its bare id tell one rune's properties.
	[Fact]
	public void GetWayToOfABareRuneIdTellsItsProperties()
	{
		host = new PanelHost(Row("INSERT INTO base_rune (id, name, quality, lv, property) VALUES (?, ?, ?, ?, ?)", 301, "a", 1, 1, "{\"hp\":10}"));
		InTown();
		Assert.Contains("10", TextOf(host.Open("GetWayTo", "f_301").GetComponent<GetWayTo.GetWayTo>(), "txt_info"));
	}

	// The summon panel's rows: two heroes to draw and the pool of VIP 1 (on base.sql's level), which the pool pages' VIP tip names.
	static readonly object[][] DrawRows =
	{
		Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2001, 1, 3, "Hero", "2001", "2001", 1, 1),
		Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2002, 2, 4, "Other", "2002", "2002", 1, 1),
		Row("UPDATE base_vip SET openlimit = ?, boxnum = ? WHERE lv = ?", 1, 50, 1),
	};

	// The player's summon timers (user_box, user_box_pump); the draws' prices are the login's (baseInit, read once).
	const string Summoner = "{\"user\":{\"teachID\":99,\"vip\":0,\"spar\":3000,\"pumpScore\":120},\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"num\":5,\"equipOneET\":1500,\"pete_et\":0}," +
		"\"user_box_pump\":{\"id\":1,\"uid\":7,\"oneET\":0,\"num\":3,\"limitnum\":0,\"boxnum\":0}}";

	static string NewHero(int id, int pid)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"pid\":" + pid + ",\"lv\":1,\"grow\":0}";
	}

	// A single draw on the summon panel; the show, skipped, brings out the drawn hero, new to the player, and closes.
	[Fact]
	public void SummonDrawsOneHeroAndShowsIt()
	{
		host = new PanelHost(DrawRows);
		InTown(Summoner);
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();

		Tap(draw, "HeroFreeOneButton");
		host.Sent("Box.getOneCard");
		host.Reply("{\"awards\":\"p_2001:1\",\"user\":{\"spar\":2720},\"user_pet\":" + NewHero(2, 2001) + "}");
		CardAnimHeroEff show = CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>();
		Tap(show, "btn_skip");
		Card_HeroCard card = show.GetComponentInChildren<Card_HeroCard>();
		Assert.Equal("Hero", card.GetComponentInChildren<HeroCard>().BasePet.name);
		Assert.True(card.transform.Find("img_new").gameObject.activeSelf);

		Tap(show, "btns/onClickBack");
		Assert.Null(CardAnimManager.instance);
	}

	// A ten draw lists the ten cards, the best on top, and draws again from the show.
	[Fact]
	public void SummonDrawsTenAndAgainFromTheShow()
	{
		host = new PanelHost(DrawRows);
		InTown(Summoner);
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();
		string awards = "p_2002:1" + string.Concat(Enumerable.Repeat(",p_2001:1", 9));

		Tap(draw, "HeroFreeTenButton");
		host.Sent("Box.getTenCards");
		host.Reply("{\"awards\":\"" + awards + "\",\"user\":{\"spar\":500},\"user_pet\":[" + NewHero(2, 2001) + "," + NewHero(3, 2002) + "]}");
		CardAnimHeroEff show = CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>();
		Tap(show, "btn_skip");
		CardTenShow ten = show.GetComponentInChildren<CardTenShow>();
		Assert.Equal(10, ten.GetComponentsInChildren<Card_HeroCard>().Length);
		Assert.Equal("Other", ten.transform.Find("heroCardTop").GetComponentInChildren<HeroCard>().BasePet.name);

		// A draw goes out a second after the last one's reply at the earliest.
		PanelHost.Before("{\"user\":{\"spar\":2600}}");
		int now = Singleton.Instance.curServerTime;
		Assert.True(EngineHost.RunUntil(() => Singleton.Instance.curServerTime > now, 2f));
		Tap(show, "btn_again");
		host.Sent("Box.getTenCards");
		host.Reply("{\"awards\":\"" + awards + "\",\"user\":{\"spar\":100}}");
		Assert.Same(show, CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>());
	}

	// The summon panel's weapon tab draws one for free: the box opens, its awards show, and back returns to the draws.
	[Fact]
	public void WeaponSummonDrawsOneAndShowsTheBoxAndItsAwards()
	{
		host = new PanelHost(DrawRows);
		InTown(Summoner);
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();
		Tap(draw, "OnClickEquipPet");
		CardEquipPetController summon = null;
		Assert.True(EngineHost.RunUntil(() => (summon = draw.GetComponentInChildren<CardEquipPetController>()) != null, 2f));

		Tap(summon, "obj_container/OnClickOneBtn");
		Assert.Equal((int)CardEquipPetType.CARD_ONE, (int)host.Sent("Box.getPetEquip")["type"]);
		host.Reply("{\"awards\":\"i_1001:1\",\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"equipOneET\":1500,\"pete_et\":3600}}");
		Assert.False(summon.transform.Find("obj_container").gameObject.activeSelf);
		CardEquipPetSellOff box = UIController.instance.canvasFront.GetComponentInChildren<CardEquipPetSellOff>();
		Tap(box, "btn_get");
		Tap(box, "btn_skip");
		CardEquipPetAwardsController awards = UIController.instance.canvasFront.GetComponentInChildren<CardEquipPetAwardsController>();
		Assert.Equal("i_1001:1", awards.Data.Awards);

		Tap(awards, "OnClickBtnBack");
		Assert.True(summon.transform.Find("obj_container").gameObject.activeSelf);
	}

	// The summon panel's shop button opens the card-score shop; an offer's buy dialog spends the score on it.
	[Fact]
	public void CardScoreShopSellsAnOfferThroughTheBuyDialog()
	{
		host = new PanelHost(DrawRows.Append(Row("INSERT INTO base_box_score_shop (id, name, award, quality, info) VALUES (?, ?, ?, ?, ?)", 1, "knight", "pf_2001", 3, "1|1|80")).ToArray());
		InTown(Summoner);
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();

		Tap(draw, "onClickJumpShop");
		host.Sent("BoxPump.openShop");
		host.Reply("{\"user_box_points\":{\"id\":1,\"uid\":7,\"opid\":\"1:0\",\"rpid\":\"\"},\"user_box_points_shop\":{\"id\":1,\"uid\":7,\"otime\":5000,\"rtime\":4000,\"opid\":\"2001\",\"rpid\":\"\"}}");
		CardShopController shop = Panel<CardShopController>("Exchange");
		Tap(shop.tbView.content.GetComponentInChildren<CardShopItemCell>());
		Tap(Panel<TipBuy>("TipBuy"), "btnEnter");
		Assert.Equal(1, (int)host.Sent("BoxPump.exchange")["id"]);
		host.Reply("{\"addWards\":\"pf_2001:1\",\"user\":{\"pumpScore\":40}}");
		Assert.NotEqual(true, UIViewManager.FindPanel("TipBuy")?.IsShow);
	}

	// The shop screen opens on its list alone (no shop's area, no tab); the list's common shop (this build's new
	// one) asks for its goods and shows its own area alone (not the list, nor its entries), its goods alone (the template
	// they are copied from stays hidden); a good's buy dialog buys it and the cell shows it bought; back on the list the
	// area is hidden again.
	[Fact]
	public void CommonShopSellsAGoodThroughItsBuyDialog()
	{
		host = new PanelHost();
		InTown("{\"user\":{\"uid\":7,\"vip\":0,\"gold\":1000}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();
		string[] areas = { "commonShop", "commonNewShop", "ladderShop", "guildShop", "silverShop", "kingOfBattleShop" };
		System.Func<string[]> shownAreas = () => areas.Where(a => shop.transform.Find(a).gameObject.activeInHierarchy).ToArray();
		Assert.True(shop.transform.Find("shopList").gameObject.activeSelf);
		Assert.Empty(shownAreas());
		Assert.Empty(PanelHost.Shown<TabController>(shop));

		Tap(shop, "shopList/Objs0");
		Assert.Equal("ord", (string)host.Sent("Exchange.GetInitData")["type"]);
		host.Reply(Goods("ord", "Ord", 0, "11,i_1001:2,gold,500,0,0"));
		Assert.Equal(new[] { "commonNewShop" }, shownAreas());
		Assert.False(shop.transform.Find("shopList").gameObject.activeSelf);
		Assert.DoesNotContain(PanelHost.Shown<Transform>(shop), t => t.name.StartsWith("Objs") || t.name.EndsWith("ShopBtn"));
		EItemCell good = Shown<EItemCell>(shop, "txtName", "expBottle2");
		Assert.Same(good, Assert.Single(PanelHost.Shown<EItemCell>(shop)));
		Tap(good);
		Tap(shop, "buyCell/btn_buy");
		JsonData buy = host.Sent("Exchange.Buy");
		Assert.Equal(11, (int)buy["id"]);
		host.Reply("{\"user\":{\"gold\":500}}");
		Assert.False(shop.transform.Find("buyCell").gameObject.activeSelf);
		Assert.True(good.transform.Find("bought").gameObject.activeSelf);

		Tap(shop, "btnList/ShopBack");
		Assert.Empty(shownAreas());
	}

	// The arena shop's good costs badges; the server refuses a buy without them and the dialog stays open.
	[Fact]
	public void ArenaShopBuyIsRefusedWithoutTheBadges()
	{
		host = new PanelHost();
		InTown("{\"user\":{\"uid\":7,\"vip\":0,\"badge\":40}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();

		Tap(shop, "shopList/Objs1");
		Assert.Equal("ladder", (string)host.Sent("Exchange.GetInitData")["type"]);
		host.Reply(Goods("ladder", "Ladder", 0, "21,i_1001:1,badge,30,0,2"));
		EItemCell good = Shown<EItemCell>(shop.transform.Find("ladderShop"), "txtName", "expBottle2");
		Tap(good);
		Tap(shop, "buyCell/btn_buy");
		Assert.Equal(21, (int)host.Sent("Exchange.Buy")["id"]);
		host.Reply("{\"noMoney\":1}");
		Assert.True(shop.transform.Find("buyCell").gameObject.activeSelf);
		Assert.False(good.transform.Find("bought").gameObject.activeSelf);
	}

	// The guild's shop button opens the guild shop on its goods; a good's buy dialog buys it and the cell shows it
	// bought.
	[Fact]
	public void GuildShopSellsAGoodThroughItsBuyDialog()
	{
		host = new PanelHost();
		InTown("{\"user\":{\"uid\":7,\"vip\":0,\"gid\":3,\"consCoin\":100},\"user_guild_member\":{\"uid\":7,\"gid\":3},"
			+ "\"user_guild\":{\"id\":3,\"name\":\"G\",\"lv\":2,\"slv\":\"0,0,0,0\",\"sexp\":\"0,0,0,0\"}}");

		Tap(host.Open("GuildMain"), "btnExchange");
		Assert.Equal("guild", (string)host.Sent("Exchange.GetInitData")["type"]);
		host.Reply(Goods("guild", "Guild", 0, "41,i_1001:1,consCoin,30,0,0"));
		Exchange shop = Panel<Exchange>("Exchange");
		EItemCell good = Shown<EItemCell>(shop.transform.Find("guildShop"), "txtName", "expBottle2");
		Tap(good);
		Tap(shop, "buyCell/btn_buy");
		Assert.Equal(41, (int)host.Sent("Exchange.Buy")["id"]);
		host.Reply("{\"user\":{\"consCoin\":70}}");
		Assert.False(shop.transform.Find("buyCell").gameObject.activeSelf);
		Assert.True(good.transform.Find("bought").gameObject.activeSelf);
	}

	// The fighter shop from the shop list: its goods (its template hidden), and a paid refresh that replaces them.
	[Fact]
	public void FighterShopRefreshesItsGoods()
	{
		host = new PanelHost(Row("UPDATE base_vip SET shopTimes = ? WHERE lv = ?", 5, 0));
		InTown("{\"user\":{\"uid\":7,\"vip\":0,\"spar\":100}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();

		Tap(shop, "shopList/Objs2");
		Assert.Equal("ladder", (string)host.Sent("Exchange.GetInitData")["type"]);
		host.Reply(Goods("ladder", "Ladder", 1, "21,i_1001:1,badge,30,0,2"));
		FighterShopController fighter = shop.GetComponentInChildren<FighterShopController>();
		Assert.Equal("expBottle2", TextOf(Assert.Single(PanelHost.Shown<EItemCell>(fighter)), "txtName"));

		Tap(fighter, "OnClickRefresh");
		Assert.Equal("1", (string)host.Sent("Exchange.GetInitData")["refresh"]);
		host.Reply(Goods("ladder", "Ladder", 2, "22,i_1002:1,badge,40,0,2"));
		Assert.Equal("expBottle3", TextOf(fighter.transform.Find("trans_container").GetComponentInChildren<EItemCell>(), "txtName"));
	}

	// The challenger and explorer shops sell their goods through the shop screen's buy dialog.
	[Theory]
	[InlineData("shopList/Objs3", "challenger", "Challenger")]
	[InlineData("shopList/Objs4", "explorer", "Explorer")]
	public void ChallengerAndExplorerShopsSellThroughTheBuyDialog(string entry, string type, string money)
	{
		host = new PanelHost();
		InTown("{\"user\":{\"uid\":7,\"vip\":0,\"gold\":100}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();

		Tap(shop, entry);
		Assert.Equal(type, (string)host.Sent("Exchange.GetInitData")["type"]);
		host.Reply(Goods(type, money, 0, "31,i_1001:1,gold,10,0,0"));
		EItemCell good = Shown<EItemCell>(shop, "txtName", "expBottle2");
		Assert.Same(good, Assert.Single(PanelHost.Shown<EItemCell>(shop)));
		Tap(good);
		Tap(shop, "buyCell/btn_buy");
		Assert.Equal(31, (int)host.Sent("Exchange.Buy")["id"]);
		host.Reply("{\"user\":{\"gold\":90}}");
		Assert.True(good.transform.Find("bought").gameObject.activeSelf);
	}

	// Gold pointing exchanges spar for gold once, then as many times as are left.
	[Fact]
	public void GoldPointingExchangesOnceThenAtItsMaximum()
	{
		host = new PanelHost();
		InTown("{\"user\":{\"vip\":1,\"goldenNum\":1,\"spar\":500}}");
		GoldPointingView view = host.Open("GoldPointing").GetComponentInChildren<GoldPointingView>(true);
		host.Sent("GoldPointing.GetTodayGoldPointingList");
		host.Reply("{\"user_gold_pointing\":[]}");
		Assert.EndsWith("3/4", TextOf(view, "_sparExchangeText"));

		Tap(view, "_sparExchange/UseGoldenNum");
		Assert.Equal(1, (int)host.Sent("GoldPointing.SparExchangeGold")["num"]);
		host.Reply("{\"user\":{\"goldenNum\":2,\"spar\":490}}");
		Assert.EndsWith("2/4", TextOf(view, "_sparExchangeText"));

		Tap(view, "_sparExchange/UseGoldenNumMax");
		Tap(Panel<TipDialog>("TipDialog"), "btnEnter");
		Assert.Equal(2, (int)host.Sent("GoldPointing.SparExchangeGold")["num"]);
		host.Reply("{\"user\":{\"goldenNum\":4,\"spar\":460}}");
		Assert.True(view.transform.Find("_sparNumRunOut").gameObject.activeSelf);
	}

	// Without the spar for the next exchange, gold pointing sends nothing and offers the recharge panel instead.
	[Fact]
	public void GoldPointingWithoutTheSparOffersTheRecharge()
	{
		host = new PanelHost();
		InTown();
		PanelHost.Before("{\"user\":{\"vip\":1,\"goldenNum\":1,\"spar\":5}}");
		Charging(() =>
		{
			GoldPointingView view = host.Open("GoldPointing").GetComponentInChildren<GoldPointingView>(true);
			host.Sent("GoldPointing.GetTodayGoldPointingList");
			host.Reply("{\"user_gold_pointing\":[]}");

			Tap(view, "_sparExchange/UseGoldenNum");
			Tap(Panel<TipDialog>("TipDialog"), "btnEnter");
			Assert.True(UIViewManager.FindPanel("Charge").IsShow);
		});
	}

	// The shop list's GM shop lists the goods of the player's tier; a good's buy dialog buys it.
	[Fact]
	public void GmShopSellsAGoodOfThePlayersTier()
	{
		host = new PanelHost();
		InTown("{\"user\":{\"vip\":1,\"spar\":100}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();

		Tap(shop, "shopList/Objs6");
		host.Sent("GMShop.gmUserData");
		host.Reply("{\"base_shop_gm\":[{\"id\":1,\"type\":1,\"award\":\"i_1001:1\",\"price\":10,\"payType\":\"spar\",\"max\":5,\"info\":\"potion\",\"group_gm\":0}],\"user_shop_gm\":[]}");
		Tap(Shown<GMShopCell>(shop, "txt_name", "potion"));
		Tap(shop, "buyCell/btn_buy");
		JsonData buy = host.Sent("GMShop.buy");
		Assert.Equal("1", (string)buy["gmid"]);
		host.Reply("{\"gm_state\":200,\"addWards\":\"i_1001:1\",\"user\":{\"spar\":90},\"user_shop_gm\":{\"id\":1,\"uid\":7,\"gmid\":1,\"surplus\":4}}");
		Assert.False(shop.transform.Find("buyCell").gameObject.activeSelf);
	}

	// The point shop lists the table's offers; an offer's buy dialog spends the points and the balance follows.
	[Fact]
	public void PointShopSellsAnOfferForPoints()
	{
		host = new PanelHost(Row("INSERT INTO base_point_shop (id, award, payType, price, hot, isShow) VALUES (?, ?, ?, ?, ?, ?)", 3, "i_1001", 1, 30, 0, 1));
		InTown("{\"user\":{\"point\":100}}");
		Exchange shop = host.Open("Exchange").GetComponent<Exchange>();

		Tap(shop, "shopList/Objs5");
		PointShopController points = Panel<PointShopController>("Exchange");
		Assert.Equal("100", TextOf(points, "txt_point"));
		Tap(points.tbView.content.GetComponentInChildren<PointShopItemCell>());
		Tap(Panel<TipBuy>("TipBuy"), "btnEnter");
		JsonData buy = host.Sent("Point.BuyGoods");
		Assert.Equal(3, (int)buy["gid"]);
		host.Reply("{\"addWards\":\"i_1001:1\",\"user\":{\"point\":70}}");
		Assert.Equal("70", TextOf(points, "txt_point"));
	}

	/// <summary>Runs the test with charging allowed on the player's channel (GameConfig.canCharge).</summary>
	static void Charging(System.Action test)
	{
		var channels = GameVO.channelC;
		GameVO.channelC = new System.Collections.Generic.Dictionary<string, int> { { "1", 1 } };
		try { test(); }
		finally { GameVO.channelC = channels; }
	}

	// A package and the month card, each bought on the recharge panel, go to the game server, which refuses
	// them unpaid: no spar, no VIP, the card still on offer.
	[Fact]
	public void RechargePackageAndMonthCardAreRefusedUnpaid()
	{
		host = new PanelHost();
		InTown();
		Charging(() =>
		{
			Charge charge = host.Open("Charge").GetComponent<Charge>();
			Assert.True(EngineHost.RunUntil(() => charge.tbView.content.GetComponentsInChildren<ChargeCell>().Length == 2, 2f));

			Tap(charge.tbView.content.GetComponentsInChildren<ChargeCell>()[1]);
			Assert.Equal(4, (int)host.Sent("Recharge.RechargeRMB")["id"]);
			host.Reply("{\"err\":\"unpaid\"}");
			Tap(charge, "cardMonth/RechargeMonthCard");
			Assert.Equal(1, (int)host.Sent("Recharge.RechargeMonthCard")["id"]);
			host.Reply("{\"err\":\"unpaid\"}");
			Assert.Equal(0, DataPort.user.data.spar);
			Assert.Equal("0", TextOf(charge, "_vipLvView/_vipLvText"));
			Assert.Equal(0, DataPort.chargeCard.userChargeCard.daysNum);
			Assert.True(charge.transform.Find("cardMonth").gameObject.activeSelf);
		});
	}

	// The first charge's panel offers the cards to a player who never paid; the extreme card's purchase is
	// refused unpaid and the offer stays; its close button closes it.
	[Fact]
	public void FirstChargeExtremeCardIsRefusedUnpaid()
	{
		host = new PanelHost();
		// the first charge's awards, kept from the first reply that holds them (and not reset with the player's data)
		var award = DataPort.firstCharge;
		DataPort.firstCharge = null;
		InTown();
		Charging(() =>
		{
			FirstRecharge first = host.Open("FirstRecharge").GetComponent<FirstRecharge>();
			Tap(first, "obj_charge/RechargeExtremeCard");
			Assert.Equal(2, (int)host.Sent("Recharge.RechargeExtremeCard")["id"]);
			host.Reply("{\"err\":\"unpaid\"}");
			Assert.False(DataPort.chargeCard.userChargeCard.isBuyExtreme);
			Assert.True(first.transform.Find("obj_charge").gameObject.activeSelf);
			Tap(first, "OnClickClose");
			Assert.Null(UIViewManager.FindPanel("FirstRecharge"));
		});
		DataPort.firstCharge = award;
	}

	// The recharge's gate: the recharge and first charge panels open only where the player's channel allows charging.
	[Fact]
	public void RechargeOpensOnlyWhereTheChannelAllowsCharging()
	{
		host = new PanelHost();
		InTown();
		var channels = GameVO.channelC;
		GameVO.channelC = new System.Collections.Generic.Dictionary<string, int>();
		try
		{
			MainController.OpenUI("Charge");
			MainController.OpenUI("FirstRecharge");
			EngineHost.RunFrames(1);
			Assert.Null(UIViewManager.FindPanel("Charge"));
			Assert.Null(UIViewManager.FindPanel("FirstRecharge"));
		}
		finally { GameVO.channelC = channels; }
		Charging(() => host.Open("Charge"));
	}
}
