// Jobs 36-39 from their panels (artifact, mounts, dress-up, titles; jobs 26-35 are in TapsHeroes): each opens its panel by name as the town's button does
// (PanelHost), checks the call it sends, hands the reply to SocketServer's dispatcher and reads the result off
// the panel.
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelEquipTests : System.IDisposable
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

	// The hero 2001 beside the main role 1001 of base.sql, with its star row, the rebirth level and levels' exp.
	static object[][] Heroes(params object[][] more)
	{
		var rows = new System.Collections.Generic.List<object[]>
		{
			Row("INSERT INTO base_pet (id, career, name, type, quality, isshow, urlSwf, skill, runeChane) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 2001, 2, "Knight", 1, 2, 1, "2001", "", "0,0.2,0.2,0.2,0,0.5"),
			Row("INSERT INTO base_grow (id, grow, star, phase, lvLimit, material, growUp, phaseUp) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 1, 0, 1, 1, 0, "", 1, 1),
			Row("INSERT INTO base_revive (id, param) VALUES (?, ?)", 5, "10"),
			Row("INSERT OR REPLACE INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?), (?, ?, ?, ?, ?, ?), (?, ?, ?, ?, ?, ?)",
				1, 10, 100, 1000, 100, 1000, 2, 11, 100, 1100, 100, 1100, 3, 90, 100, 9000, 100, 9000),
		};
		rows.AddRange(more);
		return rows.ToArray();
	}

	const string Team = "{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":20,\"gold\":1000,\"spar\":100},\"user_pet\":[{\"pid\":1001,\"lv\":20,\"position\":1},";

	// Job 36: the artifact panel asks for its data on opening, activates the next ready slot of the owned
	// artifact, and ticks the first activation step once the reply makes two slots active.
	[Fact]
	public void ArtifactPanelActivatesTheReadySlot()
	{
		Host(Row("INSERT INTO base_artifact (id, name, spec, award, status, line) VALUES (?, ?, ?, ?, ?, ?)", 1, "sword", "1,2,3,4,5,6,7,8", "2,10|8,20", 1, "1_2,2_3"),
			Row("INSERT INTO base_artifact_spec (id, open, param, spec_role) VALUES (?, ?, ?, ?), (?, ?, ?, ?), (?, ?, ?, ?)",
				1, "", "0", "{\"attack\":5}", 2, "", "0", "{\"hp\":50}", 3, "", "0", "{\"pDef\":5}"),
			Row("INSERT INTO base_vip (id, lv, soulMax) VALUES (?, ?, ?)", 1, 0, 400));
		VersionInit.Instance.versionVo.superEquipType = VersionEnum.SuperEquipType.zh_hant_old;
		PanelHost.Before("{\"serverTime\":1000,\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_artifact\":{\"id\":1,\"uid\":7,\"aid\":1,\"lv\":1,\"spec\":\"2,1,0,0,0,0,0,0\",\"slv\":0}}");
		host.Open("SuperEquip");
		host.Sent("Artifact.init");
		host.Reply("{}");
		SuperEquipActivity activity = PanelHost.Panel<SuperEquipActivity>("SuperEquip");
		Assert.False(activity.transform.Find("tick1").gameObject.activeSelf);

		activity.OnClickActivity();
		JsonData sent = host.Sent("Artifact.add_artifact_spec");
		Assert.Equal(1, (int)sent["aid"]);
		Assert.Equal(1, (int)sent["num"]);
		host.Reply("{\"user_artifact\":{\"aid\":1,\"spec\":\"2,2,0,0,0,0,0,0\"}}");
		Assert.True(activity.transform.Find("tick1").gameObject.activeSelf);
	}

	// Job 38: the dress-up panel lists the dresses of its page; a dress put on is saved on closing, which
	// sends it to be worn and closes the panel with the reply.
	[Fact]
	public void DressUpSavesTheDressPutOnWhenClosing()
	{
		Host(Heroes(Row("INSERT INTO base_dress (id, name, suitId, part, isOpen, career, vip, shopId, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)", 901, "wings", 5, 1, 1, 0, -1, 0, "{\"hp\":50}")));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1},\"user_dress\":{\"id\":1,\"uid\":7,\"did\":901,\"equip\":0}}");
		host.Open("DressUp");
		DressController dresses = PanelHost.Panel<DressController>("DressUp");
		DressSuitListCell wings = Assert.Single(dresses.tbView.content.GetComponentsInChildren<DressSuitListCell>());
		Assert.Equal("wings", TextOf(wings, "txtName"));

		DressUpController dressUp = PanelHost.Panel<DressUpController>("DressUp");
		dressUp.OnClickDressComCell(wings.Data);
		dressUp.OnClose();
		Assert.Equal("901", (string)host.Sent("Dress.EquipDressAndRide")["did"]);
		host.Reply("{\"user_dress\":{\"id\":1,\"uid\":7,\"did\":901,\"equip\":1}}");
		Assert.Null(UIViewManager.FindPanel("DressUp"));
		Assert.Equal(901, Assert.Single(DataPort.dress.GetEquipedUserDresses()).did);
	}

	// Job 37: the mount page lists the mount groups with the level of the player's mount, raises it a level,
	// and shows the new level with the reply.
	[Fact]
	public void MountPageRaisesTheMountALevel()
	{
		Host(Heroes(Row("INSERT INTO base_ride (id, name, groupId, lvMax, property, propertyUp, vip) VALUES (?, ?, ?, ?, ?, ?, ?)", 701, "wolf", 1, 10, "{\"hp\":10}", "{\"hp\":1}", -1),
			Row("INSERT INTO base_ride_group (id, sort) VALUES (?, ?)", 1, 1)));
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":0,\"god\":\"0,0,0,0\"}],\"user_ride\":{\"rid\":701,\"lv\":1,\"equip\":0}}");
		host.Open("RideDressUp");
		RideController rides = PanelHost.Panel<RideController>("RideDressUp");
		RideGroupListCell wolf = Assert.Single(rides.tbView.content.GetComponentsInChildren<RideGroupListCell>());
		Assert.Equal("1/10", TextOf(wolf, "txt_lv"));

		wolf.OnClickBtnUpgrade();
		Assert.Equal(701, (int)host.Sent("Ride.LvUp")["rid"]);
		host.Reply("{\"user_ride\":{\"rid\":701,\"lv\":2,\"equip\":0}}");
		Assert.Equal("2/10", TextOf(rides.tbView.content.GetComponentInChildren<RideGroupListCell>(), "txt_lv"));
	}

	// Job 39: the title panel asks for the titles on opening, lists the special ones, and wears the gained one;
	// the reply turns its button into the one that takes it off.
	[Fact]
	public void TitlePanelWearsTheGainedSpecialTitle()
	{
		Host(Row("INSERT INTO base_title_order (id, genre, orderfunc) VALUES (?, ?, ?)", 1, 1000, 1),
			Row("INSERT INTO base_title (id, name, genre, type, sort, nextId, num, property) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 21, "hero", 1000, 1, 1, 0, 1, "{\"attack\":10}"));
		VersionInit.Instance.versionVo.callForNewDataType = VersionEnum.CallForNewDataType.CallForSocket;
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"tid\":0},\"user_title\":{\"id\":1,\"uid\":7,\"tid\":21,\"status\":1,\"isGet\":1,\"count\":1}}");
		host.Open("title", TitleConst.PAGE_SPECIAL);
		host.Sent("Title.init");
		host.Reply("{}");
		TitleMessageCell hero = Assert.Single(PanelHost.Panel<TitleController>("title").GetComponentsInChildren<TitleMessageCell>());
		Assert.True(hero.transform.Find("dressUp").gameObject.activeSelf);

		hero.OnClickDressUp();
		JsonData sent = host.Sent("Title.EquipTitle");
		Assert.Equal(21, (int)sent["tid"]);
		Assert.Equal(1, (int)sent["equip"]);
		host.Reply("{\"user\":{\"tid\":21}}");
		Assert.True(hero.transform.Find("dressDown").gameObject.activeSelf);
		Assert.False(hero.transform.Find("dressUp").gameObject.activeSelf);
	}
}
