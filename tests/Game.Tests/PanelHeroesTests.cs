// Jobs 24, 25 and 28 from their panels: a hero's panel (HeroPetProperty) with its level-up, foster, skill and
// fetter pages and the hero property page (HeroUpgrade) (the summon panel's, job 41, are in TapsShops). Each test
// opens the panel by name (MainController.OpenUI, with the prefabs of start/Panels.cs), checks the call it sends,
// hands the reply to SocketServer's dispatcher (PanelHost) and reads the result off the panel.
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestDatabase;
using static PanelHost;

[Collection("Engine")]
public class PanelHeroesTests : System.IDisposable
{
	PanelHost host;

	public void Dispose()
	{
		MainController.instance = null;
		host?.Dispose();
	}

	// A hero (2001) of quality 3, its star steps (grow 0 and 1), levels 1 to 3 and the top level.
	static readonly object[][] HeroRows =
	{
		Row("INSERT INTO base_pet (id, career, quality, name, type, hp, urlSwf, urlPic, isshow, ai, skill, fettersid, runeChane) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
			2001, 1, 3, "Hero", 1, 120, "2001", "2001", 1, 1, "9001,9002", "1,2,3", "0,0.2,0.2,0.2,0,0.5"),
		Row("INSERT INTO base_grow (id, grow, star, phase, lvLimit, material, growUp, phaseUp) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 1, 0, 0, 1, 0, "", 0, 1),
		Row("INSERT INTO base_grow (id, grow, star, phase, lvLimit, material, growUp, phaseUp) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2, 1, 1, 1, 1, "gold:100", 0.1, 1),
		Row("INSERT OR REPLACE INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?)", 1, 1, 10, 0, 10, 0),
		Row("INSERT OR REPLACE INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?)", 2, 2, 10, 10, 10, 10),
		Row("INSERT OR REPLACE INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?)", 3, 3, 10, 20, 10, 20),
		Row("INSERT OR REPLACE INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?)", 90, 90, 10, 900, 10, 900),
		// A hero's reset (rebirth) opens at level 10.
		Row("INSERT INTO base_revive (id, param) VALUES (?, ?)", 5, "10"),
		Row("INSERT INTO base_rune (id, name, quality, lv) VALUES (?, ?, ?, ?)", 301, "rune", 1, 1),
		Row("INSERT INTO base_rune_grade (id, grow, type, gradeRune, runeNum) VALUES (?, ?, ?, ?, ?)", 1, 1, 1, "1_301,1_301,1_301,1_301,1_301,1_301", "6,2"),
	};

	static object[][] With(params object[][] rows)
	{
		var all = new System.Collections.Generic.List<object[]>(HeroRows);
		all.AddRange(rows);
		return all.ToArray();
	}

	const string Player = "{\"user\":{\"uid\":7,\"roleId\":1001,\"teachID\":99,\"lv\":30,\"gold\":500,\"skillCount\":5},\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30}," +
		"{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":2,\"exp\":0,\"grow\":0,\"skill\":\"1,0\",\"rune\":\"0,0,0,0,0,0\"}]";

	/// <summary>The hero's panel opened on a tab as the heroes' list opens it (HeroPetController: into the
	/// town's middle container, beside the list).</summary>
	UIView OpenHero(int tab)
	{
		GameObject middle = new GameObject("ContainerMiddle", typeof(RectTransform));
		MainController.OpenUI("HeroPetProperty", middle, new HeroPetData { userPet = DataPort.pet.GetUserPetPID(2001), selectTab = tab }, true);
		EngineHost.RunFrames(1);
		UIView shown = UIViewManager.FindPanel("HeroPetProperty");
		Assert.True(shown != null && shown.IsShow);
		return shown;
	}


	static void Press(GameObject go)
	{
		var e = new PointerEventData(EventSystem.current);
		ExecuteEvents.Execute(go, e, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.Execute(go, e, ExecuteEvents.pointerUpHandler);
	}

	// Job 24: the level-up panel of a hero's property page feeds an exp bottle and sends what it used when it
	// closes; the page shows the level of the reply.
	[Fact]
	public void HeroLevelsUpWithAnExpBottleFromItsPropertyPage()
	{
		host = new PanelHost(With(Row("INSERT INTO base_item (id, name, type, quality, property) VALUES (?, ?, ?, ?, ?)", 1000, "potion", 2, 1, "{\"pexp\":15}")));
		PanelHost.Before(Player + ",\"user_item\":[{\"id\":5,\"uid\":7,\"iid\":1000,\"num\":3}]}");
		OpenHero(1);
		HeroPetPropertyController page = PanelHost.Panel<HeroPetPropertyController>("HeroPetProperty");
		Assert.Equal("Hero", TextOf(page, "txtName"));

		page.OpenExpAddView();
		EngineHost.RunFrames(1);
		HeroUpExpController upExp = PanelHost.Panel<HeroUpExpController>("HeroUpExp");
		Assert.Equal(2001, upExp.Data.pid);
		Press(upExp.GetComponentInChildren<CommonCell>().gameObject);
		Assert.Equal(15, upExp.Data.exp);
		upExp.OnClickCloseUI();
		JsonData sent = host.Sent("Pet.UpPetLv");
		Assert.Equal(new[] { "2", "1000", "1" }, new[] { sent["id"].ToString(), (string)sent["iid"], (string)sent["num"] });

		host.Reply("{\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":3,\"exp\":5,\"grow\":0,\"skill\":\"1,0\",\"rune\":\"0,0,0,0,0,0\"},\"user_item\":{\"id\":5,\"uid\":7,\"iid\":1000,\"num\":2}}");
		Assert.False(UIViewManager.FindPanel("HeroUpExp")?.IsShow ?? false);
		Assert.EndsWith("3", TextOf(page, "txtlv"));
	}

	// Job 24: the foster panel of a hero's property page raises its star for gold; the reply's star shows on the
	// panel, in the success view and on the page.
	[Fact]
	public void HeroRisesAStarFromItsFosterPanel()
	{
		host = new PanelHost(HeroRows);
		PanelHost.Before(Player + "}");
		OpenHero(1);
		HeroPetPropertyController page = PanelHost.Panel<HeroPetPropertyController>("HeroPetProperty");
		page.OnClickFoster();
		EngineHost.RunFrames(1);
		HeroFosterController foster = PanelHost.Panel<HeroFosterController>("HeroPetFoster");
		Assert.Equal("100", TextOf(foster, "txtGold"));

		foster.OnFoster();
		Assert.Equal("2001", host.Sent("Pet.Upgrow")["pid"].ToString());
		host.Reply("{\"user\":{\"gold\":400},\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":2,\"exp\":0,\"grow\":1,\"skill\":\"1,0\",\"rune\":\"0,0,0,0,0,0\"}}");
		Assert.True(UIViewManager.FindPanel("HeroUpFosterSucceed").IsShow);
		Assert.Equal(1, PanelHost.Panel<HeroUpFosterSucceed>("HeroUpFosterSucceed").Data.grow);
		// The hero's panel reads its hero again (HeroPetProperty.UpdateUIData).
		Assert.Equal(1, PanelHost.Panel<HeroPetProperty>("HeroPetProperty").Data.userPet.grow);
		Assert.Equal(400, DataPort.user.data.gold);
	}

	// Job 25: the skill tab of a hero's panel raises a learned skill for gold and a skill point; the skill's
	// cell shows the level of the reply.
	[Fact]
	public void HeroSkillRisesFromTheSkillTab()
	{
		host = new PanelHost(With(
			Row("INSERT INTO base_skill (id, name, sort, type, info) VALUES (?, ?, ?, ?, ?)", 9001, "slash", 1, 1, ""),
			Row("INSERT INTO base_skill (id, name, sort, type, info) VALUES (?, ?, ?, ?, ?)", 9002, "storm", 2, 1, ""),
			Row("INSERT INTO base_skill_open (id, lv, type, sort) VALUES (?, ?, ?, ?)", 1, 0, 1, 1),
			Row("INSERT INTO base_skill_open (id, lv, type, sort) VALUES (?, ?, ?, ?)", 2, 1, 1, 2),
			Row("INSERT INTO base_skill_lvup (lv, career, skillCost) VALUES (?, ?, ?)", 2, 1, "100,200"),
			Row("INSERT INTO base_skill_lvup (lv, career, skillCost) VALUES (?, ?, ?)", 3, 1, "150,250"),
			Row("INSERT INTO base_game_data (name, data) VALUES (?, ?)", GameConfigName.SKILL_LV_DATA, "0,10"),
			Row("INSERT INTO base_game_data (name, data) VALUES (?, ?)", GameConfigName.RATIO_SKILL_CD, "1,0.01")));
		PanelHost.Before(Player + ",\"baseInit\":{\"maxHeroSkill\":10}}");
		OpenHero(2);
		HeroSkillController skills = PanelHost.Panel<HeroSkillController>("HeroPetProperty");
		HeroSkillCell[] cells = skills.GetComponentsInChildren<HeroSkillCell>();
		Assert.Equal(new[] { 1, 0 }, System.Array.ConvertAll(cells, c => c.Data.lv));

		cells[0].OnUpgradeClick();
		JsonData sent = host.Sent("Skill.UpdateSkillLv");
		Assert.Equal(new[] { "2001", "9001" }, new[] { sent["pid"].ToString(), sent["skillid"].ToString() });
		host.Reply("{\"user\":{\"gold\":400,\"skillCount\":4},\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":2,\"exp\":0,\"grow\":0,\"skill\":\"2,0\",\"rune\":\"0,0,0,0,0,0\"}}");
		cells = skills.GetComponentsInChildren<HeroSkillCell>();
		Assert.Equal(new[] { 2, 0 }, System.Array.ConvertAll(cells, c => c.Data.lv));
		Assert.Equal(2001, PanelHost.Panel<HeroPetProperty>("HeroPetProperty").Data.userPet.pid);
	}

	// Job 28: the fetter tab of a hero's panel lists its bonds, those in effect first, then those its heroes
	// can activate (all at the star the next level needs), then the others; a bond in effect shows its bonus.
	[Fact]
	public void FetterTabListsTheBondsInEffectThenTheOnesToActivate()
	{
		host = new PanelHost(With(
			Row("INSERT INTO base_pet (id, career, quality, name, isshow, ai) VALUES (?, ?, ?, ?, ?, ?)", 2002, 2, 4, "Other", 1, 1),
			Row("INSERT INTO base_fetters (id, name, prop, prop_up, lvup, hero) VALUES (?, ?, ?, ?, ?, ?)", 1, "Rivals", "{\"hp%\":0.05}", "{\"hp%\":0.02}", "0,1", "2001,2002"),
			Row("INSERT INTO base_fetters (id, name, prop, prop_up, lvup, hero) VALUES (?, ?, ?, ?, ?, ?)", 2, "Friends", "{\"hp%\":0.05}", "{\"hp%\":0.02}", "0,1", "2001,1001"),
			Row("INSERT INTO base_fetters (id, name, prop, prop_up, lvup, hero) VALUES (?, ?, ?, ?, ?, ?)", 3, "Team", "{\"attack%\":0.1}", "{\"attack%\":0.1}", "0,1", "2001,1001")));
		PanelHost.Before(Player + ",\"user_fetters\":{\"id\":1,\"uid\":7,\"fid\":\"1,2,3\",\"lv\":\"0,1,0\"}}");
		OpenHero(4);
		HeroPetFetterCell[] cells = PanelHost.Panel<HeroPetFetterController>("HeroPetProperty").GetComponentsInChildren<HeroPetFetterCell>();
		Assert.Equal(3, cells.Length);
		Assert.StartsWith("Friends", TextOf(cells[0], "txtName"));
		Assert.StartsWith("Team", TextOf(cells[1], "txtName"));
		Assert.StartsWith("Rivals", TextOf(cells[2], "txtName"));
		// The bond in effect (level 1) is marked and shows its bonus.
		Assert.True(cells[0].transform.Find("imgActivity1").gameObject.activeSelf);
		Assert.False(cells[1].transform.Find("imgActivity1").gameObject.activeSelf);
		Assert.Contains("5", TextOf(cells[0], "txtProperty"));
	}

	// The hero property page (HeroUpgrade): it shows the hero it is opened with, its full property list, and
	// its level-up panel; after the level-up the page shows the new level.
	[Fact]
	public void HeroPropertyPageShowsItsHeroAndLevelsItUp()
	{
		host = new PanelHost(With(Row("INSERT INTO base_item (id, name, type, quality, property) VALUES (?, ?, ?, ?, ?)", 1000, "potion", 2, 1, "{\"pexp\":15}")));
		PanelHost.Before(Player + ",\"user_item\":[{\"id\":5,\"uid\":7,\"iid\":1000,\"num\":3}]}");
		MainController.OpenUI("HeroUpgrade", new GameObject("ContainerNormal", typeof(RectTransform)), DataPort.pet.GetUserPetPID(2001));
		EngineHost.RunFrames(1);
		HeroPropertyController page = PanelHost.Panel<HeroPropertyController>("HeroUpgrade");
		Assert.Equal("Hero", TextOf(page, "txtName"));
		Assert.Equal("L2", TextOf(page, "txtlv"));

		page.OpenPropertyDetailView();
		EngineHost.RunFrames(1);
		Assert.Contains(": " + page.Data.Property.hp.ToString("f0") + "\n", TextOf(PanelHost.Panel<HeroPropertyDetail>("HeroUpPropDetail"), "txtProperty0"));

		page.OpenExpAddView();
		EngineHost.RunFrames(1);
		HeroUpExpController upExp = PanelHost.Panel<HeroUpExpController>("HeroUpExp");
		Press(upExp.GetComponentInChildren<CommonCell>().gameObject);
		upExp.OnClickCloseUI();
		Assert.Equal("1", (string)host.Sent("Pet.UpPetLv")["num"]);
		host.Reply("{\"user_pet\":{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":3,\"exp\":5,\"grow\":0,\"skill\":\"1,0\",\"rune\":\"0,0,0,0,0,0\"},\"user_item\":{\"id\":5,\"uid\":7,\"iid\":1000,\"num\":2}}");
		Assert.Equal("L3", TextOf(page, "txtlv"));
	}
}
