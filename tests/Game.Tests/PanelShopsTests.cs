// The bag from its panel (the bag's shards; the rest of the bag and the summons, shops, gold pointing and recharge are in TapsShops, gift packs and VIP in
// TapsActivities): it opens its panel by name as the town's button does (PanelHost), checks the call it sends,
// hands the reply to SocketServer's dispatcher and reads the result off the panel.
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

	// The bag's material page shows a shard with its combine button once enough are held; the combine
	// is sent for the shard, and the reply that uses them up takes it off the page.
	[Fact]
	public void BagCombinesTheShardsHeldIntoTheirEquipment()
	{
		Host(Row("INSERT INTO base_item (id, name, type, property) VALUES (?, ?, ?, ?)", 1050, "sword shard", 3, "{\"num\":50,\"equipID\":\"601\",\"per\":1}"),
			Row("INSERT INTO base_equip (id, name, career, type, quality) VALUES (?, ?, ?, ?, ?)", 601, "sword", 1, 2, 3));
		PanelHost.Before("{\"user\":{\"uid\":7}," + TownLogin(7) + ",\"user_item\":{\"id\":1,\"uid\":7,\"iid\":1050,\"num\":50}}");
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
