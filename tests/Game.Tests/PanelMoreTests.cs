// Jobs 51, 52 and 57 where their panels take a path of their own (the plan shop
// in the special plans' panel, the new seven-day panel, the town's mail poll), and the award drop of a reply
// with several awards: each opens its panel by name through MainController.OpenUI with the prefabs of
// start/Panels.cs (the mail poll: the town's "Main" scene), checks the call sent, hands the reply to
// SocketServer's dispatcher (PanelHost) and reads the result off the panel.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;

[Collection("Engine")]
public class PanelMoreTests : System.IDisposable
{
	PanelHost host;
	static readonly object[] Gold = Row("INSERT INTO base_item (id, name, type) VALUES (?, ?, ?)", 1, "gold", 0);

	public void Dispose()
	{
		host?.Dispose();
	}

	static T[] Shown<T>(Component list) where T : Component
	{
		return list.GetComponentsInChildren<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
	}

	static bool Active(Component c, string path)
	{
		return c.transform.Find(path).gameObject.activeSelf;
	}

	// Job 52: the new seven-day panel opens on its login tab, asks for the days (Activity_7th.sevenDayData) and
	// lists them by day; a day reached and not taken is claimed, and shows taken.
	[Fact]
	public void SevenDayLoginListsTheDaysAndClaimsOne()
	{
		host = new PanelHost(Gold, Row("INSERT INTO base_activity_7th (id, aid, name, day, award) VALUES (?, ?, ?, ?, ?)", 1, 1, "Day 1", 1, "gold:5"),
			Row("INSERT INTO base_activity_7th (id, aid, name, day, award) VALUES (?, ?, ?, ?, ?)", 2, 1, "Day 2", 2, "gold:9"));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20}}");
		host.Open(UIViewName.ACTIVITYCRAZYNEW);
		host.Sent("Activity_7th.sevenDayData");
		host.Reply("{\"user7thData\":[{\"id\":2,\"uid\":7,\"day\":2,\"islogin\":1,\"isreceive\":0},{\"id\":1,\"uid\":7,\"day\":1,\"islogin\":1,\"isreceive\":1}]}");
		SevenLoginCell[] days = Shown<SevenLoginCell>(PanelHost.Panel<ActivityCrazyNew>(UIViewName.ACTIVITYCRAZYNEW));
		Assert.Equal(new[] { "Day 1", "Day 2" }, days.Select(d => d.transform.Find("txtName").GetComponent<LanguageLabel>().text));
		Assert.True(Active(days[0], "imgComplete"));
		Assert.True(Active(days[1], "btnGet"));

		days[1].OnClickGetPrize();
		Assert.Equal(2, (int)host.Sent("Activity_7th.sevenDayGift")["day"]);
		host.Reply("{\"user7thData\":{\"id\":2,\"uid\":7,\"day\":2,\"islogin\":1,\"isreceive\":1}}");
		days = Shown<SevenLoginCell>(PanelHost.Panel<ActivityCrazyNew>(UIViewName.ACTIVITYCRAZYNEW));
		Assert.True(Active(days[1], "imgComplete"));
		Assert.False(Active(days[1], "btnGet"));
	}

	// Job 51: a plan shop (a plan of type 5) opens in the plans panel's panel of the special plans, asks for its
	// offers (Plan.getShopData) and lists them with what is left to buy; buying one sends it (Plan.buyShop).
	[Fact]
	public void PlanShopListsItsOffersAndBuysOne()
	{
		host = new PanelHost(Gold);
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20,\"spar\":100}}");
		host.Open("ActivityYY");
		host.Sent("Plan.getData");
		host.Reply("{\"list\":[{\"id\":3,\"type\":5,\"name\":\"Shop\",\"prize\":\"\",\"time_s\":\"0\",\"time_e\":\"90000\",\"status\":0,\"property\":\"{\\\"reTime\\\":3600}\"}]}");
		ActivityYYController plans = PanelHost.Panel<ActivityYYController>("ActivityYY");
		Shown<ActivityYYCell>(plans)[0].OnClickPanel();
		var sent = host.Sent("Plan.getShopData");
		Assert.Equal(3, (int)sent["pid"]);
		Assert.False((bool)sent["isReset"]);
		host.Reply("{\"base_plan_shop\":[{\"id\":1,\"content\":\"Pack\",\"type\":1,\"step\":0,\"cur\":1,\"max\":5,\"awards\":\"gold:5\",\"originalPrice\":50,\"curPrice\":30,\"vip\":0}]}");
		PlanCellShop offer = Assert.Single(Shown<PlanCellShop>(plans));
		Assert.Equal("Pack", offer.transform.Find("txt_title").GetComponent<LanguageLabel>().text);
		Assert.EndsWith("4/5", offer.transform.Find("txt_slide").GetComponent<Text>().text);

		offer.OnClickBuy();
		sent = host.Sent("Plan.buyShop");
		Assert.Equal(new[] { 1, 3 }, new[] { (int)sent["aid"], (int)sent["pid"] });
	}

	// Job 46 (its awards): gold pointing's reply with several awards (addWards, comma-separated) drops an icon for
	// each of them.
	[Fact]
	public void GoldPointingDropsEveryAwardOfTheReply()
	{
		host = new PanelHost(Row("INSERT INTO base_vip (id, lv, goldenTotal) VALUES (?, ?, ?)", 2, 1, 4));
		host.Icons("icon/money", "gold", "spar");
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":1,\"goldenNum\":2,\"spar\":100}}");
		host.Open("GoldPointing");
		host.Sent("GoldPointing.GetTodayGoldPointingList");
		host.Reply("{\"user_gold_pointing\":[]}");
		PanelHost.Panel<GoldPointingView>("GoldPointing").UseGoldenNum();
		host.Sent("GoldPointing.SparExchangeGold");
		host.Reply("{\"user\":{\"goldenNum\":3,\"spar\":85},\"addWards\":\"gold:20000,spar:5\"}");
		Assert.Equal(2, UIViewManager.FindPanel("TipAwardsDrop").GetComponentsInChildren<Image>().Count(i => i.name == "award"));
	}

	// Job 57 (its poll): the town's UI scene starts the mail poll (MainController.Start, CheckForMailNew), which
	// asks for the mails (Mail.MyMails) while the town is open; the reply's mails are kept (an unread one).
	[Fact]
	public void TownPollsTheMails()
	{
		host = new PanelHost();
		// the player and what the town reads on its start: its role, the free action points' windows, the VIP
		// rewards, the liveness chests, the monster book, the event stages' plays
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":30,\"roleId\":1001,\"town\":1},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30}],"
			+ "\"baseInit\":{\"fb\":\"\",\"actionPro\":\"{'cost':'spar:20','0':{'timeS':43200,'timeE':50400,'awards':'action:60'}}\"},"
			+ "\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"0\",\"lastTime\":0},\"user_vip\":{\"id\":7,\"uid\":7,\"isGet\":\"\",\"dailyGet\":false},"
			+ "\"user_mission_box\":{\"id\":7,\"uid\":7,\"status\":\"0\"},\"user_monster_info\":{\"id\":7,\"uid\":7,\"copyNum\":0,\"ET\":0},"
			+ "\"user_copyActNum\":" + "[" + string.Join(",", Enumerable.Range(1, 4).Select(c => "{\"id\":" + c + ",\"uid\":7,\"chapter\":" + c + ",\"num\":2}")) + "]}");
		try
		{
			Town.Register();
			SceneManager.LoadScene("Main", LoadSceneMode.Additive);
			host.Sent("Mail.MyMails");
			host.Reply("{\"list\":[{\"id\":1,\"mid\":0,\"sid\":\"0\",\"sname\":\"s\",\"savatar\":\"\",\"scareer\":\"\",\"uid\":7,\"status\":0,"
				+ "\"prizes\":\"\",\"expirationTime\":3000,\"content\":\"C\",\"title\":\"T\"}]}");
			Assert.True(DataPort.mail.Available());
		}
		finally
		{
			Port_sign.isLand = true;
		}
	}
}
