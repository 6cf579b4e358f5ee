// The mail where its panel takes a path of its own (the town's mail poll), and the award drop of a reply with several
// awards (gold pointing's): each opens its panel by name through MainController.OpenUI with the prefabs of start/Panels.cs (the mail
// poll: the town's "Main" scene), checks the call sent, hands the reply to SocketServer's dispatcher (PanelHost) and
// reads the result off the panel.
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

	public void Dispose()
	{
		host?.Dispose();
	}

	// Gold pointing's reply with several awards (addWards, comma-separated) drops an icon for
	// each of them.
	[Fact]
	public void GoldPointingDropsEveryAwardOfTheReply()
	{
		host = new PanelHost();
		host.Icons("icon/money", "gold", "spar");
		PanelHost.Before("{\"user\":{\"uid\":7,\"vip\":1,\"goldenNum\":2,\"spar\":100}," + PanelHost.TownLogin(7) + "}");
		host.Open("GoldPointing");
		host.Sent("GoldPointing.GetTodayGoldPointingList");
		host.Reply("{\"user_gold_pointing\":[]}");
		PanelHost.Tap(PanelHost.Panel<GoldPointingView>("GoldPointing"), "_sparExchange/UseGoldenNum");
		host.Sent("GoldPointing.SparExchangeGold");
		host.Reply("{\"user\":{\"goldenNum\":3,\"spar\":85},\"addWards\":\"gold:20000,spar:5\"}");
		Assert.Equal(2, UIViewManager.FindPanel("TipAwardsDrop").GetComponentsInChildren<Image>().Count(i => i.name == "award"));
	}

	// The mail poll: the town's UI scene starts the mail poll (MainController.Start, CheckForMailNew), which
	// asks for the mails (Mail.MyMails) while the town is open; the reply's mails are kept (an unread one).
	[Fact]
	public void TownPollsTheMails()
	{
		host = new PanelHost();
		// the player and what the town reads on its start: its role, the free action points' windows, the VIP
		// rewards, the liveness chests, the monster book, the event stages' plays
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":30,\"roleId\":1001,\"town\":1},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30}],"
			+ PanelHost.TownLogin(7) + "}");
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
