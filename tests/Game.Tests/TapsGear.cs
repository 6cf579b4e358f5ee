// The artifact, mounts, dress-up and titles through the player's taps: each test opens its panel by name as the
// town's button does (PanelHost), presses the Buttons and Toggles that the panel table ties, checks the call sent,
// hands the reply and reads the result off the panel.
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class TapsGear : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		MainController.instance = null;
		host?.Dispose();
	}

	// The main role 1001 of base.sql at the player's level 30, whose exp row (PanelHost.Level30) the dress and mount pages show.
	static readonly string Role = "{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"gold\":1000}," + TownLogin(7) + ",\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1}";

	// The player of the town's login, owning base.sql's artifact 1 with these points' states (none without), at the
	// superEquipType of start/settings.json; more of the player's data and rows.
	void Artifact(string spec, string more = "", params object[][] rows)
	{
		host = new PanelHost(rows);
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30}," + TownLogin(7)
			+ (spec == null ? "" : ",\"user_artifact\":{\"id\":1,\"uid\":7,\"aid\":1,\"lv\":1,\"spec\":\"" + spec + "\",\"slv\":0}") + more + "}");
		host.Open("SuperEquip");
		host.Sent("Artifact.init");
		host.Reply("{}");
	}

	// The artifact page (superEquipType zh_hant_old, as start/settings.json sets it) shows the owned artifact's
	// name and opens on the activation tab on its first ready point; the property tab shows its page and the activation
	// tab its own again; a tap on the other ready point chooses it, the activation button activates it, and the reply
	// ticks the first activation step.
	[Fact]
	public void ArtifactActivatesTheChosenReadyPoint()
	{
		Artifact("2,1,1,0,0,0,0,0");
		SuperEquipController page = Panel<SuperEquipController>("SuperEquip");
		Assert.Equal("Artifact 1", TextOf(page, "txtName"));
		SuperEquipActivity activity = Panel<SuperEquipActivity>("SuperEquip");
		GameObject property = Panel<SuperEquipPropertyInfo>("SuperEquip").gameObject;
		Assert.False(property.activeSelf);
		Tap(page, "tabController/btnTabs0");
		Assert.True(property.activeSelf);
		Assert.False(activity.gameObject.activeInHierarchy);
		Tap(page, "hideTab/btnTabs1");
		Assert.False(property.activeSelf);
		Assert.False(activity.transform.Find("tick1").gameObject.activeSelf);

		Tap(Panel<SuperEquipADController>("SuperEquip"), "superEquipPoint0/points2");
		Tap(activity, "btnActivity");
		JsonData sent = host.Sent("Artifact.add_artifact_spec");
		Assert.Equal(1, (int)sent["aid"]);
		Assert.Equal(2, (int)sent["num"]);
		host.Reply("{\"user_artifact\":{\"aid\":1,\"spec\":\"2,1,2,0,0,0,0,0\"}}");
		Assert.True(activity.transform.Find("tick1").gameObject.activeSelf);
	}

	// A player who owns no artifact sees the first one's property page unnamed; the right arrow turns the
	// carousel through the four artifacts back to the first (carousel place 4, which read a fifth artifact).
	[Fact]
	public void ArtifactCarouselTurnsFullCircleWithNoneOwned()
	{
		Artifact(null);
		SuperEquipController page = Panel<SuperEquipController>("SuperEquip");
		for (int i = 0; i < 4; i++)
			Tap(page, "OnClickBtnRight");
		Assert.Equal(string.Empty, TextOf(page, "txtName"));
		Assert.True(Panel<SuperEquipPropertyInfo>("SuperEquip").gameObject.activeSelf);
	}

	// An artifact that the page's opening reply brings (the player owned none before) shows as owned: its name.
	[Fact]
	public void ArtifactOfTheOpeningReplyShowsAsOwned()
	{
		host = new PanelHost();
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30}," + TownLogin(7) + "}");
		host.Open("SuperEquip");
		host.Sent("Artifact.init");
		host.Reply("{\"user_artifact\":{\"id\":1,\"uid\":7,\"aid\":1,\"lv\":1,\"spec\":\"2,1,1,0,0,0,0,0\",\"slv\":0}}");
		Assert.Equal("Artifact 1", TextOf(Panel<SuperEquipController>("SuperEquip"), "txtName"));
	}

	// The last point's activation makes every point active: the activation tab turns into the disk page. Its
	// rise to level 2 (for the potion of the bag) shows the role's gain; the page shows the top level once it closes.
	[Fact]
	public void ArtifactLastActivationOpensTheDiskPage()
	{
		Artifact("2,2,2,2,2,2,2,1", ",\"user_item\":{\"id\":5,\"uid\":7,\"iid\":1000,\"num\":1}",
			Row("INSERT INTO base_artifact_upgrade (aid, lv, cost, property_role) VALUES (?, ?, ?, ?)", 1, 2, "i_1000:1", "{\"attack\":10}"));
		Tap(Panel<SuperEquipActivity>("SuperEquip"), "btnActivity");
		Assert.Equal(7, (int)host.Sent("Artifact.add_artifact_spec")["num"]);
		host.Reply("{\"user_artifact\":{\"aid\":1,\"spec\":\"2,2,2,2,2,2,2,2\"}}");
		Assert.False(Panel<SuperEquipActivity>("SuperEquip").gameObject.activeInHierarchy);
		SuperEquipDisk disk = Panel<SuperEquipDisk>("SuperEquip");
		Assert.True(disk.gameObject.activeInHierarchy);

		Tap(disk, "btn_upgradeEvo");
		Assert.Equal(1, (int)host.Sent("Artifact.artifact_star_upgrade")["aid"]);
		host.Reply("{\"user_artifact\":{\"aid\":1,\"lv\":2}}");
		SuperEquipUpgradeSucceed risen = Panel<SuperEquipUpgradeSucceed>("SuperEquipUpgradeSucceed");
		Assert.Equal("+10", TextOf(risen, "propRole/languageLabel5"));
		Tap(risen, "OnClickClose");
		Assert.Equal(Vector3.one, disk.transform.Find("obj_fullPanel").localScale);
	}

	// The mount page shows the wolf hatched from the player's egg, whose close tells the server; the big wolf's
	// detail (not owned) shows its skill, whose short tip shows as it is held; the wolf's upgrade
	// button raises the mount a level, shown with the reply. At the top level the detail's upgrade grows it into the
	// next mount, which shows.
	[Fact]
	public void MountIsLevelledByItsUpgradeButton()
	{
		host = new PanelHost(Row("INSERT INTO base_ride (id, name, groupId, lvMax, property, propertyUp, vip, nextId, skillId, urlSwf, price) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?), (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
				701, "wolf", 1, 2, "{\"hp\":10}", "{\"hp\":1}", -1, 702, 100101, "ride1", "", 702, "big wolf", 2, 2, "{\"hp\":20}", "{\"hp\":2}", -1, 0, 100101, "ride1", "spar:100"),
			Row("INSERT INTO base_ride_group (id, sort) VALUES (?, ?), (?, ?)", 1, 1, 2, 2), Level30);
		PanelHost.Before(Role + ",\"user_ride\":{\"rid\":701,\"lv\":0,\"hatchTime\":1,\"equip\":0}}");
		host.Open("RideDressUp");
		Tap(Panel<TipRide>("TipRideHatchComplete"), "btnClose");
		Assert.Equal("701", (string)host.Sent("Ride.hatchEnd")["rid"]);
		host.Reply("{\"user_ride\":{\"rid\":701,\"lv\":1,\"equip\":0}}");
		RideController rides = Panel<RideController>("RideDressUp");
		Tap(rides.tbView.content.GetComponentsInChildren<RideGroupListCell>()[1]);
		ExecuteEvents.Execute(rides.transform.Find("rideDetail/skillIcon").gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
		Assert.Equal("Slash", TextOf(Panel<TipBrief>("TipBrief"), "txtName"));
		Tap(rides, "rideDetail/OnClickBtnClose");
		RideGroupListCell wolf = rides.tbView.content.GetComponentInChildren<RideGroupListCell>();
		Assert.Equal("1/2", TextOf(wolf, "txt_lv"));

		Tap(wolf, "btnUpgrade");
		Assert.Equal(701, (int)host.Sent("Ride.LvUp")["rid"]);
		host.Reply("{\"user_ride\":{\"rid\":701,\"lv\":2,\"equip\":0}}");
		wolf = rides.tbView.content.GetComponentInChildren<RideGroupListCell>();
		Assert.Equal("2/2", TextOf(wolf, "txt_lv"));
		Tap(wolf, "OnClickBtnYellow");
		Tap(rides, "rideDetail/btnUpgrade");
		Assert.Equal(701, (int)host.Sent("Ride.GrowUp")["rid"]);
		host.Reply("{\"user_ride\":{\"rid\":702,\"lv\":2,\"equip\":0}}");
		Assert.Equal("big wolf", TextOf(Panel<TipRide>("TipGetRide"), "txtName"));
	}

	// An owned dress is put on by its button; closing the panel asks to save it, and the save dialog's
	// button sends it to be worn and closes the panel with the reply.
	[Fact]
	public void DressIsWornAndSavedOnClosing()
	{
		host = new PanelHost(Row("INSERT INTO base_dress (id, name, suitId, part, isOpen, career, vip, shopId, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 901, "wings", 5, 1, 1, 0, -1, 0, "{\"hp\":50}"), Level30);
		PanelHost.Before(Role + ",\"user_dress\":{\"id\":1,\"uid\":7,\"did\":901,\"equip\":0}}");
		host.Open("DressUp");
		DressSuitListCell wings = Assert.Single(Panel<DressController>("DressUp").tbView.content.GetComponentsInChildren<DressSuitListCell>());
		Assert.Equal("wings", TextOf(wings, "txtName"));

		Tap(wings, "_status1");
		Assert.True(wings.transform.Find("_status2").gameObject.activeSelf);
		Tap(Panel<DressUpController>("DressUp"), "OnClose");
		Tap(Panel<DressUpSaveController>("DressUpSave"), "BtnConfirm");
		Assert.Equal("901", (string)host.Sent("Dress.EquipDressAndRide")["did"]);
		host.Reply("{\"user_dress\":{\"id\":1,\"uid\":7,\"did\":901,\"equip\":1}}");
		Assert.Null(UIViewManager.FindPanel("DressUp"));
		Assert.Equal(901, Assert.Single(DataPort.dress.GetEquipedUserDresses()).did);
	}

	// A dress not owned, tried on from its detail, adds its properties to the ones the panel shows.
	[Fact]
	public void DressTriedOnShowsItsProperties()
	{
		host = new PanelHost(Row("INSERT INTO base_dress (id, name, suitId, part, isOpen, career, vip, shopId, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 902, "cape", 6, 1, 1, 0, 1, 0, "{\"hp\":70}"), Level30);
		PanelHost.Before(Role + "}");
		host.Open("DressUp");
		DressSuitListCell cape = Assert.Single(Panel<DressController>("DressUp").tbView.content.GetComponentsInChildren<DressSuitListCell>());
		DressUpController dressUp = Panel<DressUpController>("DressUp");
		// the hp shown before the try-on
		int hp = int.Parse(TextOf(dressUp, "txtProperty0").Split(':')[1]);

		Tap(cape, "_status3");
		Tap(Panel<DressDetailController>("DressUp"), "OnClickEquipDress");
		Assert.Equal(hp + 70, int.Parse(TextOf(dressUp, "txtProperty0").Split(':')[1]));
	}

	// The town's start shows the title gained, whose close tells the server it was seen; the title panel opens
	// on the normal page; the special page's tab lists the gained title, whose wear button wears it, and the reply turns
	// it into the take-off button.
	[Fact]
	public void TitleIsWornFromTheSpecialPage()
	{
		host = new PanelHost(Row("INSERT INTO base_title_order (id, genre, orderfunc) VALUES (?, ?, ?)", 1, 1000, 1),
			Row("INSERT INTO base_title (id, name, genre, type, sort, nextId, num, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 21, "hero", 1000, 1, 1, 0, 1, "{\"attack\":10}"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"teachID\":99,\"tid\":0}," + TownLogin(7) + ",\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1},\"user_title\":{\"id\":1,\"uid\":7,\"tid\":21,\"status\":1,\"isGet\":0,\"count\":1}}");
		Town.Register();
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		EngineHost.RunFrames(2);
		Tap(Panel<TitleReceiveController>("TipTitle"), "OnClickClose");
		Assert.Equal(21, (int)host.Sent("Title.UpdateGetStatus")["tid"]);
		host.Reply("{\"user_title\":{\"id\":1,\"uid\":7,\"tid\":21,\"status\":1,\"isGet\":1,\"count\":1}}");
		host.Open("title");
		host.Sent("Title.init");
		host.Reply("{}");
		TitleController titles = Panel<TitleController>("title");
		Assert.Empty(titles.GetComponentsInChildren<TitleMessageCell>());

		Tap(titles, "tabController/btnTabs1");
		TitleMessageCell hero = Assert.Single(titles.GetComponentsInChildren<TitleMessageCell>());
		Tap(hero, "dressUp");
		JsonData sent = host.Sent("Title.EquipTitle");
		Assert.Equal(21, (int)sent["tid"]);
		Assert.Equal(1, (int)sent["equip"]);
		host.Reply("{\"user\":{\"tid\":21}}");
		Assert.True(hero.transform.Find("dressDown").gameObject.activeSelf);
		Assert.False(hero.transform.Find("dressUp").gameObject.activeSelf);
	}

	// A title line whose order (orderfunc -1) runs down its sort: the normal page lists the title held (sort 2) and
	// the next one to gain (sort 1), as it lists a rising line's.
	[Fact]
	public void NormalTitlePageListsTheHeldAndNextTitleOfAFallingLine()
	{
		host = new PanelHost(Row("INSERT INTO base_title_order (id, genre, orderfunc) VALUES (?, ?, ?)", 1, 1000, -1),
			Row("INSERT INTO base_title (id, name, genre, type, sort, nextId, num, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?), (?, ?, ?, ?, ?, ?, ?, ?)",
				31, "captain", 1000, 0, 1, 0, 1, "{\"attack\":20}", 32, "soldier", 1000, 0, 2, 31, 1, "{\"attack\":10}"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"tid\":0}," + TownLogin(7) + ",\"user_title\":[{\"id\":1,\"uid\":7,\"tid\":32,\"status\":1,\"isGet\":1,\"count\":1},"
			+ "{\"id\":2,\"uid\":7,\"tid\":31,\"status\":0,\"isGet\":0,\"count\":0}]}");
		host.Open("title");
		host.Sent("Title.init");
		host.Reply("{}");
		Assert.Equal(new[] { 31, 32 }, Panel<TitleController>("title").GetComponentsInChildren<TitleMessageCell>().Select(c => c.vo.id).OrderBy(id => id));
	}

	// A player wearing a title (user tid) whose titles the title panel has not asked for yet opens the role's
	// property page, which shows no title until they are listed.
	[Fact]
	public void RolePageOfAPlayerWearingAnUnlistedTitleShowsNoTitle()
	{
		host = new PanelHost(Level30);
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"tid\":21}," + TownLogin(7) + ",\"user_pet\":{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30,\"position\":1}}");
		HeroPropertyController_MainRole page = host.Open("HeroUpgradeMainRole").GetComponentInChildren<HeroPropertyController_MainRole>();
		Assert.Equal(Vector3.zero, page.transform.Find("imgTitle").localScale);
	}
}
