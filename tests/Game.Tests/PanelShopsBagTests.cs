// Jobs 45-39 from their panels (GM shop, fighter shops, weapon summon, bag, titles): each opens its panel by name
// as the town's button does (PanelHost), checks the call it sends, hands the reply to SocketServer's dispatcher and
// reads the result off the panel.
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;

[Collection("Engine")]
public class PanelShopsBagTests : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		MainController.instance = null;
		// the summon panel's page asked for stays with the view's data until other data replaces it
		UIViewPipeline.Remove("ChouCardV2");
		host?.Dispose();
	}

	// Job 45: the shop screen opened on its GM shop (as the recharge panel's button opens it) asks for the player's
	// GM goods, lists those of the first tier for the role's career, the sold-out ones last and marked.
	[Fact]
	public void GmShopListsTheTiersGoodsForTheRolesCareerSoldOutLast()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name) VALUES (?, ?), (?, ?)", 1001, "potion", 1002, "ball"),
			Row("INSERT INTO base_dress (id, name, career) VALUES (?, ?, ?)", 501, "wing", 3));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001},\"user_pet\":{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1}}");
		VersionInit.Instance.versionVo.shopGmOpenType = VersionEnum.ShopGMOpenType.OPEN;
		host.Open("Exchange", new ExchangeOpenVO(Exchange.TYPE_GM, false, ""));
		host.Sent("GMShop.gmUserData");
		host.Reply("{\"base_shop_gm\":[{\"id\":1,\"award\":\"i_1001:1\",\"price\":10,\"max\":1,\"info\":\"one\",\"group_gm\":0}," +
			"{\"id\":2,\"award\":\"i_1002:1\",\"price\":20,\"max\":0,\"info\":\"two\",\"group_gm\":0}," +
			"{\"id\":3,\"award\":\"d_501\",\"price\":30,\"max\":1,\"info\":\"wing\",\"group_gm\":0}," +
			"{\"id\":4,\"award\":\"i_1002:1\",\"price\":40,\"max\":0,\"info\":\"four\",\"group_gm\":1}]," +
			"\"user_shop_gm\":{\"id\":1,\"uid\":7,\"gmid\":1,\"surplus\":0}}");
		GMShopCell[] cells = PanelHost.Panel<GMShopCellListController>("Exchange").tbView.content.GetComponentsInChildren<GMShopCell>();
		Assert.Equal(new[] { "two", "one" }, System.Array.ConvertAll(cells, c => Show.Text(c, "txt_name")));
		Assert.False(cells[0].transform.Find("obj_overBuy").gameObject.activeSelf);
		Assert.True(cells[1].transform.Find("obj_overBuy").gameObject.activeSelf);
	}

	// Job 44: the shop screen opened on its card-score shop (as the summon panel's button opens it) asks for the
	// shop's offers and lists the red card's first, each at the price of the player's next buy of it.
	[Fact]
	public void CardScoreShopListsTheOffersAtThePriceOfTheNextBuy()
	{
		host = new PanelHost(Row("INSERT INTO base_pet (id, name, isshow) VALUES (?, ?, ?), (?, ?, ?)", 2001, "Knight", 1, 2002, "Archer", 1),
			Row("INSERT INTO base_grow (id, grow, star, phase) VALUES (?, ?, ?, ?)", 1, 0, 0, 1),
			Row("INSERT INTO base_box_score_shop (id, name, award, quality, info) VALUES (?, ?, ?, ?, ?), (?, ?, ?, ?, ?)",
				1, "knight", "pf_2001", 3, "1,2|1,1|50,80", 2, "archer", "pf_2002", 3, "1|2|40"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"pumpScore\":120}}");
		host.Open("Exchange", new ExchangeOpenVO(Exchange.TYPE_PUMPSCORE, true));
		host.Sent("BoxPump.openShop");
		host.Reply("{\"user_box_points\":{\"id\":1,\"uid\":7,\"opid\":\"1:1\",\"rpid\":\"\"}," +
			"\"user_box_points_shop\":{\"id\":1,\"uid\":7,\"otime\":5000,\"rtime\":4000,\"opid\":\"2001\",\"rpid\":\"2002\"}}");
		CardShopController shop = PanelHost.Panel<CardShopController>("Exchange");
		CardShopItemCell[] cells = shop.tbView.content.GetComponentsInChildren<CardShopItemCell>();
		Assert.Equal(new[] { "40", "80" }, System.Array.ConvertAll(cells, c => Show.Text(c, "txt_cost")));
		Assert.StartsWith("Knight", Show.Text(cells[1], "txt_name"));
		Assert.Equal("120", Show.Text(shop, "txtScore"));
	}

	// Job 42: the summon panel opened on its weapon page (as a weapon's way to get it opens it) shows the free draw,
	// sends it, shows the sell-off of the drawn item and, skipped, the item; the next free draw counts down.
	[Fact]
	public void WeaponSummonDrawsTheFreeOneAndShowsTheDrawnItem()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name) VALUES (?, ?)", 1001, "potion"),
			Row("INSERT INTO base_grow (id, grow, star, phase) VALUES (?, ?, ?, ?)", 1, 0, 0, 1));
		PanelHost.Before("{\"serverTime\":1000,\"baseInit\":{\"cardOneHero\":\"spar:280\",\"cardOneEquip\":\"spar:100\",\"cardTenHero\":\"spar:2500\"," +
			"\"cardTenEquip\":\"spar:900\",\"pet_equip_one\":\"i_1300:1\",\"pet_equip_ten\":\"i_1300:10\"}," +
			"\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"equipOneET\":1500,\"pete_et\":1000}}");
		PanelHeroesTests.Town();
		host.Open("ChouCardV2", DrawHeroCardV2.Type_EquipPet);
		CardEquipPetController page = PanelHost.Panel<CardEquipPetController>("ChouCardV2");
		EngineHost.RunFrames(1);
		Assert.True(page.transform.Find("obj_time_one_free").gameObject.activeSelf);

		// a second on, when the free draw's timer (of no time left) has gone
		EngineHost.RunUntil(() => false, 1.2f);
		page.OnClickOneBtn();
		Assert.Equal(0, (int)host.Sent("Box.getPetEquip")["type"]);
		host.Reply("{\"awards\":\"i_1001:1\",\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"equipOneET\":1500,\"pete_et\":4600}}");
		CardEquipPetSellOff show = UIController.instance.canvasFront.GetComponentInChildren<CardEquipPetSellOff>();
		show.OnClickBtnSkip();
		CardEquipPetAwardsController awards = UIController.instance.canvasFront.GetComponentInChildren<CardEquipPetAwardsController>();
		Assert.Equal("potion", awards.GetComponentInChildren<CommonCell>().Data.name);
		Assert.True(EngineHost.RunUntil(() => Show.Text(page, "txt_time_one").StartsWith("00:59:"), 2f));
		Assert.False(page.transform.Find("obj_time_one_free").gameObject.activeSelf);
	}
}
