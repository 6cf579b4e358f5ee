// A real screen of the game opened by name through MainController.OpenUI and its button clicked through the UI
// stand-in; and a tween the game starts (BlackScene's fade) run to its end on the engine stand-in's frames.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssetBundles;
using DB;
using SimpleSQL;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : System.IDisposable
{
	GameObject dbObject;

	public ScreenTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
	}

	public void Dispose()
	{
		TestDatabase.Close(dbObject);
		OpenFunc.ClearData();
		UICache.ClearCache();
		DataPort.Reset();
		EngineHost.Reset();
	}

	// OpenUI asks OpenFunc whether the panel may open, and OpenFunc reads base_openfunc: the database built from
	// base.sql in the "db" bundle, set up as DatabaseTests does.
	void OpenDatabase()
	{
		dbObject = TestDatabase.Open();
	}

	static void SetField(Component c, string name, object value)
	{
		c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
	}

	[Fact]
	public void ConfirmTipOpenedByNameRunsTheActionOfTheClickedButton()
	{
		OpenDatabase();
		// The front canvas the tip opens on (with no MainController, OpenUI finds it by its tag).
		new GameObject("CanvasFront", typeof(RectTransform), typeof(Canvas)).tag = "CanvasFront";
		// The panel prefab town/ui/TipEquipStoneConfirm with the fields it holds; its button template is a prefab.
		GameObject pref = EngineHost.CreatePrefab("Btn", typeof(RectTransform), typeof(Image), typeof(Button));
		EngineHost.CreateChild(pref, "Label", typeof(TextMeshProUGUI));
		GameObject prefab = EngineHost.CreatePrefab("TipEquipStoneConfirm", typeof(RectTransform), typeof(UIView));
		Text title = EngineHost.CreateChild(prefab, "txtTitle", typeof(Text)).GetComponent<Text>();
		Text content = EngineHost.CreateChild(prefab, "txtContent", typeof(Text)).GetComponent<Text>();
		Text extra = EngineHost.CreateChild(prefab, "txt_extra", typeof(Text)).GetComponent<Text>();
		GameObject bg = EngineHost.CreateChild(prefab, "rectBg", typeof(Image));
		GameObject buttons = EngineHost.CreateChild(prefab, "trans_btn");
		var tip = prefab.AddComponent<TipEquipStoneConfirmController>();
		SetField(tip, "txtTitle", title);
		SetField(tip, "txtContent", content);
		SetField(tip, "txt_extra", extra);
		SetField(tip, "rectBg", (RectTransform)bg.transform);
		SetField(tip, "trans_btn", buttons.transform);
		SetField(tip, "pref", pref.GetComponent<Button>());
		EngineHost.RegisterResource(UIViewName.BUNDLE_DIR + "/TipEquipStoneConfirm", prefab);

		// As EquipStoneController does: one button a key, each action closes the tip.
		var ran = new List<string>();
		var actions = new Dictionary<string, System.Action>
		{
			{ "Put", () => { ran.Add("Put"); MainController.CloseUI("TipEquipStoneConfirm", true); } },
			{ "Combine", () => { ran.Add("Combine"); MainController.CloseUI("TipEquipStoneConfirm", true); } },
		};
		MainController.OpenUI("TipEquipStoneConfirm", null, new TipEquipStoneConfirmVo("Gem", "A red gem", actions, Vector3.zero));

		UIView view = UIViewManager.FindPanel("TipEquipStoneConfirm");
		Assert.NotNull(view);
		Assert.True(view.IsShow);
		Assert.Equal("Gem", view.transform.Find("txtTitle").GetComponent<Text>().text);
		Transform combine = view.transform.Find("trans_btn/Combine");
		Assert.NotNull(combine);
		Assert.Equal("Combine", combine.GetComponentInChildren<TextMeshProUGUI>().text);

		ExecuteEvents.Execute(combine.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

		Assert.Equal(new[] { "Combine" }, ran);
		Assert.Null(UIViewManager.FindPanel("TipEquipStoneConfirm"));
		EngineHost.RunFrames(1);
		Assert.True(view == null);
	}

	[Fact]
	public void BlackSceneFadesInAndOutAndHidesItsSpriteAtTheEnd()
	{
		GameObject prefab = EngineHost.CreatePrefab("BlackScene");
		GameObject black = EngineHost.CreateChild(prefab, "Black", typeof(SpriteRenderer));
		SetField(prefab.AddComponent<BlackScene>(), "blackSprite", black.GetComponent<SpriteRenderer>());
		GameObject go = Object.Instantiate(prefab);
		SpriteRenderer sprite = go.GetComponentInChildren<SpriteRenderer>(true);
		var scene = go.GetComponent<BlackScene>();
		var owner = new GameObject("Owner");

		scene.View(owner, true);
		Assert.True(sprite.gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => sprite.color.a == 1f, 2f));

		// Fading out keeps the sprite shown until the tween's OnComplete hides it.
		scene.View(owner, false);
		EngineHost.RunFrames(1);
		Assert.True(sprite.gameObject.activeSelf);
		Assert.True(sprite.color.a < 1f && sprite.color.a > 0f);
		Assert.True(EngineHost.RunUntil(() => !sprite.gameObject.activeSelf, 2f));
		Assert.Equal(0f, sprite.color.a);
	}
}
