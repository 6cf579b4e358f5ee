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
}
