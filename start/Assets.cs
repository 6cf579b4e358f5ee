// The assets the start chain loads by name: Resources prefabs (built from the project's components) and
// the contents of the asset bundles the download server lists (its cdn folder, GameServer.cdn in the
// settings): the platform manifest, the bundle lists, the size and version lists, the database, the
// role models, the maid models, the battle music, the battle's manager and UI, its fight roles and its money icons.
// The scenes are in Scenes.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

static class Assets
{
	public static void Register()
	{
		Prefabs();
		Bundles();
	}

	static void Res(string path, UnityEngine.Object asset) => EngineHost.RegisterResource(path, asset);

	static void Prefabs()
	{
		// DB/DBManager: a DBManager with its SimpleSQL object as a child
		var db = Kit.Prefab("DBManager");
		var sql = EngineHost.CreateChild(db, "SimpleSQL", typeof(SimpleSQL.SimpleSQLManager));
		Kit.Add(db, "DB.DBManager", ("sqlManager", sql.GetComponent<SimpleSQL.SimpleSQLManager>()), ("workingName", "game.bytes"),
			("changeWorkingName", true), ("overwriteIfExists", true));
		Res("DB/DBManager", db);

		// God: the persistent root, with the server clock's timer (TimerGlobal: the heartbeat)
		var god = Kit.Prefab("God");
		Kit.Add(god, "Singleton");
		Kit.Add(god, "TimerGlobal");
		Res("God", god);

		// the grey material of the images shown grey (GrayImage.defaultGray: a hero card not owned ...)
		Res("Materials/DefaultGray", new Material((Shader)null) { name = "DefaultGray" });

		var loader = Kit.Prefab("LoaderUI");
		Kit.Add(loader, "LoaderUI");
		Res("Load/LoaderUI", loader);

		// the waiting overlay of server calls (Loader) and the loading screen between scenes (LoadingBg)
		foreach (string path in new[] { "Load/Loader", "Load/LoaderHant" })
		{
			var wait = Kit.Prefab("Loader");
			Kit.Add(wait, "Loader");
			Res(path, wait);
		}
		var bg = Kit.Prefab("LoadingBg");
		Kit.Add(bg, "UISliderController");
		Kit.Add(bg, "LoadingBgController", ("Progress", bg), ("loadingObj", new Sprite[0]));
		Res("Load/Prefabs/LoadingBg", bg);

		// the download screens of a known player whose bundles changed (UpdateTestingUI.CreateTesting*UI)
		foreach (string screen in new[] { "UpdateTestingStreamingAssetUI", "UpdateTestingNetAssetUI" })
		{
			var ui = Kit.Prefab(screen);
			ui.AddComponent<RectTransform>();
			Kit.Add(ui, "AssetBundles.UpdateTestingUI", ("imgUrl", new string[0]));
			Res("Load/Prefabs/" + screen, ui);
		}
		Res("prefab/CoverWall", Kit.Prefab("CoverWall"));
		if (Kit.Type("GlobalData") is System.Type globalData) Res("Data/GlobalData", ScriptableObject.CreateInstance(globalData));

		foreach (var (path, type) in new[] { ("common/TipSimple", "TipSimple"), ("common/TipDialog_Cover", "TipDialog_Cover"),
			("common/TipDialogTop_Cover", "TipDialogTop_Cover"), ("prefab/AssetBundleResources/TipSys", "TipSys") })
		{
			var tip = Kit.Prefab(type);
			tip.AddComponent<RectTransform>();
			var c = Kit.Add(tip, type);
			// the cover's question: its yes button
			if (type == "TipDialog_Cover") Kit.Tie(((Component)Kit.Get(c, "btnEnter")).gameObject, c, "OnEnter");
			Res(path, tip);
		}
	}

	static string[] BasePets() => Json("town/person").EnumerateArray().Select(e => e.GetString()).ToArray();

	public static GameObject Person(string id)
	{
		var go = Kit.Prefab(id);
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { name = id };
		var body = EngineHost.CreateChild(go, "Body", Kit.Type("DORVILIO.Walk.BodyPart"));
		Kit.Add(go, "PersonModel", ("animator", animator), ("bodyPart", body.GetComponent(Kit.Type("DORVILIO.Walk.BodyPart"))));
		return go;
	}

	/// <summary>A fight role as its prefab holds it: RoleBase (MainRole, that takes the touch controls, for the
	/// player's roles) on a 2D body with its box, its body and hurt triggers and its animated body.</summary>
	static GameObject Role(string name)
	{
		var go = Kit.Prefab(name);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		EngineHost.CreateChild(go, "BodyTrigger", typeof(BoxCollider2D));
		EngineHost.CreateChild(go, "HurtTrigger", typeof(BoxCollider2D));
		EngineHost.CreateChild(go, "Body", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = name };
		Kit.Add(go, BasePets().Any(pet => name.StartsWith(pet + "_")) ? "MainRole" : "RoleBase");
		return go;
	}

	/// <summary>A dropped coin: GoodsController on a 2D body, its sprite on a child.</summary>
	static GameObject Goods(string name)
	{
		var go = Kit.Prefab(name);
		go.AddComponent<Rigidbody2D>();
		Kit.Add(go, "GoodsController");
		return go;
	}

	/// <summary>A battle UI prefab: its component on a RectTransform.</summary>
	static GameObject Ui(string name, string type, params (string, object)[] fields)
	{
		var go = Kit.Prefab(name);
		go.AddComponent<RectTransform>();
		Kit.Add(go, type, fields);
		return go;
	}

	/// <summary>A skill button of the fight UI: its slot and its icon, mask and cooldown text as children.</summary>
	static Component Button(GameObject parent, string name, string type, int slot)
		=> Kit.Add(EngineHost.CreateChild(parent, name, typeof(RectTransform)), type, ("_skillId", slot));

	/// <summary>The marker of enemies outside the screen on one side: its image as a child and its two pictures.</summary>
	static Component Tip(GameObject parent, string name, bool left)
	{
		var go = EngineHost.CreateChild(parent, name, typeof(RectTransform));
		// a sign over the fight, not a button: touches go through it
		EngineHost.CreateChild(go, "Image", typeof(Image)).GetComponent<Image>().raycastTarget = false;
		return Kit.Add(go, "OutsideTip", ("left", left), ("sprite", new[] { Icon("tip"), Icon("boom") }));
	}

	static Sprite Icon(string name)
	{
		var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	static GameObject Sound(string name)
	{
		var go = Kit.Prefab(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	static string Cdn(string file) => Path.Combine(StartSettings.Dir, StartSettings.Get("GameServer").GetProperty("cdn").GetString(), file);
	static JsonElement Json(string file) => JsonDocument.Parse(File.ReadAllText(Cdn(file))).RootElement;
	static void Bundle(string name, params (string asset, UnityEngine.Object value)[] assets)
		=> EngineHost.RegisterAssetBundle(name, assets.Where(a => a.value != null).ToDictionary(a => a.asset, a => a.value));
	static TextAsset Text(string name, string text) => new TextAsset(text) { name = name };

	static void Bundles()
	{
		// the platform bundle's manifest: every bundle with its dependencies and hash
		string platform = AssetBundles.Utility.GetPlatformName();
		var deps = new Dictionary<string, string[]>();
		var hashes = new Dictionary<string, Hash128>();
		foreach (var b in Json(platform).EnumerateObject())
		{
			deps[b.Name] = b.Value.GetProperty("deps").EnumerateArray().Select(d => d.GetString()).ToArray();
			hashes[b.Name] = Hash128.Parse(b.Value.GetProperty("hash").GetString());
		}
		Bundle(platform, ("AssetBundleManifest", EngineHost.CreateManifest(deps, hashes)));

		// the bundle lists ("InitAsset", "0", "1") and the size and version lists, as the download holds them
		var lists = Json("bundlerequestlist").EnumerateArray().Select(e =>
		{
			var l = ScriptableObject.CreateInstance<AssetBundles.BundleRequestListScriptableObject>();
			l.name = e.GetProperty("key").GetString();
			l.BundleListInfos = new AssetBundles.BundleRequestListScriptableObject.BundleListInfo { key = l.name, bundles = e.GetProperty("bundles").EnumerateArray().Select(x => x.GetString()).ToArray() };
			return (l.name, (UnityEngine.Object)l);
		}).ToArray();
		Bundle("bundlerequestlist", lists);
		Bundle("assetbundleinfo", ("assetbundleinfo", Text("assetbundleinfo", File.ReadAllText(Cdn("assetbundleinfo")))));
		Bundle("newversionlist", ("newversionlist", Text("newversionlist", File.ReadAllText(Cdn("newversionlist")))));

		// the database the db bundle holds as "_db", made from the project's SQL
		Bundle("db", ("_db", new TextAsset(GameDatabase.Build(StartSettings.Project("001_Battle/db/base.sql"))) { name = "_db" }));
		Bundle("shadervariant");

		// town/person: the role models (PersonModel with its Animator and body parts) by their urlSwf; audio/role: their sounds
		Bundle("town/person", BasePets().Select(id => (id, (UnityEngine.Object)Person(id))).ToArray());
		// town/ui (the panel table, Panels.cs) and town/personwalk: Town.cs; town/personmaid: the maid models of the database's maids
		Town.Bundles(BasePets());
		Maids();
		Bundle("audio/role");
		Battle();
	}

	/// <summary>town/personmaid (Town.Maids): the models of base_maid's resNames in the game database the db bundle holds.</summary>
	public static void Maids()
	{
		var db = AssetBundle.LoadFromFile("db");
		byte[] bytes = db.LoadAsset<TextAsset>("_db").bytes;
		db.Unload(false);
		Town.Maids(GameDatabase.Column(bytes, "SELECT resName FROM base_maid"));
	}

	/// <summary>What a battle loads: the load screens, the battle music, the battle's manager and UI, its scenes, fight roles and money icons.</summary>
	public static void Battle()
	{
		// loadmanager/resources: the progress screens LoadManager shows for scene loads and for resource loads (Places.cs)
		Places.LoadScreens();
		// audionolang/ui: the battle music (FightSoundManager: "Bgm" and the stage's part), each an AudioSource
		Bundle("audionolang/ui", Json("audionolang/ui").EnumerateArray().Select(e => (e.GetString(), (UnityEngine.Object)Sound(e.GetString()))).ToArray());

		// fight/ui: the battle's InGameManager; fight/scene: the battle scenes (Scenes.cs)
		var igm = Kit.Prefab("InGameManager");
		// the battle manager's prefab: the skill tip and black screen effects beside it, its resource loader as a child
		Kit.Add(igm, "SkillStartTip");
		Kit.Add(igm, "BlackScene");
		var igmUpdate = EngineHost.CreateChild(igm, "AssetBundleUpdate");
		// the fight's camera with its CameraManager and the FightEntrance that holds it
		var entrance = EngineHost.CreateChild(igm, "FightEntrance", typeof(Camera));
		entrance.tag = "MainCamera";
		Kit.Add(entrance, "CameraManager");
		// the battle's UI: the stage's top bar and the fight clock with its Animator
		var fightUI = EngineHost.CreateChild(igm, "FightUI", typeof(RectTransform), typeof(Canvas));
		fightUI.tag = "FightUI";
		// the container of the head bars and hurt numbers
		EngineHost.CreateChild(fightUI, "Container").tag = "container";
		var clock = EngineHost.CreateChild(fightUI, "FightTime", typeof(Animator));
		// the skill buttons (the slots of GameInfo.uiSkills, the special skill and the mount) and the change-play bar with its own mount button
		var skills = Enumerable.Range(0, 3).Select(i => Button(fightUI, "Skill" + (i + 1), "UISkillButton", i)).ToArray();
		var changePlay = EngineHost.CreateChild(fightUI, "ChangePlayUI", typeof(RectTransform));
		Kit.Add(changePlay, "ChangePlay.ChangeBottomUI", ("cells", Kit.Add(EngineHost.CreateChild(changePlay, "RoleCell", typeof(RectTransform)), "ChangePlay.RoleCell")),
			("uiRide", Button(changePlay, "Ride", "UIRideButton", -2)));
		// the banners of the roles' bonds (RestraintUI)
		Kit.Add(fightUI, "RestraintUI");
		var ui = Kit.Add(fightUI, "FightUI", ("topCopy", Kit.Add(EngineHost.CreateChild(fightUI, "TopCopy"), "FightCopyTopUI")),
			("time", Kit.Add(clock, "FightTime")), ("uiSkills", skills), ("_uiAoyi", Button(fightUI, "Aoyi", "UIAoyiButton", -1)),
			("uiRide", Button(fightUI, "Ride", "UIRideButton", -2)), ("changePlayUI", changePlay),
			("enemyTipLeft", Tip(fightUI, "EnemyTipLeft", true)), ("enemyTipRight", Tip(fightUI, "EnemyTipRight", false)));
		Tutorial.FightUI(fightUI);
		Kit.Add(igm, "Battle.InGameManager", ("assetBundleUpdate", Kit.Add(igmUpdate, "AssetBundles.AssetBundleUpdate")),
			("fightEntrance", Kit.Add(entrance, "FightEntrance", ("fightUI", ui))));
		// with the hurt numbers and the head bars of enemies and roles
		Bundle("fight/ui", ("InGameManager", igm), ("hurtnumber", Ui("hurtnumber", "HurtNumber")),
			("enenyblood", Ui("enenyblood", "BloodTrack", ("CareerArray", new Sprite[0]), ("_sprite", new Sprite[0]))),
			("roleblood", Ui("roleblood", "BloodTrack", ("CareerArray", new Sprite[0]), ("_sprite", new Sprite[0]))));
		Bundle("fight/scene");
		// fight/role: the fight roles by their names (urlSwf and phase) and the "_Preparation" object shown while they load
		Bundle("fight/role", Json("fight/role").EnumerateArray().Select(e => e.GetString())
			.Select(n => (n, (UnityEngine.Object)(n == "_Preparation" ? Kit.Prefab(n) : n == "goodscontroller" ? Goods(n) : Role(n)))).ToArray());
		// icon/money: the sprites of the money a fight drops
		Bundle("icon/money", Json("icon/money").EnumerateArray().Select(e => (e.GetString(), (UnityEngine.Object)Icon(e.GetString()))).ToArray());
	}
}
