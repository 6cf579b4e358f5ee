// The scenes of the start chain, registered under the names the code loads them by, each built from the
// project's own components as the scene holds them; the serialized fields the scene sets are set here.
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(DataConfig.coverName, 0, Cover);
	}

	/// <summary>The cover scene: version settings, resource update, login and server choice.</summary>
	static void Cover()
	{
		// VersionInit with the build's VersionVo, GameStartConfig with the game version
		var vo = ScriptableObject.CreateInstance<VersionVo>();
		vo.name = "VersionVo";
		foreach (var p in Program.Settings.GetProperty("VersionVo").EnumerateObject()) Kit.Set(vo, p.Name, p.Value.GetString());
		var version = Kit.Obj("VersionInit");
		Kit.Add(version, "VersionInit", ("versionVo", vo));
		Kit.Add(version, "GameStartConfig", ("GameVersion", Program.Settings.GetProperty("GameVersion").GetString()));
		Kit.Add(Kit.Obj("Language"), "Language");

		// the platform SDK: VelvaRaSDK beside its SDKConnector
		var sdk = Kit.Obj("VelvaRaSDK");
		Kit.Add(sdk, "com.pelsalio.starsdk.SDKConnector");
		Kit.Add(sdk, "VelvaRaSDK");

		// the resource update: AssetBundleUpdateC holding LogoScript and the (inactive) AssetBundleUpdate
		var update = Kit.Obj("AssetBundleUpdateC");
		var abuObj = Kit.Obj("AssetBundleUpdate", update, false);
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
		Kit.Add(cells, "CellServers", ("cell", Enumerable.Range(0, 2).Select(i => Kit.Add(Kit.Obj("CellServer" + i, cells), "CellServer")).ToArray()));
		var cover = Kit.Add(coverObj, "Cover",
			("assetBundleUpdate", abu), ("coverAnimator", animator), ("cellServer", cells),
			("lastServerCell", Kit.Add(Kit.Obj("LastServer", coverObj), "CellServer")),
			("startServerCell", Kit.Add(Kit.Obj("StartServer", coverObj), "CellServer")),
			("inputsLogin", Kit.Many(coverObj, "InputLogin", "UnityEngine.UI.InputField", 2)),
			("inputsRegister", Kit.Many(coverObj, "InputRegister", "UnityEngine.UI.InputField", 4)),
			("inputsForgetPwd", Kit.Many(coverObj, "InputForgetPwd", "UnityEngine.UI.InputField", 4)),
			("inputsRegister2", Kit.Many(coverObj, "InputRegister2", "UnityEngine.UI.InputField", 4)),
			("boundMobileInputs", Kit.Many(coverObj, "InputBoundMobile", "UnityEngine.UI.InputField", 2)));
		Kit.Add(anim, "CoverAnimation", ("cover", cover), ("sceneAnimators", new Animator[0]), ("audioClip", AudioClip.Create("cover", 1, 1, 44100, false)));
		foreach (string view in new[] { "Account.Init", "Account.Login", "Account.Register", "Account.Servers", "Account.Start" })
			Kit.Add(Kit.Obj(view, canvas, false), "UIView");
		AddViews(canvas);
	}

	/// <summary>The views of a scene are known by name to UIViewManager.</summary>
	static void AddViews(GameObject container)
	{
		var t = Kit.Type("UIViewManager");
		var manager = t?.GetProperty("instance").GetValue(null);
		t?.GetMethod("AddViews").Invoke(manager, new object[] { container });
	}
}
