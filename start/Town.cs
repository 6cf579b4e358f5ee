// The town as the start registers it: the town scenes (scene_<n>: ControllerScene, which tells the server the
// town and its room, and LocalRoleCreater, which places the player's walking role at its born place under the
// town's camera), the town's UI scene "Main" (UIController with its canvases, MainController with its
// containers and floor buttons) and the town's bundle assets: town/ui (Panels' table, with the item cell CommonCell,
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
	static int step;
	static bool heartbeat;
	const string Heartbeat = "Main.socket_hold_link";

	/// <summary>The next step the town has come to, once each, in order: MainController.Awake and Start ran to
	/// their end; the player's role stands in the town; the panel the town opens by itself on its first load is
	/// shown and no call waits for its answer; the heartbeat went out on its timer (every 100 s of server time).
	/// Null while the town is on its way to the next one.</summary>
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
				if (heartbeat) next = "the heartbeat " + Heartbeat + " went out on its timer (it asks for no answer)";
				break;
		}
		if (next == null) return null;
		Steps += (step++ > 0 ? "; " : string.Empty) + next;
		Reached = step == 4;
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
		EngineHost.RegisterAssetBundle("town/personwalk", roles.ToDictionary(id => id, id => (Object)Walker(id)));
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

	/// <summary>A town: its camera, ControllerScene and LocalRoleCreater with the born place, the place after a
	/// fight, the other players' holder and the camera that follows the role.</summary>
	static void Scene(string name)
	{
		Entered = true;
		var camera = Kit.Obj("Camera");
		camera.tag = "MainCamera";
		var cam = camera.AddComponent<Camera>();
		Kit.Add(Kit.Obj("ControllerScene"), "ControllerScene", ("curScene", name), ("camera", cam));
		var roles = Kit.Obj("Roles");
		var born = Kit.Add(Kit.Obj("Born", roles), "DORVILIO.Walk.RoleBorn");
		Kit.Add(roles, "DORVILIO.Walk.LocalRoleCreater",
			("cameraController", Kit.Add(camera, "DORVILIO.Walk.CameraFollow")), ("mainCamera", cam), ("defaultPos", born),
			("remoteCreater", Kit.Add(Kit.Obj("Remotes"), "DORVILIO.Walk.RemoteRoleCreater")), ("npcCtrl", new Component[0]));
	}

	/// <summary>The town's UI scene: UIController with the main and front canvases and the UI camera, MainController
	/// with its containers and the four floor buttons.</summary>
	static void UI()
	{
		var canvas = Kit.Obj("Canvas");
		canvas.AddComponent<RectTransform>();
		var main = canvas.AddComponent<Canvas>();
		var front = Kit.Obj("CanvasFront");
		front.tag = "CanvasFront";
		front.AddComponent<RectTransform>();
		Kit.Add(canvas, "UIController", ("canvasMain", main), ("canvasFront", front.AddComponent<Canvas>()));
		var town = Kit.Obj("Main", canvas);
		var tabs = Enumerable.Range(0, 4).Select(i => Kit.Obj("Tab" + i, town).AddComponent<Button>()).ToArray();
		var controller = (MainController)Kit.Add(town, "MainController", ("tabBtns", tabs),
			("iconArr", new[] { Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero) }));
		// each floor button opens its panel (artifact, quests, the role, the heroes) through OnClickFloorBtn, as the scene ties it
		foreach (Button tab in tabs)
			UnityEditor.Events.UnityEventTools.AddObjectPersistentListener<Button>(tab.onClick, controller.OnClickFloorBtn, tab);
	}
}
