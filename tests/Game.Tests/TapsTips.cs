// The town's tips through the player's taps: a panel's own refusal shows its line in TipSys (DataPort.tip.ViewSys),
// and a reply with an error shows the top dialog (SocketController.before -> TipPort.ViewDialogTop, under Singleton's
// parent), which its button closes; the shared tips that an award cell, a skill held or a material place opens.
using UnityEngine;
using UnityEngine.EventSystems;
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
			Row("INSERT INTO base_ride_group (id, sort) VALUES (?, ?)", 1, 1));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"gold\":1000}," + TownLogin(7) + ",\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1},\"user_ride\":{\"rid\":701,\"lv\":1,\"equip\":0}}");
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
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"tid\":0}," + TownLogin(7) + "}");
		host.Open("title");
		host.Sent("Title.init");
		host.Reply("{\"err\":\"titles are closed\"}");
		TipDialogTop top = Panel<TipDialogTop>("TipDialogTop");
		Assert.Equal("titles are closed", TextOf(top, "txtContent"));

		Tap(top, "btnCancel");
		Assert.False(UIViewManager.FindPanel("TipDialogTop")?.IsShow ?? false);
	}

	// A despair stage whose free plays are used costs a key: its fight button (past the day's first confirmation
	// of the team, TipDialog) shows the key's use (TipItemUse) with the keys it takes and those owned, and its enter
	// button asks the server to fight the stage.
	[Fact]
	public void DespairStagePastItsFreePlaysAsksToUseAKey()
	{
		// base.sql's stage 11 with one free play, then a key (item 8) a play
		host = new PanelHost(Row("UPDATE base_copyactivity_despair SET free = ?, cost = ?, cost1 = ? WHERE id = ?", 1, "i_8:1", "i_8:2", 11));
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"despairid\":0,\"timeLogin\":1000}," + TownLogin(7) + ","
			+ "\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1,\"positiondesp\":1}],"
			+ "\"user_item\":{\"id\":3,\"uid\":7,\"iid\":8,\"num\":2},\"user_copyactivity_despair\":[{\"id\":11,\"uid\":7,\"cid\":11,\"chapter\":1,\"ispass\":false,\"num\":2}]}");
		host.Texts("52031", "uses {0}", "107", "owned {0}");
		PlayerPrefs.DeleteKey("7despair");
		host.Open("TowerDespair");
		host.Sent("GuildMercenary.getMercList");
		host.Reply("{}");

		Tap(Panel<TowerDespair>("TowerDespair"), "infoView/btnFight");
		Tap(Panel<TipDialog>("TipDialog"), "btnEnter");
		TipItemUse use = Panel<TipItemUse>("TipItemUse");
		Assert.Equal("uses 1", TextOf(use, "txtNum"));
		Assert.Equal("owned 2", TextOf(use, "txtHasNum"));
		Tap(use, "btnEnter");
		Assert.Equal(11, (int)host.Sent("Despair.startFight")["cid"]);
		Assert.NotEqual(true, UIViewManager.FindPanel("TipItemUse")?.IsShow);
	}

	// Puzzle: a piece not taken yet shows its awards (TipAwardBox); a tap on the weapon among them shows the
	// weapon's tip (TipEquipPet, with its levels' property and skill lines), one on the hero the hero's tip, whose skill,
	// held, shows the skill's short tip (TipBrief).
	[Fact]
	public void PuzzlePieceShowsItsAwardsWhoseTipsShow()
	{
		host = new PanelHost(Row("INSERT INTO base_puzzle (id, type, award, sort) VALUES (?, ?, ?, ?)", 1, 1, "ep_5:1,p_2001:1", 1),
			Row("INSERT INTO base_equippet (id, name, quality, career, gem_num, info) VALUES (?, ?, ?, ?, ?, ?)", 5, "blade", 2, 1, 2, "sharp"),
			Row("INSERT INTO base_equippet_upgrade (eid, lv, property, skill) VALUES (?, ?, ?, ?), (?, ?, ?, ?), (?, ?, ?, ?)", 5, 0, "{\"hp\":5}", "", 5, 1, "{\"hp\":6}", "", 5, 2, "{\"hp\":7}", "1"),
			Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai, skill) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 2001, 1, 3, "Hero", "2001", "2001", 1, 1, "100102"));
		PanelHost.Before("{" + TownLogin(7) + "}");
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"lv\":20},\"user_puzzle\":{\"uid\":7,\"status\":\"0\",\"isGet\":0}}");
		host.Open("Activity", Activity.Type_Picture);
		host.Sent("act.getAffiche");
		host.Reply("{}");
		host.Sent("activity.checkExpire");
		host.Reply("{}");

		Tap(Panel<ActivityPanelPicture>("Activity"), "btns0");
		CommonCell[] awards = Panel<TipAwardBox>("TipAwardBox").GetComponentsInChildren<CommonCell>();
		Assert.Equal(new[] { "blade", "Hero" }, System.Array.ConvertAll(awards, c => c.Data.name));
		Tap(awards[0]);
		Assert.Equal("blade", TextOf(Panel<TipEquippet>("TipEquipPet"), "txt_name"));
		Tap(awards[1]);
		GameObject skill = Panel<TipPet>("TipPet").GetComponentInChildren<HeroSkillIcon>().gameObject;
		ExecuteEvents.Execute(skill, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
		EngineHost.RunFrames(1);
		Assert.Equal("Cleave", TextOf(Panel<TipBrief>("TipBrief"), "txtName"));
	}

	// A place of the forge's compose opens the material tip (TipMaterial) with the player's shards; the shard
	// tapped there and confirmed fills the place, and the compose's gold shows.
	[Fact]
	public void ForgePlaceTakesTheShardChosenInTheMaterialTip()
	{
		host = new PanelHost(Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2001, 1, 3, "Hero", "2001", "2001", 1, 1));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"gold\":6000}," + TownLogin(7)
			+ ",\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30,\"position\":1},{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":1,\"card\":3}]}");
		host.Open("Forge", ForgeOpen.COMPOSE);
		ForgeComposeController compose = Panel<ForgeComposeController>("Forge");

		Tap(compose, "consComCell0");
		TipMaterial tip = Panel<TipMaterial>("TipMaterial");
		Tap(tip.tbView.content.GetComponentInChildren<TipMaterialCell>().GetComponentInChildren<CommonCell>());
		Tap(tip, "OnConfirmClick");
		Assert.Equal("5000", TextOf(compose, "txtCoin"));
	}
}
