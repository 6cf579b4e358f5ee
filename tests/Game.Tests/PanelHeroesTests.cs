// Job 41 from its panel: the summon panel (ChouCardV2) with its draws and the show of the drawn heroes (jobs 24,
// 25 and 28 are in TapsHeroes). Each test opens the panel by name (MainController.OpenUI, with the prefabs of
// start/Panels.cs), checks the call it sends, hands the reply to SocketServer's dispatcher (PanelHost) and reads
// the result off the panel.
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

	// A hero (2001) of quality 3, its star steps (grow 0 and 1), levels 1 to 3 and the top level (the pool draw's rows).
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

	// The summon panel's rows: two heroes to draw and VIP 0 (the pool pages' VIP tip).
	static readonly object[][] DrawRows =
	{
		Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2001, 1, 3, "Hero", "2001", "2001", 1, 1),
		Row("INSERT INTO base_pet (id, career, quality, name, urlSwf, urlPic, isshow, ai) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", 2002, 2, 4, "Other", "2002", "2002", 1, 1),
		Row("INSERT INTO base_grow (id, grow, star, phase) VALUES (?, ?, ?, ?)", 1, 0, 0, 1),
		Row("INSERT INTO base_vip (id, lv, openlimit, boxnum) VALUES (?, ?, ?, ?)", 1, 0, 0, 50),
		Row("INSERT INTO base_vip (id, lv, openlimit, boxnum) VALUES (?, ?, ?, ?)", 2, 5, 1, 50),
	};

	// The prices of the draws (baseInit) and the player's summon timers (user_box, user_box_pump).
	const string Summoner = "{\"serverTime\":1000,\"baseInit\":{\"cardOneHero\":\"spar:280\",\"cardOneEquip\":\"spar:100\",\"cardTenHero\":\"spar:2500\"," +
		"\"cardTenEquip\":\"spar:900\",\"pumpcost\":\"i_1218:1,i_1218:10|i_1219:1,i_1219:10\"},\"user\":{\"uid\":7,\"roleId\":1001,\"teachID\":99,\"lv\":30,\"vip\":0,\"spar\":3000}," +
		"\"user_pet\":{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":30},\"user_box\":{\"id\":1,\"uid\":7,\"oneET\":1500,\"num\":5,\"equipOneET\":1500}," +
		"\"user_box_pump\":{\"id\":1,\"uid\":7,\"oneET\":0,\"num\":3,\"limitnum\":0,\"boxnum\":0}}";

	static string NewHero(int id, int pid)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"pid\":" + pid + ",\"lv\":1,\"grow\":0}";
	}

	/// <summary>The town's UI as the Main scene holds it: MainController with its containers, which are shown, and its
	/// four floor buttons; MainController itself is not started. The build's summon pages are this version's (start/settings.json).</summary>
	internal static void Town(VersionEnum.CardType pages = VersionEnum.CardType.CH)
	{
		VersionInit.Instance.versionVo.cardType = pages;
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var main = new GameObject("Main");
		main.SetActive(false);
		var containers = new System.Collections.Generic.List<(string, object)> { ("tabBtns", System.Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => new GameObject("Tab" + i).AddComponent<Button>())), ("iconArr", new Sprite[0]) };
		foreach (string name in new[] { "m_ContainerNormal", "m_ContainerMiddle", "m_ContainerTop", "m_ContainerFrontTop" })
		{
			var container = new GameObject(name, typeof(RectTransform));
			container.transform.SetParent(canvas.transform, false);
			containers.Add((name, container));
		}
		MainController.instance = (MainController)Kit.Add(main, "MainController", containers.ToArray());
	}

	static void Click(Component panel, string button)
	{
		panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	// Job 41: a single draw on the summon panel; the show brings out the drawn hero, new to the player, and closes.
	[Fact]
	public void SingleDrawShowsTheNewHeroAndCloses()
	{
		host = new PanelHost(DrawRows);
		PanelHost.Before(Summoner);
		Town();
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();
		EngineHost.RunFrames(1);

		Click(draw, "HeroFreeOneButton");
		host.Sent("Box.getOneCard");
		host.Reply("{\"awards\":\"p_2001:1\",\"user\":{\"spar\":2720},\"user_pet\":" + NewHero(2, 2001) + "}");
		CardAnimHeroEff show = CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>();
		show.onClickSkip();
		Card_HeroCard card = show.GetComponentInChildren<Card_HeroCard>();
		Assert.Equal("Hero", card.GetComponentInChildren<HeroCard>().BasePet.name);
		Assert.True(card.transform.Find("img_new").gameObject.activeSelf);

		show.onClickBack();
		Assert.Null(CardAnimManager.instance);
		EngineHost.RunFrames(1);
		Assert.True(show == null);
	}

	// Job 41: a ten draw lists the ten drawn cards, draws again from the show and closes it.
	[Fact]
	public void TenDrawListsTheCardsAndDrawsAgainFromTheShow()
	{
		host = new PanelHost(DrawRows);
		PanelHost.Before(Summoner);
		Town();
		DrawHeroCardV2 draw = host.Open("ChouCardV2").GetComponent<DrawHeroCardV2>();
		EngineHost.RunFrames(1);
		string awards = "p_2002:1" + string.Concat(System.Linq.Enumerable.Repeat(",p_2001:1", 9));

		Click(draw, "HeroFreeTenButton");
		host.Sent("Box.getTenCards");
		host.Reply("{\"awards\":\"" + awards + "\",\"user\":{\"spar\":500},\"user_pet\":[" + NewHero(2, 2001) + "," + NewHero(3, 2002) + "]}");
		CardAnimHeroEff show = CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>();
		show.onClickSkip();
		CardTenShow ten = show.GetComponentInChildren<CardTenShow>();
		Card_HeroCard[] cards = ten.GetComponentsInChildren<Card_HeroCard>();
		Assert.Equal(10, cards.Length);
		// The best drawn hero is on top.
		Assert.Equal("Other", ten.transform.Find("heroCardTop").GetComponentInChildren<HeroCard>().BasePet.name);

		// A draw goes out a second after the last one's reply at the earliest.
		PanelHost.Before("{\"user\":{\"spar\":2600}}");
		int now = Singleton.Instance.curServerTime;
		Assert.True(EngineHost.RunUntil(() => Singleton.Instance.curServerTime > now, 2f));
		show.onClickAgain();
		host.Sent("Box.getTenCards");
		host.Reply("{\"awards\":\"" + awards + "\",\"user\":{\"spar\":100}}");
		Assert.Same(show, CardAnimManager.instance.GetComponentInChildren<CardAnimHeroEff>());
		show.onClickBack();
		Assert.Null(CardAnimManager.instance);
	}

	// Job 41: a draw of the _TW pool page (BoxPump.normalBox) shows its two rewards, the drawn hero among them.
	[Fact]
	public void PoolDrawShowsItsTwoRewards()
	{
		host = new PanelHost(With(DrawRows[1], DrawRows[3], DrawRows[4], Row("INSERT INTO base_item (id, name, type, quality) VALUES (?, ?, ?, ?)", 1218, "ticket", 1, 2)));
		PanelHost.Before(Summoner);
		Town(VersionEnum.CardType.TW);
		DrawHeroCardNormal_TW pool = host.Open("ChouCardV2").GetComponentInChildren<DrawHeroCardNormal_TW>();
		EngineHost.RunFrames(1);

		pool.onClickOneBtn();
		Assert.Equal("0", host.Sent("BoxPump.normalBox")["type"].ToString());
		host.Reply("{\"awards\":\"p_2001:1,i_1218:1\",\"user_pet\":" + NewHero(2, 2001) + ",\"user_item\":{\"id\":4,\"uid\":7,\"iid\":1218,\"num\":1}," +
			"\"user_box_pump\":{\"id\":1,\"uid\":7,\"oneET\":3600,\"num\":4}}");
		CardAnimHeroEff_TW show = CardAnimManager_TW.instance.GetComponentInChildren<CardAnimHeroEff_TW>();
		show.onClickSkip();
		CardOneHero2D_TW two = show.GetComponentInChildren<CardOneHero2D_TW>();
		Assert.Contains("Hero", TextOf(two, "txtNameL"));
		Assert.Contains("ticket", TextOf(two, "txtNameR"));

		show.onClickBack();
		Assert.Null(CardAnimManager_TW.instance);
	}
}
