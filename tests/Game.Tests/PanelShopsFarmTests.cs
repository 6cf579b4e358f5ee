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

	/// <summary>A progress screen of LoadManager's bundle (loadmanager/resources).</summary>
	static GameObject Progress(string name)
	{
		GameObject screen = EngineHost.CreatePrefab(name, typeof(UISliderController));
		Kit.Add(screen, "LoadProgressUI", ("Progress", screen), ("loadingObj", new Sprite[0]), ("defaultImgUrl", new string[0]));
		return screen;
	}


	/// <summary>The offer of 2 potions (base_item 1001) for 3 coins (2001), exchanged that many times of 4.</summary>
	static string Offer(int exchanged)
	{
		return "{\"exchangeItem\":{\"listItem\":[\"i_2001\"],\"items\":[{\"exid\":\"5\",\"i_s\":\"i_1001:2\",\"cost\":{\"i\":\"i_2001\",\"n\":3},\"n_c\":"
			+ exchanged + ",\"n_m\":4}]}}";
	}

	ExchangeItemCell OpenExchangeItemTab()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 1001, "potion", 2),
			Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 2001, "coin", 2));
		PanelHost.Before("{\"user\":{\"uid\":7},\"user_item\":[{\"id\":1,\"uid\":7,\"iid\":2001,\"num\":10}]}");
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
		Assert.Equal("potion", TextOf(cell, "txtName"));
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

	// The farm button takes the player to the farm scene, whose plots show what grows in them; the farm menu's seed
	// button opens the plant page, which asks for the visits and lists the visitors beside the seeds in the bag.
	[Fact]
	public void FarmOpensOnItsSeedsPageAndListsTheVisitorsAndSeeds()
	{
		host = new PanelHost(Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 3001, "wheat", 4),
			Row("INSERT INTO base_corner (id, name, max) VALUES (?, ?, ?)", 1, "water", 10),
			Row("INSERT INTO base_corner (id, name, max) VALUES (?, ?, ?)", 2, "visit", 5));
		host.Texts("Cover/168", "{0}");
		PanelHost.Before("{\"user\":{\"uid\":7,\"lv\":30,\"actGet\":\"\",\"actGetTime\":0},\"baseInit\":{\"fb\":\"\",\"actionPro\":\"\"},\"user_item\":[{\"id\":1,\"uid\":7,\"iid\":3001,\"num\":2}],"
			+ "\"user_farm\":[{\"id\":1,\"uid\":7,\"farmid\":2,\"seedid\":3001,\"matureET\":2000000000}]}");
		// LoadManager's progress screens, loaded as the download leaves them; the farm scene with its two plots and the
		// town's UI scene, as the build holds them.
		EngineHost.RegisterAssetBundle("loadmanager/resources", new Dictionary<string, UnityEngine.Object> { ["LoadScene"] = Progress("LoadScene"), ["LoadResources"] = Progress("LoadResources") });
		AssetBundles.AssetBundleManager.LoadedAssetBundles["loadmanager/resources"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("loadmanager/resources"));
		LoadManager.IsLoadLoadManagerAsset = true;
		EngineHost.RegisterScene("scene_farm", -1, () =>
		{
			GameObject scene = Kit.Obj("FarmScene");
			Kit.Add(scene, "FarmScene", ("lands", new[] { Kit.Obj("Land0", scene).transform, Kit.Obj("Land1", scene).transform }),
				("plants", new[] { Kit.Obj("Plant0", scene), Kit.Obj("Plant1", scene) }));
		});
		Town.Register();

		// The database is kept across scenes, as the program keeps it before its first scene.
		DB.DBManager.CreateDBManager();
		MainController.enterFarm();
		Assert.True(EngineHost.RunUntil(() => FarmScene.instance != null && MainController.instance != null, 10f), "no farm");
		Assert.Equal(MainController.FARM, MainController.curScene);
		Transform plots = FarmScene.instance.transform;
		Assert.False(plots.Find("Plant0").gameObject.activeSelf);
		Assert.True(plots.Find("Plant1").gameObject.activeSelf);

		MainController.instance.OnClickGotoFarmSeeds();
		host.Sent("Farm.GetAllVisitInfo");
		host.Reply("{\"user_social_visit\":[{\"id\":1,\"uid\":9,\"fid\":7,\"visitime\":100,\"type\":1,\"name\":\"Ann\"}]}");
		FarmPlant plant = PanelHost.Panel<Farm>("Farm").farmPlant;
		Assert.Equal("seeds", Farm.curView);
		Assert.Equal("Ann", plant.transform.Find("farmTitle").GetComponent<FarmTitle>().tbView.content.GetComponentInChildren<Text>().text);
		CommonCell seed = plant.transform.Find("warehouseAndSeeds").GetComponent<WarehouseAndSeeds>().tbView.content.GetComponentInChildren<CommonCell>();
		Assert.Equal("wheat", seed.Data.name);
		Assert.Equal(2, seed.Data.num);
	}
}
