// Jobs 40, 48 and 49 from their panels (the bag's shards, gift packs, VIP; the rest of jobs 40-47 is in TapsShops):
// each opens its panel by name as the town's button does (PanelHost), checks the call it sends, hands the reply to
// SocketServer's dispatcher and reads the result off the panel.
using LitJson;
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

	// Job 49: the VIP panel opens on the first reached level whose reward is not claimed, claims it, and shows
	// it claimed after the reply.
	[Fact]
	public void VipPanelClaimsTheFirstUnclaimedReachedLevel()
	{
		Host(Row("INSERT INTO base_vip (id, lv, needspar) VALUES (?, ?, ?), (?, ?, ?), (?, ?, ?), (?, ?, ?)", 1, 0, 0, 2, 1, 100, 3, 2, 500, 4, 3, 900),
			Row("INSERT INTO base_vip_power (id, lv, award) VALUES (?, ?, ?), (?, ?, ?), (?, ?, ?)", 1, 1, "i_1001:1", 2, 2, "i_1001:2,i_1002:1", 3, 3, "i_1002:5"),
			Row("INSERT INTO base_item (id, name) VALUES (?, ?), (?, ?)", 1001, "potion", 1002, "ball"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":2,\"spartotal\":600},\"user_vip\":{\"id\":1,\"uid\":7,\"isGet\":\"1,0,0\",\"dailyGet\":false}}");
		host.Open("VIP");
		VipView levels = PanelHost.Panel<VipView>("VIP");
		Assert.True(EngineHost.RunUntil(() => levels.tbView.content.GetComponentsInChildren<VipAwardCell>().Length == 2, 2f));
		Assert.True(levels.transform.Find("m_ReceiveButton").gameObject.activeSelf);

		levels.ReceiveButton();
		Assert.Equal(2, (int)host.Sent("Vip.GetVipPrize")["pIndex"]);
		host.Reply("{\"user_vip\":{\"id\":1,\"uid\":7,\"isGet\":\"1,1,0\",\"dailyGet\":false}}");
		// The next one is above the player's level: shown, not claimable.
		Assert.Single(levels.tbView.content.GetComponentsInChildren<VipAwardCell>());
		Assert.False(levels.transform.Find("m_ReceiveButton").GetComponent<Button>().interactable);
	}

	// Job 48: the gift pack panel asks for the packs, shows a page a pack with the first one open, and buys it
	// through the game server's test purchase, which the unpaid answer leaves unbought.
	[Fact]
	public void LimitGiftListsThePacksAndAsksTheServerToBuyTheOpenOne()
	{
		Host(Row("INSERT INTO base_item (id, name) VALUES (?, ?)", 1001, "potion"));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7}}");
		host.Open("LimitGift");
		host.Sent("RechargeGift.GetData");
		string pack = "\"uid\":7,\"statue\":0,\"price\":\"2\",\"priceOrg\":\"4\",\"timeEnd\":5000,\"awards\":\"i_1001:1\",\"pic\":\"0\",\"giftProperty\":\"{}\"";
		host.Reply("{\"cGift_timeEnd\":5000,\"user_charge_gift\":[{\"ggid\":6,\"gid\":16,\"type\":2,\"title\":\"B\",\"name\":\"b\",\"sort\":2," + pack + "}," +
			"{\"ggid\":5,\"gid\":15,\"type\":1,\"title\":\"A\",\"name\":\"a\",\"sort\":1," + pack + "}]}");
		LimitGiftController gift = PanelHost.Panel<LimitGiftController>("LimitGift");
		LimitGiftPanelController open = gift.GetComponentInChildren<LimitGiftPanelController>();
		Assert.Equal(new[] { "A", "B" }, System.Array.ConvertAll(gift.GetComponentsInChildren<LimitGiftPageCell>(), c => TextOf(c, "txt_title")));
		Assert.Equal("a", TextOf(open, "txt_name"));

		open.OnClickBuy();
		JsonData buy = host.Sent("RechargeGift.TestBuy");
		Assert.Equal(1, (int)buy["type"]);
		Assert.Equal(15, (int)buy["gid"]);
		host.Reply("{\"giftBuySuccess\":0}");
		Assert.Equal(2, gift.GetComponentsInChildren<LimitGiftPageCell>().Length);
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
		Tap(bag, "tabCont/btnTabs3");
		Cell_BagCount row = Assert.Single(bag.tbView.content.GetComponentsInChildren<Cell_BagCount>());

		Tap(row, "buttons0");
		Assert.Equal(1050, (int)host.Sent("Composite.SynthesisEquip")["iid"]);
		host.Reply("{\"addWards\":\"e_601:1\",\"user_item\":{\"id\":1,\"uid\":7,\"iid\":1050,\"num\":0}}");
		Assert.Empty(bag.tbView.content.GetComponentsInChildren<Cell_BagCount>());
	}
}
