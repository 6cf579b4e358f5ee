// The exchange-item shop and the farm, each opened from its place in the program: the shop screen on its
// exchange-item tab (as ActivityYYPanelNotice's jump opens it) and the farm from the farm button
// (MainController.enterFarm) and its menu's seed button. Each test checks the call the panel sends, hands the reply
// to SocketServer's dispatcher as the socket does (PanelHost) and reads the result off the panel.
using System;
using System.Collections.Generic;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelShopsFarmTests : IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		// Back in the town, as leaving the farm puts it (MainController.OnClickLeaveFarm, loadMainScene).
		MainController.curScene = MainController.CITY;
		MainController.isOpenFarmUI = false;
		Farm.curView = string.Empty;
		AssetBundles.AssetBundleManager.LoadedAssetBundles.Remove("loadmanager/resources");
		LoadManager.IsLoadLoadManagerAsset = false;
		host?.Dispose();
	}

	/// <summary>The offer of 2 exp bottles (base_item 1001) for 3 coins (2001), exchanged that many times of 4.</summary>
	static string Offer(int exchanged)
	{
		return "{\"exchangeItem\":{\"listItem\":[\"i_2001\"],\"items\":[{\"exid\":\"5\",\"i_s\":\"i_1001:2\",\"cost\":{\"i\":\"i_2001\",\"n\":3},\"n_c\":"
			+ exchanged + ",\"n_m\":4}]}}";
	}

	ExchangeItemCell OpenExchangeItemTab()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 2001, "coin", 2));
		PanelHost.Before("{\"user\":{\"uid\":7}," + TownLogin(7) + ",\"user_item\":[{\"id\":1,\"uid\":7,\"iid\":2001,\"num\":10}]}");
		host.Texts("384", "{0}/{1}");
		host.Open("Exchange", new ExchangeOpenVO(Exchange.TYPE_EXCHANGEITEM, false, ""));
		host.Sent("ShopExcharge.getData");
		host.Reply(Offer(1));
		return PanelHost.Panel<ExchangeItem>("ExchangeItem").tbView.content.GetComponentInChildren<ExchangeItemCell>();
	}

	// The exchange-item tab asks for the offers and lists them under the currencies the player holds.
	[Fact]
	public void ExchangeItemTabAsksForTheOffersAndListsThem()
	{
		ExchangeItemCell cell = OpenExchangeItemTab();
		Assert.Equal("expBottle2", TextOf(cell, "txtName"));
		Assert.Equal("3", TextOf(cell, "txtPrice"));
		Assert.Equal("3/4", TextOf(cell, "txtCondition"));
		ExchangeItemTitleCell coin = PanelHost.Panel<ExchangeItemTitleCell>("ExchangeItem");
		Assert.Equal("10", TextOf(coin, "txtNum"));
	}

	// An offer's buy dialog counts up to what is left of it, sends the exchange and shows the new count.
	[Fact]
	public void ExchangeItemBuyStopsAtWhatIsLeftAndSendsTheExchange()
	{
		ExchangeItemCell cell = OpenExchangeItemTab();
		Tap(cell);
		EBuyCell buy = Exchange.instance.BuyCell();
		Assert.True(buy.gameObject.activeSelf);
		for (int i = 0; i < 5; i++)
			Tap(buy, "btn_add");
		Tap(buy, "btn_buy");
		JsonData sent = host.Sent("ShopExcharge.excharge");
		Assert.Equal(5, (int)sent["exid"]);
		Assert.Equal(3, (int)sent["num"]);
		Assert.False(buy.gameObject.activeSelf);

		host.Reply(Offer(4));
		Assert.Equal("0/4", TextOf(cell, "txtCondition"));
	}

	// The town's farm button takes the player to the farm scene, whose plots show what grows in them; the farm menu's
	// seed button opens the plant page, which asks for the visits and lists the visitors beside the seeds in the bag;
	// over the ripe plot its one-key harvest gathers it (Farm.TotalGather); its friends tab lists the friends, and a
	// friend's name shows that friend's farm in the farm scene.
	[Fact]
	public void FarmOpensOnItsSeedsPageHarvestsAndVisitsAFriendsFarm()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 3001, "wheat", 4),
			Row("INSERT INTO base_corner (id, name, max) VALUES (?, ?, ?)", 1, "water", 10),
			Row("INSERT INTO base_corner (id, name, max) VALUES (?, ?, ?)", 2, "visit", 5));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":30,\"roleId\":1001,\"actGet\":\"\",\"actGetTime\":0}," + TownLogin(7) + ","
			+ "\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"position\":1}],\"user_item\":[{\"id\":1,\"uid\":7,\"iid\":3001,\"num\":2}],"
			+ "\"user_farm\":[{\"id\":1,\"uid\":7,\"farmid\":2,\"seedid\":3001,\"matureET\":2000000000},"
			+ "{\"id\":2,\"uid\":7,\"farmid\":1,\"seedid\":3001,\"matureET\":0}]}");
		TapsContests.Town();
		Tap(MainController.instance, "BtnFarm");
		Assert.True(EngineHost.RunUntil(() => FarmScene.instance != null && MainController.instance != null, 10f), "no farm");
		Assert.Equal(MainController.FARM, MainController.curScene);
		Transform plots = FarmScene.instance.transform;
		Assert.True(plots.Find("Plant0").gameObject.activeSelf);
		Assert.True(plots.Find("Plant1").gameObject.activeSelf);

		Tap(MainController.instance, "m_ContainerNormal/m_TopBarPanel/Farm.Menu/BtnSeed");
		host.Sent("Farm.GetAllVisitInfo");
		host.Reply("{\"user_social_visit\":[{\"id\":1,\"uid\":9,\"fid\":7,\"visitime\":100,\"type\":1,\"name\":\"Ann\"}]}");
		FarmPlant plant = PanelHost.Panel<Farm>("Farm").farmPlant;
		Assert.Equal("seeds", Farm.curView);
		Assert.Equal("Ann", plant.transform.Find("farmTitle").GetComponent<FarmTitle>().tbView.content.GetComponentInChildren<Text>().text);
		CommonCell seed = plant.transform.Find("warehouseAndSeeds").GetComponent<WarehouseAndSeeds>().tbView.content.GetComponentInChildren<CommonCell>();
		Assert.Equal("wheat", seed.Data.name);
		Assert.Equal(2, seed.Data.num);

		Tap(plant, "btnAllGather");
		host.Sent("Farm.TotalGather");
		host.Reply("{\"status\":[{\"farmid\":1,\"award\":\"i_3001:2\"}],\"addWards\":\"i_3001:2\",\"user_farm\":[{\"id\":2,\"uid\":7,\"farmid\":1,\"seedid\":0,\"matureET\":0}]}");
		Assert.False(plots.Find("Plant0").gameObject.activeSelf);
		Assert.False(plant.transform.Find("btnAllGather").gameObject.activeSelf);

		Tap(plant, "gotoFriend");
		host.Sent("Farm.VisitFriendFarm");
		host.Reply("{\"friend\":[{\"uid\":9,\"name\":\"Ann\",\"lv\":20}]}");
		Tap(plant.transform.Find("gotoFrends").GetComponent<GotoFriends>().tbView.content.GetComponentInChildren<Button>());
		Assert.Equal(9, (int)host.Sent("Farm.VisitOneFriend")["fid"]);
		host.Reply("{\"friend_farm\":[{\"id\":5,\"uid\":9,\"farmid\":3,\"seedid\":3001,\"matureET\":2000000000}]}");
		Assert.Equal("Ann", plant.curGotoFriendId.name);
		Assert.False(plots.Find("Plant1").gameObject.activeSelf);
		Assert.True(plots.Find("Plant2").gameObject.activeSelf);
	}
}
