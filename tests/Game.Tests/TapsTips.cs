// The town's tips through the player's taps: a panel's own refusal shows its line in TipSys (DataPort.tip.ViewSys),
// and a reply with an error shows the top dialog (SocketController.before -> TipPort.ViewDialogTop, under Singleton's
// parent), which its button closes.
using UnityEngine;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class TapsTips : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		host?.Dispose();
	}

	// A mount's detail (a tap on its group) refuses the level-up that costs more gold than the player holds: the tip
	// shows and nothing is sent.
	[Fact]
	public void MountLevelUpWithoutTheGoldShowsTheTip()
	{
		host = new PanelHost(Row("INSERT INTO base_ride (id, name, groupId, lvMax, property, propertyUp, vip, coin, urlSwf) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 701, "wolf", 1, 10, "{\"hp\":10}", "{\"hp\":1}", -1, 1, "ride1"),
			Row("INSERT INTO base_ride_group (id, sort) VALUES (?, ?)", 1, 1),
			Row("INSERT INTO base_grow (id, grow, star, phase, lvLimit, material, growUp, phaseUp) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 1, 0, 1, 1, 0, "", 1, 1));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"gold\":1000},\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1},\"user_ride\":{\"rid\":701,\"lv\":1,\"equip\":0}}");
		host.Texts("12013", "not enough gold");
		host.Open("RideDressUp");
		RideController rides = Panel<RideController>("RideDressUp");
		Tap(rides.tbView.content.GetComponentInChildren<RideGroupListCell>());
		Tap(Panel<RideDetailController>("RideDressUp"), "btnUpgrade");
		Assert.Equal("not enough gold", TextOf(Panel<TipSys>("TipSys"), "txtContent"));
	}

	// A reply with an error ("err") shows it in the top dialog; its cancel button closes it.
	[Fact]
	public void ErrorReplyShowsTheTopDialog()
	{
		host = new PanelHost(Row("INSERT INTO base_title_order (id, genre, orderfunc) VALUES (?, ?, ?)", 1, 1000, 1));
		VersionInit.Instance.versionVo.callForNewDataType = VersionEnum.CallForNewDataType.CallForSocket;
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"tid\":0}}");
		host.Open("title");
		host.Sent("Title.init");
		host.Reply("{\"err\":\"titles are closed\"}");
		TipDialogTop top = Panel<TipDialogTop>("TipDialogTop");
		Assert.Equal("titles are closed", TextOf(top, "txtContent"));

		Tap(top, "btnCancel");
		Assert.False(UIViewManager.FindPanel("TipDialogTop")?.IsShow ?? false);
	}
}
