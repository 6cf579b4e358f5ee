// The town as the start registers it: the town scenes (scene_<n>: ControllerScene, which tells the server the
// town and its room, and LocalRoleCreater, which places the player's walking role at its born place under the
// town's camera; scene_1 with the NPC of the first main mission), the town's UI scene "Main" (UIController with
// its canvases, taking taps; MainController with its containers, the main mission's button where the town's
// teaching points at it and the floor buttons, each tied to its handler; the top bar MainTop with its stamina
// "+") and the town's bundle assets: town/ui (Panels' table, with the item cell CommonCell,
// the auto-walk mark fx_Auto, the scrolling news line Note and the notice panel NoticeAct, which the town opens by
// itself on its first load after login) and town/personwalk (the walking role models by their urlSwf). Art is blank.
// What the town has come to as it loads is told step by step (Next), for the start's Watch.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Town
{
	/// <summary>Set when a town scene begins to load.</summary>
	public static bool Entered;
	/// <summary>Set once the town has come to each of its steps (Next).</summary>
	public static bool Reached;
	public static string Steps = string.Empty;
	/// <summary>The town's teaching that the start's player does: the first main mission's (teach id 3), and its steps
	/// shown so far (Tutorial.cs).</summary>
	public const int Teaching = 3;
	public static string TeachingSteps = string.Empty;
	static int step;
	static bool heartbeat;
	const string Heartbeat = "Main.socket_hold_link";

	/// <summary>The next step the town has come to, once each, in order: MainController.Awake and Start ran to
	/// their end; the player's role stands in the town; the panel the town opens by itself on its first load is
	/// shown and no call waits for its answer; the teaching of the first main mission is past (teach id 3: for a new
	/// player done by the start's player, Tutorial.cs) and no call waits; the heartbeat went out on its timer (every
	/// 100 s of server time). Null while the town is on its way to the next one.</summary>
	public static string Next()
	{
		if (!Entered || Reached) return null;
		// the last call made (SocketServer.Call keeps its name until the next one), gone out once the link's
		// queue of frames to send is empty
		heartbeat |= (string)typeof(Server.SocketServer).GetField("currentCallingAPI", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) == Heartbeat
			&& Server.Net.NetChannels.link.outMessages.size == 0;
		string next = null;
		switch (step)
		{
			case 0:
				if (MainController.instance != null && (bool)Kit.Get(MainController.instance, "started"))
					next = "MainController.Awake and Start ran to their end";
				break;
			case 1:
				if (DORVILIO.Walk.LocalRoleCreater.singleton != null && Kit.Get(DORVILIO.Walk.LocalRoleCreater.singleton, "userRole") is PersonModel role)
					next = "the role " + DataPort.user.data.name + " stands in " + ControllerScene.curSceneType + " at " + role.transform.position;
				break;
			case 2:
				string panel = new[] { "NoticeAct", "Activity", "SignMthPanel" }.FirstOrDefault(v => UIViewManager.FindPanel(v)?.IsShow == true);
				if (!Port_sign.isLand && Server.SocketServer.getCurrentAPI() == string.Empty)
					next = panel == null ? "no panel to open by itself on this load" : "the panel " + panel + " opened by itself; no call waits for its answer";
				break;
			case 3:
				if (DataPort.user.data.teachID > Teaching && Server.SocketServer.getCurrentAPI() == string.Empty)
					next = TeachingSteps.Length > 0 ? "the town's teaching done (" + TeachingSteps + "; the role walked to "
						+ ((Component)Kit.Get(DORVILIO.Walk.LocalRoleCreater.singleton, "userRole")).transform.position + "), teach id " + DataPort.user.data.teachID
						: "the town's teaching of the first main mission is past, teach id " + DataPort.user.data.teachID;
				break;
			case 4:
				if (heartbeat) next = "the heartbeat " + Heartbeat + " went out on its timer (it asks for no answer)";
				break;
		}
		if (next == null) return null;
		Steps += (step++ > 0 ? "; " : string.Empty) + next;
		Reached = step == 5;
		return next;
	}

	public static void Register()
	{
		EngineHost.RegisterScene("Main", 3, UI);
		for (int town = 1; town <= 10; town++)
		{
			string name = "scene_" + town;
			EngineHost.RegisterScene(name, 3 + town, () => Scene(name));
		}
	}

	/// <summary>The town's bundles: town/ui is the panel table's (Panels: the item cell, the auto-walk mark, the notice
	/// panel and the scrolling news line among its rows); town/personwalk holds the walking role of each urlSwf of roles.</summary>
	public static void Bundles(string[] roles)
	{
		Panels.Register();
		// the NPC talk's button (accept, claim ...) at the bottom, where the town's teaching points at it in its last step
		var bundle = AssetBundle.LoadFromFile(UIViewName.BUNDLE_DIR);
		var talk = bundle.LoadAsset<GameObject>("NpcTalkV2");
		bundle.Unload(false);
		if (talk != null && Kit.Get(talk.GetComponentInChildren(Kit.Type("NpcTalkEndCell"), true), "btn_Go") is Button button)
		{
			var at = button.GetComponent<RectTransform>() ?? button.gameObject.AddComponent<RectTransform>();
			at.anchoredPosition = new Vector2(0f, -560f);
			at.sizeDelta = new Vector2(200f, 66f);
			if (button.GetComponent<Graphic>() == null) button.gameObject.AddComponent<Image>();
		}
		EngineHost.RegisterAssetBundle("town/personwalk", roles.ToDictionary(id => id, id => (Object)Walker(id)));
	}

	/// <summary>town/personmaid: the maid models by their resName (base_maid: Assets.Maids), which the maid panel shows: MaidPrefabScript with
	/// its Live2D proxy, which names no model file (blank art).</summary>
	public static void Maids(string[] names)
	{
		EngineHost.RegisterAssetBundle("town/personmaid", names.ToDictionary(name => name, name =>
		{
			var go = Kit.Prefab(name);
			Kit.Add(go, "MaidPrefabScript", ("proxy", Kit.Add(go, "LAppModelProxy")));
			return (Object)go;
		}));
	}

	/// <summary>A walking role: PersonModel with its Animator, body parts, nav agent and NavMove; its name tag,
	/// title and the auto-walk mark's place are children.</summary>
	static GameObject Walker(string id)
	{
		var go = Kit.Prefab(id);
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { name = id };
		var agent = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
		var body = EngineHost.CreateChild(go, "Body", Kit.Type("DORVILIO.Walk.BodyPart"));
		Kit.Add(go, "PersonModel", ("animator", animator), ("agent", agent), ("bodyPart", body.GetComponent(Kit.Type("DORVILIO.Walk.BodyPart"))));
		Kit.Add(go, "DORVILIO.Walk.NavMove", ("agent", agent));
		return go;
	}

	/// <summary>A town: its walk (Walk) with the town's NPCs (scene_1: nid 1, the first main mission's, a few steps
	/// from the born place, talked to at its own place).</summary>
	static void Scene(string name)
	{
		Entered = true;
		var npcs = new List<Component>();
		if (name == "scene_1")
		{
			var npc = Kit.Obj("Npc1");
			npc.transform.position = new Vector3(8f, 0f, 0f);
			npcs.Add(Kit.Add(npc, "DORVILIO.Walk.NPCCtrl", ("npc_name", "1"), ("ani_action", new[] { "Idle" }), ("timeRange", new Vector2(5f, 10f))));
		}
		Walk(name, npcs.ToArray());
	}

	/// <summary>A place the player's role walks in (a town, the treasure bay): its camera, ControllerScene (curScene) and
	/// LocalRoleCreater with the born place, the place after a fight, the other players' holder, the camera that
	/// follows the role and the place's NPCs; the camera.</summary>
	public static Camera Walk(string curScene, Component[] npcs)
	{
		var camera = Kit.Obj("Camera");
		camera.tag = "MainCamera";
		var cam = camera.AddComponent<Camera>();
		Kit.Add(Kit.Obj("ControllerScene"), "ControllerScene", ("curScene", curScene), ("camera", cam));
		var roles = Kit.Obj("Roles");
		var born = Kit.Add(Kit.Obj("Born", roles), "DORVILIO.Walk.RoleBorn");
		Kit.Add(roles, "DORVILIO.Walk.LocalRoleCreater",
			("cameraController", Kit.Add(camera, "DORVILIO.Walk.CameraFollow")), ("mainCamera", cam), ("defaultPos", born),
			("remoteCreater", Kit.Add(Kit.Obj("Remotes"), "DORVILIO.Walk.RemoteRoleCreater")), ("npcCtrl", npcs));
		return cam;
	}

	/// <summary>The town's UI scene: UIController with the main and front canvases (the main one taking taps), the tips' canvas, the UI
	/// camera, MainController with its containers, the main mission's button in the middle at the bottom (where the
	/// town's teaching points) and the four floor buttons beside it, and the top bar (MainTop) with the stamina "+".</summary>
	static void UI()
	{
		var canvas = Kit.Obj("Canvas");
		canvas.AddComponent<RectTransform>();
		var main = canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		// the tips' canvas (DataPort.tip finds it by its tag), apart from UIController's front canvas of the popups
		// (TipBuyAction, VIP ...), which a tip shown beside them would hide
		var tips = Kit.Obj("CanvasFront");
		tips.tag = "CanvasFront";
		tips.AddComponent<RectTransform>();
		tips.AddComponent<Canvas>();
		var front = Kit.Obj("Front");
		front.AddComponent<RectTransform>();
		Kit.Add(canvas, "UIController", ("canvasMain", main), ("canvasFront", front.AddComponent<Canvas>()));
		var town = Kit.Obj("Main", canvas);
		var tabs = Enumerable.Range(0, 4).Select(i => Spot(town, "Tab" + i, new Vector2(i < 2 ? -270 + 120 * i : 150 + 120 * (i - 2), -590f), new Vector2(100f, 100f))).ToArray();
		var mission = Spot(town, "btnMission", new Vector2(-2.8f, -565f), new Vector2(144f, 128f));
		var controller = Kit.Add(town, "MainController", ("tabBtns", tabs), ("btnMission", mission.gameObject),
			("iconArr", new[] { Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero) }));
		foreach (var tab in tabs) Kit.Tie(tab.gameObject, controller, "OnClickFloorBtn");
		Kit.Tie(mission.gameObject, controller, "OnClickMainMission");
		// the town's top bar (the farm's own, m_TopBarPanel, is another)
		var bar = Kit.Obj("MainTop", town);
		var top = Kit.Add(bar, "MainTop", ("img_exp", Kit.Add(Kit.Obj("img_exp", bar), "UISliderController")), ("redNode", Kit.Add(Kit.Obj("redNode", bar), "RedNode")));
		Kit.Tie(Spot(bar, "ClickAddAction", new Vector2(-200f, 600f), new Vector2(60f, 60f)).gameObject, top, "ClickAddAction");
		// the farm's button and menu (Places.cs)
		Places.TownUI(controller);
	}

	/// <summary>A button of the town's UI at its place (anchored to the middle of the screen), of its size.</summary>
	static Button Spot(GameObject parent, string name, Vector2 at, Vector2 size)
	{
		var t = (RectTransform)EngineHost.CreateChild(parent, name, typeof(RectTransform)).transform;
		t.anchoredPosition = at;
		t.sizeDelta = size;
		t.gameObject.AddComponent<Image>();
		return t.gameObject.AddComponent<Button>();
	}
}
