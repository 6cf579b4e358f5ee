// The scenes of the start chain, registered under the names the code loads them by, each built from the
// project's own components as the scene holds them; the serialized fields the scene sets are set here.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(DataConfig.coverName, 0, Cover);
		EngineHost.RegisterScene("scene_open", 1, () =>
		{
			var open = Kit.Obj("SceneOpen");
			var opening = Kit.Add(open, "SceneOpenController", ("uiSliderController", Kit.Add(Kit.Obj("Slider", open), "UISliderController")), ("audioClips", new AudioClip[0]));
			Kit.Tie(((Component)Kit.Get(opening, "btnSkip")).gameObject, opening, "OnClickSkip");
		});
		EngineHost.RegisterScene("Scene_pick_new", 2, PickRole);
		// the towns (scene_<town>) and the town's UI scene "Main": Town.cs
		Town.Register();
		// the farm and the treasure bay: Places.cs
		Places.Register();
		// the battle scenes of the fight/scene bundle (Fight.cs) hold the places the game fights in
		foreach (string fight in new[] { "Scene_Fight_1", "Scene_Fight_tower", "Scene_Fight_pk", "Scene_Fight_3" })
			EngineHost.RegisterScene(fight, -1, Fight.Scene);
	}

	/// <summary>The build's VersionVo (the asset VersionInit holds): the switches of the settings' VersionVo, the others at
	/// their defaults. The tests load the same.</summary>
	public static VersionVo Version()
	{
		var vo = ScriptableObject.CreateInstance<VersionVo>();
		vo.name = "VersionVo";
		foreach (var p in StartSettings.Get("VersionVo").EnumerateObject()) Kit.Set(vo, p.Name, p.Value.GetString());
		return vo;
	}

	/// <summary>The cover scene: version settings, resource update, login and server choice.</summary>
	static void Cover()
	{
		// Singleton's God (the Resources prefab, as Singleton.Instance makes it) on the top canvas, under which TipPort
		// opens the top dialogs (TipDialogTop); God's DontDestroyOnLoad keeps the canvas through the scenes
		var top = Kit.Obj("CanvasTop");
		top.AddComponent<RectTransform>();
		top.AddComponent<Canvas>();
		Object.Instantiate(Resources.Load<GameObject>("God"), top.transform);

		// VersionInit with the build's VersionVo, GameStartConfig with the game version
		var version = Kit.Obj("VersionInit");
		Kit.Add(version, "VersionInit", ("versionVo", Version()));
		Kit.Add(version, "GameStartConfig", ("GameVersion", StartSettings.Get("GameVersion").GetString()));
		Kit.Add(Kit.Obj("Language"), "Language");

		// the platform SDK: VelvaRaSDK beside its SDKConnector
		var sdk = Kit.Obj("VelvaRaSDK");
		Kit.Add(sdk, "com.pelsalio.starsdk.SDKConnector");
		Kit.Add(sdk, "VelvaRaSDK");

		// the resource update: "AssetBundleUpdate" (found by that name) with AssetBundleUpdateC, holding LogoScript and
		// the AssetBundles.AssetBundleUpdate that LogoScript activates
		var update = Kit.Obj("AssetBundleUpdate");
		var abuObj = Kit.Obj("UpdateTesting", update, false);
		var abu = Kit.Add(abuObj, "AssetBundles.AssetBundleUpdate");
		var logo = Kit.Obj("LogoScript", update);
		var logoScript = Kit.Add(logo, "LogoScript", ("abu", abu), ("updateTesting", abu));
		Kit.Add(update, "AssetBundleUpdateC", ("assetBundleUpdate", abu), ("logoScript", logoScript));

		// the cover: Cover on its canvas, the account views it switches, CoverAnimation beside the cover's Animator
		var canvas = Kit.Obj("CoverCanvas");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		var coverObj = Kit.Obj("Cover", canvas);
		var anim = Kit.Obj("CoverAnimation", coverObj);
		var animator = anim.AddComponent<Animator>();
		animator.runtimeAnimatorController = AnimationEvents.CoverController();
		var cells = Kit.Obj("CellServers", coverObj, false);
		Kit.Add(cells, "CellServers", ("cell", Enumerable.Range(0, 2).Select(i => ServerCell(Kit.Obj("CellServer" + i, cells))).ToArray()));
		var accounts = Kit.Obj("DropDownAccount", coverObj).AddComponent<Dropdown>();
		accounts.captionText = Kit.Obj("Label", accounts.gameObject).AddComponent<Text>();
		var cover = Kit.Add(coverObj, "Cover",
			("dropDownAccount", accounts), ("assetBundleUpdate", abu), ("coverAnimator", animator), ("cellServer", cells),
			("lastServerCell", ServerCell(Kit.Obj("LastServer", coverObj))),
			("startServerCell", ServerCell(Kit.Obj("StartServer", coverObj))),
			("inputsLogin", Kit.Many(coverObj, "InputLogin", "UnityEngine.UI.InputField", 2)),
			("inputsRegister", Kit.Many(coverObj, "InputRegister", "UnityEngine.UI.InputField", 4)),
			("inputsForgetPwd", Kit.Many(coverObj, "InputForgetPwd", "UnityEngine.UI.InputField", 4)),
			("inputsRegister2", Kit.Many(coverObj, "InputRegister2", "UnityEngine.UI.InputField", 4)),
			("boundMobileInputs", Kit.Many(coverObj, "InputBoundMobile", "UnityEngine.UI.InputField", 2)));
		Kit.Add(anim, "CoverAnimation", ("cover", cover), ("sceneAnimators", new Animator[0]), ("audioClip", AudioClip.Create("cover", 1, 1, 44100, false)));
		foreach (string view in new[] { "Account.Init", "Account.Login", "Account.Register", "Account.Servers", "Account.Start" })
			Kit.Add(Kit.Obj(view, canvas, false), "UIView");
		// the visitor login of the first view, the start button of the last
		Kit.Tie(Kit.Obj("btnVisitor", canvas.transform.Find("Account.Init").gameObject), cover, "OnClickVisitorLogin");
		Kit.Tie(Kit.Obj("btnStart", canvas.transform.Find("Account.Start").gameObject), cover, "OnClickEnterCurrentZone");
		AddViews(canvas);
	}

	/// <summary>A server entry, with the icons of the two starting roles.</summary>
	static Component ServerCell(GameObject go)
	{
		var cell = Kit.Add(go, "CellServer", ("sprRole", Sprites(2)));
		Kit.Tie(go, cell, "OnClick");
		return cell;
	}

	static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(i => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero)).ToArray();

	/// <summary>Role choice for a new player: the three main roles, their pictures, the name and the start button.</summary>
	static void PickRole()
	{
		var canvas = Kit.Obj("Canvas");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();
		var view = Kit.Obj("ChooseRole", canvas);
		Kit.Add(view, "UIView");
		var sprites = Sprites(3);
		Kit.Add(view, "ChooseRoleController",
			("models", Enumerable.Range(0, 3).Select(i => Kit.Add(Kit.Obj("Model" + i, view), "HeroModel")).ToArray()),
			("spines", Enumerable.Range(0, 3).Select(i => Kit.Obj("Spine" + i, view)).ToArray()),
			("spCareer", sprites), ("spProps", sprites), ("spCareerBg", sprites),
			("animatorUI", Enumerable.Range(0, 2).Select(i => Kit.Obj("AnimatorUI" + i, view).AddComponent<Animator>()).ToArray()),
			("objButtons", Enumerable.Range(0, 3).Select(i => Kit.Obj("Button" + i, view)).ToArray()));
		var pick = view.GetComponent(Kit.Type("ChooseRoleController"));
		Kit.Tie(Kit.Obj("btnChoose", view), pick, "OnClickBtnChoose");
		// the arrows (objButtons): back a role on the first, on to the next on the second
		for (int i = 0; i < 2; i++)
			UnityEditor.Events.UnityEventTools.AddIntPersistentListener(view.transform.Find("Button" + i).gameObject.AddComponent<Button>().onClick,
				(UnityEngine.Events.UnityAction<int>)System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<int>), pick, "OnClickChangeRole"), i == 0 ? -1 : 1);
	}

	/// <summary>The views of a scene are known by name to UIViewManager.</summary>
	static void AddViews(GameObject container)
	{
		var t = Kit.Type("UIViewManager");
		var manager = t?.GetProperty("instance").GetValue(null);
		t?.GetMethod("AddViews").Invoke(manager, new object[] { container });
	}
}
