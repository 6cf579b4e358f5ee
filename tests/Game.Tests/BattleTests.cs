// The battle through the program's own code on the engine stand-in's frames: the state machine that
// InGameManager builds, and a buff that a role's BuffController takes, applies and ends after its time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Battle;
using Battle.Buff;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BattleTests : System.IDisposable
{
	public BattleTests()
	{
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		SingletonInstance.SetValue(null, null);
	}

	static readonly FieldInfo SingletonInstance = typeof(M.BaseISingleton<InGameManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);

	// What a field of a prefab holds when the builder sets none: engine and UI parts are children of
	// their type, named after the field (as start/Kit.cs fills them).
	static Component Add(GameObject go, System.Type type, params (string field, object value)[] fields)
	{
		Component c = go.GetComponent(type) ?? go.AddComponent(type);
		foreach (var (name, value) in fields)
			Field(type, name).SetValue(c, value);
		for (System.Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(GameObject)) f.SetValue(c, EngineHost.CreateChild(go, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != type.Assembly && !f.FieldType.IsAbstract)
				{
					GameObject child = EngineHost.CreateChild(go, f.Name);
					f.SetValue(c, f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform) ? child.transform : child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType));
				}
			}
		return c;
	}

	static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component => (T)Add(go, typeof(T), fields);

	static FieldInfo Field(System.Type type, string name)
	{
		for (System.Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new System.MissingFieldException(type.Name, name);
	}

	static GameObject Ui(string name, params System.Type[] types) => EngineHost.CreatePrefab(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());

	static Sprite Picture(string name)
	{
		Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	// A fight role as its prefab holds it: RoleBase on a 2D body with its box, triggers and animated body.
	static GameObject FightRole(string name)
	{
		GameObject go = EngineHost.CreatePrefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D));
		EngineHost.CreateChild(go, "BodyTrigger", typeof(BoxCollider2D));
		EngineHost.CreateChild(go, "HurtTrigger", typeof(BoxCollider2D));
		EngineHost.CreateChild(go, "Body", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = name };
		go.AddComponent<RoleBase>();
		return go;
	}

	static Component Button<T>(GameObject parent, string name, int slot) where T : UISkillButton
		=> Add<T>(EngineHost.CreateChild(parent, name, typeof(RectTransform)), ("_skillId", slot));

	static Component Tip(GameObject parent, string name, bool left)
	{
		GameObject go = EngineHost.CreateChild(parent, name, typeof(RectTransform));
		EngineHost.CreateChild(go, "Image", typeof(UnityEngine.UI.Image));
		return Add<OutsideTip>(go, ("left", left), ("sprite", new[] { Picture("tip"), Picture("boom") }));
	}

	// The battle manager's prefab (fight/ui "InGameManager"): the skill tip and black screen beside it, its
	// resource loader, the fight's camera with CameraManager and FightEntrance, and the fight UI.
	static GameObject ManagerPrefab()
	{
		GameObject igm = EngineHost.CreatePrefab("InGameManager");
		Add<SkillStartTip>(igm);
		Add<BlackScene>(igm);
		var update = EngineHost.CreateChild(igm, "AssetBundleUpdate").AddComponent<AssetBundles.AssetBundleUpdate>();
		GameObject entrance = EngineHost.CreateChild(igm, "FightEntrance", typeof(Camera));
		entrance.tag = "MainCamera";
		Add<CameraManager>(entrance);
		GameObject fightUI = EngineHost.CreateChild(igm, "FightUI", typeof(RectTransform), typeof(Canvas));
		fightUI.tag = "FightUI";
		EngineHost.CreateChild(fightUI, "Container").tag = "container";
		GameObject changePlay = EngineHost.CreateChild(fightUI, "ChangePlayUI", typeof(RectTransform));
		Add<ChangePlay.ChangeBottomUI>(changePlay, ("cells", Add<ChangePlay.RoleCell>(EngineHost.CreateChild(changePlay, "RoleCell", typeof(RectTransform)))),
			("uiRide", Button<UIRideButton>(changePlay, "Ride", -2)));
		Add<RestraintUI>(fightUI);
		var ui = Add<FightUI>(fightUI, ("topCopy", Add<FightCopyTopUI>(EngineHost.CreateChild(fightUI, "TopCopy"))),
			("time", Add<FightTime>(EngineHost.CreateChild(fightUI, "FightTime", typeof(Animator)))),
			("uiSkills", Enumerable.Range(0, 3).Select(i => (UISkillButton)Button<UISkillButton>(fightUI, "Skill" + (i + 1), i)).ToArray()),
			("_uiAoyi", Button<UIAoyiButton>(fightUI, "Aoyi", -1)), ("uiRide", Button<UIRideButton>(fightUI, "Ride", -2)), ("changePlayUI", changePlay),
			("enemyTipLeft", Tip(fightUI, "EnemyTipLeft", true)), ("enemyTipRight", Tip(fightUI, "EnemyTipRight", false)));
		Add<InGameManager>(igm, ("assetBundleUpdate", update), ("fightEntrance", Add<FightEntrance>(entrance, ("fightUI", ui))));
		return igm;
	}

	[Fact]
	public void InGameManager_steps_from_Initialize_through_its_states()
	{
		// The game database with the main role and the first stage it fights (base.sql), and the cover's
		// version settings and game version.
		var dbObject = TestDatabase.Open();
		var version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = ScriptableObject.CreateInstance<VersionVo>();
		version.SetActive(true);
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		// What the cover's update left (JobsStartTests runs it against the server): the cdn's manifest and
		// bundle sizes read, every bundle of it in the cache, the bundle lists read (none for "FightAsset").
		var deps = new Dictionary<string, string[]>();
		var hashes = new Dictionary<string, Hash128>();
		foreach (var b in System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/Android"))).AsObject())
		{
			deps[b.Key] = new string[0];
			hashes[b.Key] = Hash128.Parse((string)b.Value["hash"]);
		}
		AssetBundles.AssetBundleManager.AssetBundleManifestObject = EngineHost.CreateManifest(deps, hashes);
		var bundles = AssetBundles.AssetBundleManager.CreateInstance();
		foreach (string name in hashes.Keys)
			bundles.SetAssetCaching(name);
		FieldInfo sizes = typeof(AssetBundles.AssetBundleUpdate).GetField("assetSizeDict", BindingFlags.NonPublic | BindingFlags.Static);
		object wasSizes = sizes.GetValue(null);
		sizes.SetValue(null, System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/assetbundleinfo"))));
		AssetBundles.AssetBundleUpdate.BundleRequestList = new AssetBundles.BundleRequestListScriptableObject[0];
		PropertyInfo initialized = typeof(AssetBundles.AssetBundleUpdate).GetProperty("IsInitialize");
		object wasInitialized = initialized.GetValue(null);
		initialized.SetValue(null, true);
		bool editorTest = InGameManager._EditorTest, demo = FightStartType.demo;
		try
		{
			// The bundle assets the battle's loading takes: the fight roles of the main role (1001, phase 1) and
			// of the stage's enemy (101), the object shown while they load, the dropped coin and the money
			// icons, the hurt numbers and the head bars.
			var coin = EngineHost.CreatePrefab("goodscontroller", typeof(Rigidbody2D));
			Add<GoodsController>(coin);
			EngineHost.RegisterAssetBundle("fight/role", new Dictionary<string, Object> { { "_Preparation", EngineHost.CreatePrefab("_Preparation") },
				{ "1001_1", FightRole("1001_1") }, { "101", FightRole("101") }, { "goodscontroller", coin } });
			EngineHost.RegisterAssetBundle("icon/money", new[] { "gold", "badge", "spar" }.ToDictionary(n => n, n => (Object)Picture(n)));
			var hurt = Ui("hurtnumber");
			Add<HurtNumber>(hurt);
			var bars = new[] { "enenyblood", "roleblood" }.ToDictionary(n => n, n => { var b = Ui(n); Add<BloodTrack>(b, ("CareerArray", new Sprite[0]), ("_sprite", new Sprite[0])); return (Object)b; });
			bars["hurtnumber"] = hurt;
			EngineHost.RegisterAssetBundle("fight/ui", bars);
			// The battle music the cdn lists (audionolang/ui), each an AudioSource.
			EngineHost.RegisterAssetBundle("audionolang/ui", System.Text.Json.JsonSerializer.Deserialize<string[]>(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/audionolang/ui")))
				.ToDictionary(n => n, n => (Object)EngineHost.CreatePrefab(n, typeof(AudioSource))));
			// The battle scene's walls, background and the place of dropped goods, found by their tags.
			foreach (string tag in new[] { "WallL", "WallR", "FightBg", "GoodsContent" })
				new GameObject(tag).tag = tag;

			// The fight: the first stage's waves with the main role, set up by the program's own demo start
			// (DemoInit: GameInfo prepares the fight; a demo's first fight loads no manager itself), and the
			// load screen.
			InGameManager._EditorTest = false;
			FightStartType.demo = true;
			Add<DemoInit>(new GameObject("DemoInit"), ("scene", string.Empty), ("fightLastEnemys", string.Empty),
				("fightWave", DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=1011", string.Empty).data),
				("role", new[] { new DemoInitVo { id = 1001, grow = 0 } }), ("enemy", new DemoInitVo[0])).Init();
			var screen = EngineHost.CreatePrefab("LoadScene", typeof(UISliderController));
			Add<LoadProgressUI>(screen, ("Progress", screen.GetComponent<UISliderController>()), ("loadingObj", new Sprite[0]), ("defaultImgUrl", new string[0]));
			InGameManager.loadProgressUI = Object.Instantiate(screen).GetComponent<LoadProgressUI>();
			InGameManager.loadProgressUI.Begin();
			InGameManager.loadProgressInfo = InGameManager.loadProgressUI.AddHandle(LoadingProgressInfo.ProgressType.LoadAssets, null, null, 100);

			// The manager from its prefab, initialised as LoadInGameManager does; from there only frames pass.
			Object.Instantiate(ManagerPrefab());
			InGameManager manager = InGameManager.I;
			manager.Initialize(null);
			var states = new List<InGameManager.State> { manager.m_StateManager.CurrentStateNo };
			Assert.True(EngineHost.RunUntil(() =>
			{
				if (states[states.Count - 1] != manager.m_StateManager.CurrentStateNo)
					states.Add(manager.m_StateManager.CurrentStateNo);
				return manager.m_StateManager.CurrentStateNo == InGameManager.State.START;
			}, 30f), "stopped in " + manager.m_StateManager.CurrentStateNo);
			Assert.Equal(new[] { InGameManager.State.INITIALIZE, InGameManager.State.NORMALBATTLE, InGameManager.State.START }, states);
			Assert.True(manager.GetComponent<State_InGame_Start>().enabled);
			Assert.False(manager.GetComponent<State_InGame_Initialize>().enabled);
			Assert.False(manager.GetComponent<State_InGame_NormalBattle>().enabled);
			// The main role and the stage's enemy stand on their sides.
			Assert.Equal("1001_1", FightEntrance.MainPlayer.Data.name);
			Assert.Contains(GameInfo.OpponentStageObjects.RoleList, r => r.Data.name == "101");
			Assert.True(GameInfo.isStartFight);
		}
		finally
		{
			InGameManager._EditorTest = editorTest;
			FightStartType.demo = demo;
			InGameManager.loadProgressUI = null;
			InGameManager.loadProgressInfo = null;
			initialized.SetValue(null, wasInitialized);
			AssetBundles.AssetBundleUpdate.BundleRequestList = null;
			sizes.SetValue(null, wasSizes);
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
			foreach (string loads in new[] { "AssetOperationLoad", "groupAssetOperationLoad" })
				((System.Collections.IDictionary)typeof(LoadManager).GetField(loads, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			TestDatabase.Close(dbObject);
			DataPort.Reset();
		}
	}

	static string Root(string file)
	{
		for (var dir = new System.IO.DirectoryInfo(System.AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, file)))
				return System.IO.Path.Combine(dir.FullName, file);
		throw new System.IO.FileNotFoundException(file);
	}

	static RoleBase MakeRole()
	{
		// The main camera and the parts that RoleBase.Awake looks for: its body and hurt triggers
		// and its rigidbody.
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var go = new GameObject("Role", typeof(Rigidbody2D), typeof(BoxCollider2D));
		new GameObject("BodyTrigger", typeof(BoxCollider2D)).transform.SetParent(go.transform);
		new GameObject("HurtTrigger", typeof(BoxCollider2D)).transform.SetParent(go.transform);
		new GameObject("Body", typeof(Animator)).transform.SetParent(go.transform);
		var role = go.AddComponent<RoleBase>();
		role.SetTag("Enemy");
		return role;
	}

	static User_skill_buff SkillBuff(int id, BaseBuff.BuffType type, float seconds)
	{
		var buff = new User_skill_buff(1, id);
		buff.BaseSkillBuff = new Base_skill_buff { id = id, type = (int)type, state = 1, data = "{}" };
		buff.Duration = seconds;
		return buff;
	}

	[Fact]
	public void Buff_applies_its_effect_and_ends_after_its_time()
	{
		RoleBase role = MakeRole();
		BuffController controller = role.m_buffController;
		Assert.NotNull(controller);

		BaseBuff.BaseBuffData data = controller.AddBuff(1, role, SkillBuff(7001, BaseBuff.BuffType.Silence, 1f), null, null);

		Assert.IsType<SilenceBuffData>(data);
		Assert.Equal(1f, data.duration);
		Assert.True(controller.isSilence);
		Assert.True(role.realSilence);
		var silence = role.GetComponent<SilenceBuff>();
		Assert.NotNull(silence);
		Assert.Contains(silence, controller.buffs);

		// Half of its time (30 frames of 1/60 s): the silence holds, step after step.
		EngineHost.RunFrames(30);
		Assert.True(controller.isSilence);
		Assert.True(data.currentTime > 0f && data.currentTime < 1f);

		// Past its time: the buff is gone and so is its effect.
		EngineHost.RunUntil(() => controller.buffs.Count == 0, 2f);
		EngineHost.Step(0.1f);
		Assert.Empty(controller.buffs);
		Assert.False(controller.isSilence);
		Assert.Null(role.GetComponent<SilenceBuff>());
	}

	[Fact]
	public void Buff_added_again_refreshes_its_time()
	{
		RoleBase role = MakeRole();
		BuffController controller = role.m_buffController;
		User_skill_buff skillBuff = SkillBuff(7002, BaseBuff.BuffType.Silence, 1f);

		BaseBuff.BaseBuffData first = controller.AddBuff(1, role, skillBuff, null, null);
		EngineHost.RunFrames(36);
		BaseBuff.BaseBuffData again = controller.AddBuff(1, role, skillBuff, null, null);

		// Same source and buff: the entry is kept and starts its time again.
		Assert.Same(first, again);
		Assert.Equal(0f, again.currentTime);
		// 0.6 s later the first time would have run out; the refreshed one has not.
		EngineHost.RunFrames(36);
		Assert.True(controller.isSilence);
		Assert.Single(role.GetComponent<SilenceBuff>().buffs);
	}
}
