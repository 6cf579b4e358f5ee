// The card-score shop from its panel: it opens by name as the summon panel's button opens it (PanelHost),
// checks the call it sends, hands the reply to SocketServer's dispatcher and reads the result off the panel.
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelCardShopTests : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		host?.Dispose();
	}

	// The shop screen opened on its card-score shop (as the summon panel's button opens it) asks for the
	// shop's offers and lists the red card's first, each at the price of the player's next buy of it.
	[Fact]
	public void CardScoreShopListsTheOffersAtThePriceOfTheNextBuy()
	{
		host = new PanelHost(Row("INSERT INTO base_pet (id, name, isshow) VALUES (?, ?, ?), (?, ?, ?)", 2001, "Knight", 1, 2002, "Archer", 1),
			Row("INSERT INTO base_box_score_shop (id, name, award, quality, info) VALUES (?, ?, ?, ?, ?), (?, ?, ?, ?, ?)",
				1, "knight", "pf_2001", 3, "1,2|1,1|50,80", 2, "archer", "pf_2002", 3, "1|2|40"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"pumpScore\":120}," + TownLogin(7) + "}");
		host.Open("Exchange", new ExchangeOpenVO(Exchange.TYPE_PUMPSCORE, true));
		host.Sent("BoxPump.openShop");
		host.Reply("{\"user_box_points\":{\"id\":1,\"uid\":7,\"opid\":\"1:1\",\"rpid\":\"\"}," +
			"\"user_box_points_shop\":{\"id\":1,\"uid\":7,\"otime\":5000,\"rtime\":4000,\"opid\":\"2001\",\"rpid\":\"2002\"}}");
		CardShopController shop = PanelHost.Panel<CardShopController>("Exchange");
		CardShopItemCell[] cells = shop.tbView.content.GetComponentsInChildren<CardShopItemCell>();
		Assert.Equal(new[] { "40", "80" }, System.Array.ConvertAll(cells, c => TextOf(c, "txt_cost")));
		Assert.StartsWith("Knight", TextOf(cells[1], "txt_name"));
		Assert.Equal("120", TextOf(shop, "txtScore"));
	}
}
