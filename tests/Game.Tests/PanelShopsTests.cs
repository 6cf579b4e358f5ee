// Jobs 40-47 from their panels (bag, weapon summon, fighter/challenger shops, GM and point shops, gold pointing,
// recharge; gift packs and VIP are TapsActivities'): each opens its panel by name as the town's button does (PanelHost), checks the call
// it sends, hands the reply to SocketServer's dispatcher and reads the result off the panel.
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelShopsTests : System.IDisposable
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

	// Job 46: gold pointing asks for the day's records, shows the exchanges left and the next price, and
	// exchanges one.
	[Fact]
	public void GoldPointingShowsExchangesLeftAndExchangesOne()
	{
		Host(Row("INSERT INTO base_vip (id, lv, goldenTotal) VALUES (?, ?, ?)", 2, 1, 4));
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":1,\"goldenNum\":2,\"spar\":100}}");
		host.Open("GoldPointing");
		host.Sent("GoldPointing.GetTodayGoldPointingList");
		host.Reply("{\"user_gold_pointing\":[{\"id\":1,\"uid\":7,\"spar\":10,\"gold\":20000,\"multiple\":1,\"timeStamp\":900}]}");
		GoldPointingView view = PanelHost.Panel<GoldPointingView>("GoldPointing");
		Assert.EndsWith("2/4", TextOf(view, "_sparExchangeText"));
		Assert.Equal("15", TextOf(view, "_sparText"));

		view.UseGoldenNum();
		Assert.Equal(1, (int)host.Sent("GoldPointing.SparExchangeGold")["num"]);
		host.Reply("{\"user\":{\"goldenNum\":3,\"spar\":85}}");
		Assert.EndsWith("1/4", TextOf(view, "_sparExchangeText"));
		Assert.Equal("21224", TextOf(view, "_goldText"));
	}

	// Job 47: the recharge panel lists the packages apart from the cards, hides the month card the player holds,
	// and sends a package's purchase to the game server, whose unpaid answer gives nothing.
	[Fact]
	public void RechargeListsPackagesAndSendsTheChosenOnesPurchase()
	{
		Host(Row("INSERT INTO base_item (id, name) VALUES (?, ?)", 2, "spar"),
			Row("INSERT INTO base_vip (id, lv, needspar) VALUES (?, ?, ?), (?, ?, ?)", 1, 0, 0, 2, 1, 100));
		var channels = GameVO.channelC;
		GameVO.channelC = new System.Collections.Generic.Dictionary<string, int> { { "1", 1 } };
		try
		{
			string offer = "\"price\":\"4.99\",\"spar\":300,\"prize\":30,\"firtPrize\":\"60\",\"picid\":\"spar\",\"isShow\":1,\"showPos\":\"False\"";
			PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":0,\"chargenum\":\"0,1\"}," +
				"\"base_charge\":[{\"id\":1,\"type\":0,\"fpid\":\"month\"," + offer + "},{\"id\":2,\"type\":4,\"fpid\":\"extreme\"," + offer + "}," +
				"{\"id\":3,\"type\":1,\"fpid\":\"p300\"," + offer + "},{\"id\":4,\"type\":1,\"fpid\":\"p980\"," + offer + "}]," +
				"\"user_charge_card\":{\"id\":1,\"uid\":7,\"isBuy\":true,\"buyTime\":900,\"isGet\":true,\"daysNum\":20,\"isBuyExtreme\":false,\"isGetExtreme\":false,\"buyExtremeTime\":0,\"todayLogin\":0,\"viewMonth\":2,\"viewExtreme\":2}}");
			host.Open("Charge");
			Charge charge = PanelHost.Panel<Charge>("Charge");
			Assert.True(EngineHost.RunUntil(() => charge.tbView.content.GetComponentsInChildren<ChargeCell>().Length == 2, 2f));
			Assert.False(charge.transform.Find("cardMonth").gameObject.activeSelf);
			Assert.True(charge.transform.Find("cardExtreme").gameObject.activeSelf);

			ChargeCell second = charge.tbView.content.GetComponentsInChildren<ChargeCell>()[1];
			second.getSpar();
			Assert.Equal(4, (int)host.Sent("Recharge.RechargeRMB")["id"]);
			host.Reply("{\"err\":\"unpaid\"}");
			Assert.Equal("0", TextOf(charge, "_vipLvView/_vipLvText"));
		}
		finally
		{
			GameVO.channelC = channels;
		}
	}

	// Job 40: the bag's material page shows a shard with its combine button once enough are held; the combine
	// is sent for the shard, and the reply that uses them up takes it off the page.
	[Fact]
	public void BagCombinesTheShardsHeldIntoTheirEquipment()
	{
		Host(Row("INSERT INTO base_item (id, name, type, property) VALUES (?, ?, ?, ?)", 1050, "sword shard", 3, "{\"num\":50,\"equipID\":\"601\",\"per\":1}"),
			Row("INSERT INTO base_equip (id, name, career, type, quality) VALUES (?, ?, ?, ?, ?)", 601, "sword", 1, 2, 3));
		PanelHost.Before("{\"user\":{\"uid\":7},\"user_item\":{\"id\":1,\"uid\":7,\"iid\":1050,\"num\":50}}");
		host.Open("Bag");
		Panel_Bag bag = PanelHost.Panel<Panel_Bag>("Bag");
		bag.OnClickMaterial();
		Cell_BagCount row = Assert.Single(bag.tbView.content.GetComponentsInChildren<Cell_BagCount>());
		Transform combine = row.transform.Find("buttons0");
		Assert.True(combine.gameObject.activeSelf);

		ExecuteEvents.Execute(combine.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Assert.Equal(1050, (int)host.Sent("Composite.SynthesisEquip")["iid"]);
		host.Reply("{\"addWards\":\"e_601:1\",\"user_item\":{\"id\":1,\"uid\":7,\"iid\":1050,\"num\":0}}");
		Assert.Empty(bag.tbView.content.GetComponentsInChildren<Cell_BagCount>());
	}

	// Job 42: the weapon summon panel shows its free single draw, sends it, and with the reply hides its
	// buttons for the box the draw opens.
	[Fact]
	public void WeaponSummonDrawsTheFreeOneAndOpensTheBox()
	{
		Host();
		PanelHost.Before("{\"serverTime\":1000,\"baseInit\":{\"pet_equip_one\":\"i_1060:1\",\"pet_equip_ten\":\"i_1060:10\"},\"user\":{\"uid\":7}," +
			"\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"num\":0,\"equipOneET\":1500,\"pokedexET\":1500,\"pete_et\":1000,\"pete_num\":0}}");
		host.Open("CardEquipPet");
		CardEquipPetController summon = PanelHost.Panel<CardEquipPetController>("CardEquipPet");
		Assert.True(EngineHost.RunUntil(() => summon.transform.Find("obj_time_one_free").gameObject.activeSelf, 2f));

		summon.OnClickOneBtn();
		Assert.Equal((int)CardEquipPetType.CARD_ONE, (int)host.Sent("Box.getPetEquip")["type"]);
		host.Reply("{\"awards\":\"i_1060:1\",\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"equipOneET\":1500,\"pokedexET\":1500,\"pete_et\":4600}}");
		Assert.False(summon.transform.Find("obj_container").gameObject.activeSelf);
		Assert.True(UIController.instance.canvasFront.GetComponentInChildren<CardEquipPetSellOff>().gameObject.activeSelf);
	}

	// Job 44: the fighter shop asks for its goods, shows an item cell each with the refresh price, and a paid
	// refresh replaces the goods with the reply's.
	[Fact]
	public void FighterShopListsItsGoodsAndRefreshesThem()
	{
		Host(Row("INSERT INTO base_vip (id, lv, shopTimes) VALUES (?, ?, ?)", 1, 0, 5),
			Row("INSERT INTO base_item (id, name) VALUES (?, ?), (?, ?)", 1001, "potion", 1002, "ball"));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"vip\":0,\"spar\":100}}");
		host.Open("ShopFighter", new FightShopVo());
		JsonData first = host.Sent("Exchange.GetInitData");
		Assert.Equal("ladder", (string)first["type"]);
		Assert.Equal("0", (string)first["refresh"]);
		string keys = "\"timeString\":\"21:00\",\"timeRefresh\":7200,\"LadderRefreshMoney\":15,";
		host.Reply("{\"prices\":\"21,i_1001:1,badge,30,0,2\"," + keys + "\"ladderRefreshCount\":1}");
		FighterShopController shop = PanelHost.Panel<FighterShopController>("ShopFighter");
		Transform goodsList = shop.transform.Find("trans_container");
		EItemCell goods = Assert.Single(goodsList.GetComponentsInChildren<EItemCell>());
		Assert.Equal("potion", TextOf(goods, "txtName"));
		Assert.Equal("30", TextOf(goods, "txtPrice"));
		Assert.StartsWith("15", TextOf(shop, "txt_refreshCost"));

		shop.OnClickRefresh();
		Assert.Equal("1", (string)host.Sent("Exchange.GetInitData")["refresh"]);
		host.Reply("{\"prices\":\"22,i_1002:1,badge,40,0,2\"," + keys + "\"ladderRefreshCount\":2}");
		Assert.Equal("ball", TextOf(Assert.Single(goodsList.GetComponentsInChildren<EItemCell>()), "txtName"));
	}

	// Job 45: the GM shop asks for the player's purchases and lists the goods of its first tier, the one bought
	// up marked sold out.
	[Fact]
	public void GmShopListsTheTiersGoodsWithTheSoldOutOne()
	{
		Host(Row("INSERT INTO base_vip (id, lv, gm_lv) VALUES (?, ?, ?), (?, ?, ?)", 1, 0, 0, 2, 1, 1),
			Row("INSERT INTO base_item (id, name) VALUES (?, ?), (?, ?)", 1001, "potion", 1002, "ball"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"vip\":1,\"spar\":100},\"user_pet\":{\"pid\":1001,\"lv\":10}}");
		host.Open("ShopGM", new GMShopVo());
		host.Sent("GMShop.gmUserData");
		host.Reply("{\"base_shop_gm\":[{\"id\":1,\"type\":1,\"award\":\"i_1001:1\",\"price\":10,\"max\":5,\"info\":\"potion\",\"group_gm\":0}," +
			"{\"id\":2,\"type\":1,\"award\":\"i_1002:1\",\"price\":20,\"max\":1,\"info\":\"ball\",\"group_gm\":0}," +
			"{\"id\":3,\"type\":1,\"award\":\"i_1002:2\",\"price\":30,\"max\":1,\"info\":\"balls\",\"group_gm\":1}]," +
			"\"user_shop_gm\":{\"id\":1,\"uid\":7,\"gmid\":2,\"surplus\":0}}");
		GMShopCellListController goods = PanelHost.Panel<GMShopCellListController>("ShopGM");
		GMShopCell[] cells = goods.tbView.content.GetComponentsInChildren<GMShopCell>();
		Assert.Equal(new[] { "potion", "ball" }, System.Array.ConvertAll(cells, c => TextOf(c, "txt_name")));
		Assert.False(cells[0].transform.Find("obj_overBuy").gameObject.activeSelf);
		Assert.True(cells[1].transform.Find("obj_overBuy").gameObject.activeSelf);
	}
}
