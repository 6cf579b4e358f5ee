// The tutorial's guides through the program's own classes: the town's teach step (Teach, TeachStepManage's
// table for this version's teach type, its Teach_Step) and a weak guide (WeakTip, WeakTipManage, its
// WeakTip_* step) each shown over its target on the screen, and moved on by a tap on that target that
// goes through the UI stand-in's raycast, as a finger's does.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TutorialTests : System.IDisposable
{
	readonly GameObject dbObject;
	readonly GameObject canvas;

	public TutorialTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
		dbObject = TestDatabase.Open();
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		// The cover's version settings: the teach steps of this version's table.
		GameObject init = new GameObject("VersionInit");
		init.SetActive(false);
		init.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		init.SetActive(true);
		// The town's front canvas (portrait, 720 x 1280) taking raycasts, and the event system.
		canvas = new GameObject("CanvasFront", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
		canvas.tag = "CanvasFront";
		((RectTransform)canvas.transform).sizeDelta = new Vector2(720, 1280);
		new GameObject("EventSystem").AddComponent<EventSystem>();
	}

	public void Dispose()
	{
		Teach.DestroyTeach();
		MainController.instance = null;
		TestDatabase.Close(dbObject);
		OpenFunc.ClearData();
		UICache.ClearCache();
		DataPort.Reset();
		EngineHost.Reset();
	}

	static GameObject Button(GameObject parent, string name, Vector2 at, Vector2 size)
	{
		GameObject go = EngineHost.CreateChild(parent, name, typeof(RectTransform), typeof(Image), typeof(Button));
		((RectTransform)go.transform).anchoredPosition = at;
		((RectTransform)go.transform).sizeDelta = size;
		return go;
	}

	// A finger's tap at a point of the screen: the topmost UI object there that takes raycasts gets the click.
	static GameObject Tap(Vector2 at)
	{
		var hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = at }, hits);
		return hits.Count == 0 ? null : ExecuteEvents.ExecuteHierarchy(hits[0].gameObject, new PointerEventData(EventSystem.current) { position = at }, ExecuteEvents.pointerClickHandler);
	}

	[Fact]
	public void TownStepLeadingBackToTheFirstFightShowsOverTheMiddleButtonAndMovesOnWhenItOpensTheStages()
	{
		// Back in the town before the first fight was won (teachID 2): the town's guide to the stages.
		Assert.True(TestDatabase.Before("{\"user\":{\"uid\":7,\"lv\":1,\"teachID\":2}}").success);
		GameObject main = new GameObject("Main");
		main.SetActive(false);
		MainController.instance = main.AddComponent<MainController>();
		new GameObject("UIController").AddComponent<UIController>().canvasFront = canvas.GetComponent<Canvas>();
		// The town's middle button opens the stage selection at the main stages, as the main mission's jump
		// "Copy" does; the stage selection screen (CopySelect) as the UI bundle holds it (start/Panels.cs).
		GameObject middle = Button(canvas, "BtnCopy", new Vector2(-2.8f, -565f), new Vector2(144, 128));
		middle.GetComponent<Button>().onClick.AddListener(() => MainController.OpenUI("CopySelect", null, new Vo_CopySelect(new OrderCopyVo { partType = 1 })));
		GameObject other = Button(canvas, "BtnOther", new Vector2(200, -565), new Vector2(100, 100));
		EngineHost.RegisterResource(UIViewName.BUNDLE_DIR + "/CopySelect", Panels.Build(Panels.Table.Find(v => v.Name == "CopySelect")));

		Teach.ShowTeach();
		EngineHost.RunFrames(2);

		// The first step of the guide to the fight: its touch area over the middle button, no mask.
		Teach teach = Teach.instance;
		Assert.True(teach.isShow);
		Assert.Equal("中间按钮", teach.curStep.name);
		RectTransform area = (RectTransform)teach.transform.Find("Rect");
		Assert.Equal(new Vector2(-2.8f, -565f), (Vector2)area.localPosition);
		Assert.Equal(new Vector2(144, 128), area.sizeDelta);
		Assert.False(teach.transform.Find("Mask").gameObject.activeSelf);
		SLGTutorialStep first = teach.curStep;

		// A tap beside the target moves nothing on; the tap on it opens the stages, which moves the guide on.
		Assert.Same(other, Tap(new Vector2(200, -565)));
		EngineHost.RunFrames(1);
		Assert.Same(first, Teach.instance.curStep);
		Assert.Same(middle, Tap(area.position));
		Assert.NotNull(UIViewManager.FindPanel("CopySelect"));
		EngineHost.RunFrames(2);
		Assert.True(Teach.instance.isShow);
		Assert.NotSame(first, Teach.instance.curStep);
		Assert.Equal(new List<int> { (int)TutorialType.IsInMainCity }, Teach.instance.curStep.currBefor);
		Assert.Equal(2, DataPort.user.data.teachID);
	}

	[Fact]
	public void GuideOfTheSecondArtifactPointsAtTheArtifactButtonAndEndsAtItsTap()
	{
		// A mission left the player the weak guide 神器2 (mis神器2).
		Assert.True(TestDatabase.Before("{\"user\":{\"uid\":7,\"lv\":20,\"weakID\":" + (int)BtnFuncCellType.mis神器2 + "}}").success);
		// The town's floor buttons with the artifact button.
		GameObject floor = EngineHost.CreateChild(canvas, "FloorBtns", typeof(RectTransform));
		GameObject artifact = Button(floor, "BtnEquip_Click", new Vector2(-250, -580), new Vector2(120, 120));

		// As the mission list does: the guide of the player's weakID is run and shown.
		Assert.True(WeakTip.hasVOToMissionStep());
		EngineHost.RunFrames(2);

		WeakTip tip = WeakTip.instances;
		Assert.IsType<Weak.Step.WeakTip_StMisSuperEquip234>(tip.STEP_VO);
		Assert.Equal("打开神器界面", tip.stepGet.name);
		GameObject finger = Assert.Single(tip.cloneFingers);
		Assert.Same(artifact.transform, finger.transform.parent);
		Assert.True(finger.activeInHierarchy);

		// The tap where the finger points reaches the artifact button and moves the guide on: its one step was the last.
		Assert.Same(artifact, Tap(artifact.transform.position));
		Assert.True(tip.end);
		Assert.Null(tip.stepGet);
		EngineHost.RunFrames(1);
		Assert.Empty(tip.cloneFingers);
		Assert.True(finger == null);
	}
}
