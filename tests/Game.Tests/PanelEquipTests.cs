// Jobs 26-35 from their panels (runes, gods, hero rebirth, formation, equipment, equipment master, gems, forge,
// hero weapons; jobs 36-39 are in TapsGear.cs): each opens its panel by name as the town's button does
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

	// Job 26: the hero panel's rune tab wears the runes the player holds and then offers the rise.
	[Fact]
	public void RuneTabWearsTheHeldRunesAndThenOffersTheRise()
	{
		Host(Heroes(Row("INSERT INTO base_rune_grade (id, grow, type, gradeRune, runeNum) VALUES (?, ?, ?, ?, ?), (?, ?, ?, ?, ?)",
				1, 1, 1, "1_301,1_302,1_303,1_304,1_305,1_306", "1,1,1,1,1,1", 2, 2, 1, "1_301,1_302,1_303,1_304,1_305,1_306", "1,1,1,1,1,1"),
			Row("INSERT INTO base_rune (id, name, lv) VALUES (?, ?, ?), (?, ?, ?), (?, ?, ?), (?, ?, ?), (?, ?, ?), (?, ?, ?)",
				301, "a", 1, 302, "b", 1, 303, "c", 1, 304, "d", 1, 305, "e", 1, 306, "f", 1)));
		VersionInit.Instance.versionVo.runeType = VersionEnum.RuneType.RuneTypeA;
		VersionInit.Instance.versionVo.roleFormulaType = VersionEnum.RoleFormulaType.RoleFormulaType_A;
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":2,\"god\":\"1,1,1,1\",\"rune\":\"0,0,0,0,0,0\"}],\"user_rune\":[{\"id\":1,\"uid\":7,\"runeId\":301,\"num\":2}]}");
		host.Open("HeroPetProperty", new HeroPetData { userPet = DataPort.pet.GetUserPetPID(2001), selectTab = 1 });
		HeroPetPropertyController runes = PanelHost.Panel<HeroPetPropertyController>("HeroPetProperty");
		Assert.True(runes.transform.Find("btnWearRune").gameObject.activeSelf);

		runes.OnClickWearRune();
		Assert.Equal(2001, (int)host.Sent("Rune.EquipRune")["pid"]);
		host.Reply("{\"user_pet\":{\"pid\":2001,\"lv\":10,\"position\":2,\"god\":\"1,1,1,1\",\"rune\":\"301,302,303,304,305,306\"},\"user_rune\":{\"id\":1,\"uid\":7,\"runeId\":301,\"num\":1}}");
		Assert.False(runes.transform.Find("btnWearRune").gameObject.activeSelf);
		Assert.True(runes.transform.Find("btnRiseRune").gameObject.activeSelf);
	}

	// Job 27: the hero panel's god tab raises the chosen god a level for its gold and shows the next level's price.
	[Fact]
	public void GodTabRaisesTheGodAndShowsTheNextPrice()
	{
		Host(Heroes(Row("INSERT INTO base_god_grade (lv, petLv, isUpdate, needGold, heartPro) VALUES (?, ?, ?, ?, ?), (?, ?, ?, ?, ?), (?, ?, ?, ?, ?)",
				0, 1, 0, 500, "{}", 1, 1, 0, 800, "{\"attack\":10}", 2, 1, 0, 900, "{\"attack\":20}"),
			Row("INSERT INTO base_god (id, name, gem, info, openNeed) VALUES (?, ?, ?, ?, ?), (?, ?, ?, ?, ?), (?, ?, ?, ?, ?), (?, ?, ?, ?, ?)",
				1, "heart", "1", "", "0,1,2", 2, "body", "1", "", "0,1,2", 3, "sprite", "1", "", "0,1,2", 4, "eye", "1", "", "0,1,2"),
			Row("INSERT INTO base_openfunc (id, typeID, enterType, openType, lv) VALUES (?, ?, ?, ?, ?)", 1, 2207, 1, 1, 1)));
		VersionInit.Instance.versionVo.roleFormulaType = VersionEnum.RoleFormulaType.RoleFormulaType_A;
		string god = "\"god\":\"0,0,0,0\",\"godGem\":\"0,0,0|0,0,0|0,0,0|0,0,0\",\"godRate\":\"0,0,0,0\"";
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":2," + god + "}]}");
		host.Open("HeroPetProperty", new HeroPetData { userPet = DataPort.pet.GetUserPetPID(2001), selectTab = 3 });
		HeroPetGodController gods = PanelHost.Panel<HeroPetGodController>("HeroPetProperty");
		Assert.Equal("500", TextOf(gods, "UpLvObjNeedGold"));

		gods.OnClickUpLvGrade();
		JsonData sent = host.Sent("God.UpdateLv");
		Assert.Equal(2001, (int)sent["pid"]);
		Assert.Equal(0, (int)sent["index"]);
		host.Reply("{\"user\":{\"gold\":500},\"user_pet\":{\"pid\":2001,\"lv\":10,\"position\":2," + god.Replace("0,0,0,0\",\"godGem", "1,0,0,0\",\"godGem") + "}}");
		Assert.Equal("800", TextOf(gods, "UpLvObjNeedGold"));
	}

	// Job 29: the rebirth panel prices the refund of the hero's levels, asks before the rebirth, sends it, and
	// empties the refund once the reply comes.
	[Fact]
	public void RebirthPricesTheRefundAndEmptiesItAfterTheReply()
	{
		Host(Heroes(Row("INSERT INTO base_revive (id, param) VALUES (?, ?), (?, ?), (?, ?)", 1, "0.3,0.6", 2, "1,1,1,1,1", 4, "2,2"),
			Row("INSERT INTO base_item (id, name, property, reviveCost) VALUES (?, ?, ?, ?)", 1001, "exp potion", "{\"pexp\":100}", 5)));
		PanelHost.Before("{\"serverTime\":1000}");
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":0,\"god\":\"0,0,0,0\"}]}");
		host.Open("ResetHero", DataPort.pet.GetUserPetPID(2001));
		ResetHero rebirth = PanelHost.Panel<ResetHero>("ResetHero");
		// 1000 exp of level 10 at 30%: three potions at 5, times 2 and 1.
		Assert.Equal("30", TextOf(rebirth, "txtMoney"));

		rebirth.onClickReset();
		PanelHost.Panel<TipDialog>("TipDialog").OnEnter();
		JsonData sent = host.Sent("Revive.petRevive");
		Assert.Equal(2001, (int)sent["pid"]);
		Assert.Equal(0, (int)sent["type"]);
		host.Reply("{\"addWards\":\"i_1001:3\",\"user_pet\":{\"pid\":2001,\"lv\":1,\"position\":0,\"god\":\"0,0,0,0\"}}");
		Assert.Equal("X0", TextOf(rebirth, "txtMoney"));
	}

	// Job 30: the formation panel lists the heroes out of the team, puts the chosen one in the next place and
	// saves the team, then closes.
	[Fact]
	public void FormationPlacesTheChosenHeroAndSavesTheTeam()
	{
		Host(Heroes());
		VersionInit.Instance.versionVo.formationNum = VersionEnum.FormationNumType.常规;
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":0,\"god\":\"0,0,0,0\"}]}");
		host.Open("Formation", new ForamtionData { curFormationType = FormationType.NORMAL });
		FormationHeroPet heroes = PanelHost.Panel<FormationHeroPet>("Formation");
		Assert.Single(heroes.tbView.content.GetComponentsInChildren<FormationHeroPetCell>());

		heroes.OnClickFormation(DataPort.pet.GetUserPetPID(2001), 0);
		Assert.Empty(heroes.tbView.content.GetComponentsInChildren<FormationHeroPetCell>());
		PanelHost.Panel<Formation>("Formation").OnClickSave();
		JsonData sent = host.Sent("Formation.SetFormation");
		Assert.Equal(2001, (int)sent["2"]["pid"]);
		host.Reply("{\"user_pet\":{\"pid\":2001,\"lv\":10,\"position\":2,\"god\":\"0,0,0,0\"}}");
		Assert.Null(UIViewManager.FindPanel("Formation"));
		Assert.Same(DataPort.pet.GetUserPetPID(2001), DataPort.pet.GetUserPetInPosition(2));
	}

	// One user_equip entry as the server sends it.
	static string Equip(int id, int eid, int lv, int position, string gem = "0,0")
	{
		return "{\"id\":" + id + ",\"uid\":7,\"eid\":" + eid + ",\"lv\":" + lv + ",\"riselv\":0,\"energy\":0,\"rank\":0,\"position\":" + position + ",\"gem\":\"" + gem + "\",\"exp\":0,\"num\":1}";
	}

	// Job 31: the equipment list of a place shows the player's pieces that fit it, wears the chosen one and
	// closes once the reply comes.
	[Fact]
	public void EquipmentListWearsTheChosenPieceAndCloses()
	{
		Equipment(Row("INSERT INTO base_equip (id, name, career, type, quality) VALUES (?, ?, ?, ?, ?)", 602, "helm", 1, 3, 3));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1}," +
			"\"user_equip\":[" + Equip(11, 601, 20, 0) + "," + Equip(12, 602, 20, 0) + "]}");
		host.Open("EquipList", new System.Collections.Generic.Dictionary<string, int> { { "position", 1 }, { "career", 1 }, { "type", 2 } });
		EquipListController list = PanelHost.Panel<EquipListController>("EquipList");
		EquipListCell sword = Assert.Single(list.tbView.content.GetComponentsInChildren<EquipListCell>());
		Assert.Equal("sword", TextOf(sword, "txtName"));

		sword.OnEquipClick();
		JsonData sent = host.Sent("Equip.equip");
		Assert.Equal(1, (int)sent["position"]);
		Assert.Equal(11, (int)sent["eids"]);
		host.Reply("{\"updateEquips\":" + Equip(11, 601, 20, 1) + "}");
		Assert.False(list != null && list.GetComponent<UIView>().IsShow);
		Assert.Equal(11, Assert.Single(DataPort.equip.GetUserEquipList(1)).id);
	}

	// The host with the equipment rows (a sword, its first rise level and its quality's gem slots) and more.
	void Equipment(params object[][] more)
	{
		var rows = new System.Collections.Generic.List<object[]>
		{
			Row("INSERT INTO base_equip (id, name, career, type, quality) VALUES (?, ?, ?, ?, ?)", 601, "sword", 1, 2, 3),
			Row("INSERT INTO base_equip_rise (lv, max, gold, props) VALUES (?, ?, ?, ?)", 0, 20, 100, ""),
			Row("INSERT INTO base_equip_lv (id, quality, slot) VALUES (?, ?, ?)", 1, 3, 2),
		};
		rows.AddRange(more);
		Host(rows.ToArray());
		VersionInit.Instance.versionVo.equipType = VersionEnum.EquipType.Normal;
	}

	// Job 32: the equipment master shows the tier that the lowest of the six worn pieces reaches, the next one,
	// and a cell a piece. It asks the server nothing.
	[Fact]
	public void EquipmentMasterShowsTheTierOfTheLowestWornPiece()
	{
		Equipment(Row("INSERT INTO base_game_data (name, data) VALUES (?, ?), (?, ?)", GameConfigName.EQUIP_MASTER_DATA, "4,10,10,2", GameConfigName.EQUIP_LV_MAX, "90"));
		host.Texts("12070", "tier {0}");
		var worn = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 6; i++)
			worn.Add(Equip(21 + i, 601, 17 + i, 1));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_equip\":[" + string.Join(",", worn) + "]}");
		host.Open("EquipMaster", DataPort.equip.GetUserEquipList(1));
		EquipStrengthenController strengthen = PanelHost.Panel<EquipStrengthenController>("EquipMaster");
		Assert.True(strengthen.GetComponent<UIView>().IsShow);
		Assert.Equal("tier 1", TextOf(strengthen, "txtCurrentEquipLv"));
		Assert.Equal("tier 2", TextOf(strengthen, "txtNextEquipLv"));
		Assert.Equal(6, strengthen.transform.Find("viewContent").childCount);
	}

	// Job 33: the gem panel shows the gems inlaid in the chosen piece, takes them all off and puts them in the bag.
	[Fact]
	public void GemPanelTakesTheInlaidGemsOffIntoTheBag()
	{
		Equipment(Row("INSERT INTO base_gem (id, name, type, lv, nextStoneID, property) VALUES (?, ?, ?, ?, ?, ?)", 501, "ruby", 2, 1, 0, "{\"attack\":5}"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30},\"user_pet\":{\"pid\":1001,\"lv\":30,\"position\":1},\"user_equip\":" + Equip(11, 601, 20, 1, "501,0") + "}");
		host.Open("EquipsStone", new System.Collections.Generic.Dictionary<string, object> { { "position", 1 } });
		EquipStoneController gems = PanelHost.Panel<EquipStoneController>("EquipsStone");
		EquipStoneBagController bag = gems.GetComponentInChildren<EquipStoneBagController>();
		Transform firstSlot = gems.transform.Find("equipStoneSlotCell0/imgStone");
		Assert.True(firstSlot.gameObject.activeSelf);
		Assert.Empty(bag.tbView.content.GetComponentsInChildren<EquipStoneBagCell>());

		gems.OnClickOneUnEquipStone();
		JsonData sent = host.Sent("Gem.TakeOff");
		Assert.Equal(11, (int)sent["id"]);
		Assert.Equal(1, (int)sent["type"]);
		host.Reply("{\"updateEquips\":" + Equip(11, 601, 20, 1) + ",\"user_gem\":{\"id\":1,\"uid\":7,\"gid\":501,\"num\":1}}");
		Assert.False(firstSlot.gameObject.activeSelf);
		Assert.Single(bag.tbView.content.GetComponentsInChildren<EquipStoneBagCell>());
	}

	// Job 34: the forge's decompose page lists the unworn pieces, picks the common ones with their price, and
	// after the confirmation sends them to be broken down; the reply takes them off the list.
	[Fact]
	public void ForgeDecomposesTheCommonUnwornPieces()
	{
		Equipment(Row("INSERT INTO base_equip (id, name, career, type, quality) VALUES (?, ?, ?, ?, ?)", 603, "dagger", 1, 2, 1),
			Row("INSERT INTO base_equip_lv (id, quality, slot, coin, coe) VALUES (?, ?, ?, ?, ?)", 2, 1, 0, 100, 2),
			Row("INSERT INTO base_item (id, name) VALUES (?, ?), (?, ?)", 1, "gold", 9, "crystal"));
		PanelHost.Before("{\"user\":{\"uid\":7,\"roleId\":1001,\"lv\":30,\"gold\":1000},\"user_equip\":[" + Equip(11, 601, 5, 0) + "," + Equip(13, 603, 3, 0, "") + "]}");
		host.Open("Forge", ForgeOpen.DECOMPOSE);
		ForgeDecomposeController decompose = PanelHost.Panel<ForgeDecomposeController>("Forge");
		Assert.Equal(2, decompose.tbView.content.GetComponentsInChildren<TipMaterialCell>().Length);

		decompose.OnClickOneAdd();
		Assert.Equal("100", TextOf(decompose, "txtCost"));
		decompose.OnClickOpenConfirmUI();
		PanelHost.Panel<TipForgeDecomposeConfirmController>("TipForgeDecomposeConfirm").OnClickBtnConfirm();
		Assert.Equal("ue_13:1", (string)host.Sent("Composite.Decomposite")["sub"]);
		host.Reply("{\"addWards\":\"gold:200\",\"updateEquips\":" + Equip(13, 603, 3, 0, "").TrimEnd('}') + ",\"remove\":1}}");
		Assert.Single(decompose.tbView.content.GetComponentsInChildren<TipMaterialCell>());
		Assert.Equal("0", TextOf(decompose, "txtCost"));
	}

	// Job 35: the hero weapon panel lists the weapons of the hero's career, and the one clicked is worn by the
	// hero; the reply marks it worn and offers to take it off.
	[Fact]
	public void HeroWeaponPanelWearsTheClickedWeapon()
	{
		Host(Heroes(Row("INSERT INTO base_equippet (id, name, quality, career, gem_num, petid, lvmax) VALUES (?, ?, ?, ?, ?, ?, ?)", 801, "lance", 1, 2, 0, "2001", 10),
			Row("INSERT INTO base_equippet_upgrade (eid, lv, property, cost) VALUES (?, ?, ?, ?)", 801, 1, "{\"attack\":10}", "")));
		PanelHost.Before("{\"serverTime\":1000}");
		PanelHost.Before(Team + "{\"pid\":2001,\"lv\":10,\"position\":2,\"god\":\"0,0,0,0\"}],\"user_equippet\":{\"id\":5,\"uid\":7,\"eid\":801,\"lv\":1,\"position\":0,\"gem\":\"\"}}");
		host.Open("EquipPetWeapon", new EquipPetWeaponVo { curCareer = 2, petid = 2001, onlyPet = true });
		EquipPetWeaponController weapons = PanelHost.Panel<EquipPetWeaponController>("EquipPetWeapon");
		EquipPetWeaponCell lance = Assert.Single(weapons.GetComponentsInChildren<EquipPetWeaponCell>());
		Assert.Equal("lance+1", TextOf(lance, "txt_equip_name"));

		ExecuteEvents.Execute(lance.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		weapons.OnClickEquip();
		JsonData sent = host.Sent("EquipPet.equip");
		Assert.Equal("5", (string)sent["eid"]);
		Assert.Equal(2001, (int)sent["pid"]);
		host.Reply("{\"user_equippet\":{\"id\":5,\"uid\":7,\"eid\":801,\"lv\":1,\"position\":2001,\"gem\":\"\"}}");
		Assert.True(lance.transform.Find("obj_equip").gameObject.activeSelf);
		Assert.True(weapons.transform.Find("btnUnEquip").gameObject.activeSelf);
	}
}
