// The battle through the program's own code on the engine stand-in's frames: the first stage's battle from
// InGameManager.Initialize through its states and its fight to its end call and result, and the next battle;
// a buff that a role's BuffController takes, applies and ends after its time, and a dispel; a hit's trigger that
// a role's attack state builds; the snow castle boss's hurt; a later wave's appear place, a walking figure's
// weapon revert and a suicide blaster's AI.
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

	// A component of a prefab with its serialized fields, as the start builds them (start/Kit.cs).
	static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component => (T)Kit.Add(go, typeof(T).FullName, fields);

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

	// The call the socket layer waits on (kept for re-sending): its api and arguments; and a reply handed to
	// SocketServer's own dispatcher as a frame off the socket is (before(), then the call's callback).
	static object Pending() => typeof(Server.SocketServer).GetField("currentAPI", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	static string PendingApi() => Pending() == null ? null : (string)Pending().GetType().GetField("api").GetValue(Pending());
	static LitJson.JsonData PendingArgs() => (LitJson.JsonData)Pending().GetType().GetField("args").GetValue(Pending());

	static void Answer(string json)
	{
		var msg = new LitJson.JsonData();
		msg["SIG"] = (string)typeof(Server.SocketServer).GetField("currentSig", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		msg["1"] = LitJson.JsonMapper.ToObject(json);
		typeof(Server.SocketServer).GetMethod("CmdDispatcher", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { msg });
	}

	// The first stage's battle as the role choice starts it (no Copy.goFight), until the battle's state manager has stepped from State_InGame_Initialize to its start.
	static InGameManager Battle()
	{
		GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);
		var states = new List<InGameManager.State>();
		Assert.True(EngineHost.RunUntil(() =>
		{
			if (InGameManager.IsValid() && InGameManager.I.m_StateManager != null && (states.Count == 0 || states[states.Count - 1] != InGameManager.I.m_StateManager.CurrentStateNo))
				states.Add(InGameManager.I.m_StateManager.CurrentStateNo);
			return states.Contains(InGameManager.State.START);
		}, 30f), "stopped in " + string.Join(",", states));
		Assert.Equal(new[] { InGameManager.State.INITIALIZE, InGameManager.State.NORMALBATTLE, InGameManager.State.START }, states);
		return InGameManager.I;
	}

	[Fact]
	public void Battle_is_fought_from_Initialize_to_its_end_call_and_result_and_the_next_battle_gets_its_layer_manager()
	{
		// The game database with the main role and the first stage it fights (base.sql), the cover's version
		// settings and game version, the signed-in SDK, kept across the scene loads as the cover's objects are; and
		// the socket layer without a connection (replies come by Answer).
		var dbObject = TestDatabase.Open();
		var version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		version.SetActive(true);
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		var config = new GameObject("GameStartConfig");
		config.AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		var sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<com.pelsalio.starsdk.SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();
		foreach (var kept in new[] { dbObject, version, config, sdk })
			Object.DontDestroyOnLoad(kept);
		// The game's Singleton (made from "God" at the cover) with the effect manager it keeps across scenes.
		Assert.NotNull(Singleton.Instance);
		bool login = VelvaRaSDK.isLogin;
		VelvaRaSDK.isLogin = true;
		Server.SocketServer.UnInit();
		SocketController.Reset();
		Server.SocketServer.setAPIFlow(SocketController.getInstance());
		// What the cover's update left (JobsStartTests runs it against the server): the cdn's manifest and
		// bundle sizes read, every bundle of it in the cache, the bundle lists read (none for "FightAsset").
		Cached();
		FieldInfo sizes = typeof(AssetBundles.AssetBundleUpdate).GetField("assetSizeDict", BindingFlags.NonPublic | BindingFlags.Static);
		object wasSizes = sizes.GetValue(null);
		sizes.SetValue(null, System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/assetbundleinfo"))));
		AssetBundles.AssetBundleUpdate.BundleRequestList = new AssetBundles.BundleRequestListScriptableObject[0];
		PropertyInfo initialized = typeof(AssetBundles.AssetBundleUpdate).GetProperty("IsInitialize");
		object wasInitialized = initialized.GetValue(null);
		initialized.SetValue(null, true);
		I2.Loc.LanguageSourceData terms = Terms.Source();
		try
		{
			// The bundle assets the battle loads: the fight roles of the main role (1001, phase 1) and of the
			// stage's enemy (101), the object shown while they load, the dropped coin and the money icons, the
			// battle's manager with its UI, the hurt numbers and the head bars, the battle music, the battle
			// scene; then what the start adds to them (Fight.Register: the roles' classes and animator states, the
			// effects, the result screen's parts).
			var coin = EngineHost.CreatePrefab("goodscontroller", typeof(Rigidbody2D));
			Add<GoodsController>(coin);
			EngineHost.RegisterAssetBundle("fight/role", new Dictionary<string, Object> { { "_Preparation", EngineHost.CreatePrefab("_Preparation") },
				{ "1001_1", FightRole("1001_1") }, { "101", FightRole("101") }, { "goodscontroller", coin } });
			EngineHost.RegisterAssetBundle("icon/money", new[] { "gold", "badge", "spar" }.ToDictionary(n => n, n => (Object)Picture(n)));
			var hurt = Ui("hurtnumber");
			Add<HurtNumber>(hurt);
			var ui = new[] { "enenyblood", "roleblood" }.ToDictionary(n => n, n => { var b = Ui(n); Add<BloodTrack>(b, ("CareerArray", new Sprite[0]), ("_sprite", new Sprite[0])); return (Object)b; });
			ui["hurtnumber"] = hurt;
			ui["InGameManager"] = ManagerPrefab();
			EngineHost.RegisterAssetBundle("fight/ui", ui);
			EngineHost.RegisterAssetBundle("audionolang/ui", System.Text.Json.JsonSerializer.Deserialize<string[]>(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/audionolang/ui")))
				.ToDictionary(n => n, n => (Object)EngineHost.CreatePrefab(n, typeof(AudioSource))));
			EngineHost.RegisterAssetBundle("fight/scene", new Dictionary<string, Object>());
			EngineHost.RegisterScene("Scene_Fight_1", -1, Fight.Scene);
			// The town the result screen goes back to (its map and its UI scene), here bare.
			EngineHost.RegisterScene("scene_1", 4, () => { });
			EngineHost.RegisterScene("Main", 3, () => { });
			Fight.Register();
			// The load screens of LoadManager, made as the cover's update makes it (loadmanager/resources loaded).
			var screens = new[] { "LoadScene", "LoadResources" }.ToDictionary(n => n, n =>
			{
				var screen = EngineHost.CreatePrefab(n, typeof(UISliderController));
				Add<LoadProgressUI>(screen, ("Progress", screen.GetComponent<UISliderController>()), ("loadingObj", new Sprite[0]), ("defaultImgUrl", new string[0]));
				return (Object)screen;
			});
			EngineHost.RegisterAssetBundle("loadmanager/resources", screens);
			AssetBundles.AssetBundleManager.LoadedAssetBundles["loadmanager/resources"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("loadmanager/resources"));
			LoadManager.IsLoadLoadManagerAsset = true;
			LoadManager.CreateInstance(false);
			// their progress text (a term of the start's language source)
			I2.Loc.LocalizationManager.AddSource(terms);
			// A new role (the zone's Main.test reply) whose first stage is not passed yet.
			TestDatabase.Before("{\"user\":{\"uid\":7,\"name\":\"r\",\"lv\":1,\"roleId\":1001,\"teachID\":3,\"town\":1},"
				+ "\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"position\":1}],"
				+ "\"user_copy\":[{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":0,\"isFirst\":0,\"num\":99,\"resetNum\":0,\"starMissionStatus\":\"0,0,0\"}]}");

			// a device where this role has not fought on auto yet (the auto button's state is kept per role)
			GameInfo.isAuto = false;

			Battle();
			Assert.True(LayerM.LayerManager.valid);
			RoleBase player = FightEntrance.MainPlayer;
			Assert.Equal("1001_1", player.Data.name);
			RoleBase enemy = GameInfo.OpponentStageObjects.RoleList.Single();
			Assert.Equal("101", enemy.Data.name);
			// The player's role, once it has come in, stands until the player taps the auto button (which works once
			// the fight has started and is not paused); then both sides fight by their AI and their attacks' hits
			// until one side is dead (the player's role, or the enemy of each of the stage's two waves: the second
			// may win after this first one fell), and the battle sends its end calls.
			Assert.True(EngineHost.RunUntil(() => player.isAfterStartSelet && GameInfo.isStartFight && !FightPause.isPause, 10f));
			// the fight's controls (skill buttons, the role's touches) work until its result
			Assert.True(GameInfo.canUIControl);
			PanelHost.Tap(UIAutoButton.I);
			Assert.True(GameInfo.isAuto && player.aiM.isAuto);
			Assert.True(EngineHost.RunUntil(() => PendingApi() == "W.CL", 120f), "no end call");
			Assert.True(GameInfo.isFightEnd);
			Assert.True(player.Data.hp < player.Data.maxHp && enemy.Data.hp < enemy.Data.maxHp, "hp " + player.Data.hp + ", " + enemy.Data.hp);
			Assert.Equal(GameInfo.isWin, player.Data.hp > 0);
			Answer("{}");
			Assert.Equal("Copy.endFight", PendingApi());
			LitJson.JsonData end = PendingArgs();
			Assert.Equal(1011, (int)end["cid"]);
			Assert.Equal(0, (int)end["FT"]);
			Assert.Equal(GameInfo.isWin ? 1 : 0, (int)end["win"]);
			// The result screen shows its banner at once and its buttons once the reply is in.
			var buttons = Object.FindObjectOfType<FRBtnCommon>();
			Assert.NotNull(buttons);
			Assert.NotNull(Object.FindObjectOfType(GameInfo.isWin ? typeof(FRTipWin) : typeof(FRTipLost)));
			Answer("{\"user_copy\":{\"id\":1,\"uid\":7,\"copyID\":1011,\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":" + (GameInfo.isWin ? 1 : 0)
				+ ",\"isFirst\":1,\"num\":98,\"resetNum\":0,\"starMissionStatus\":\"" + (string)end["star"] + "\"},\"updateUser\":{},\"addWards\":\"\"}");
			EngineHost.RunFrames(2);
			Assert.Equal(GameInfo.isWin ? 1 : 0, DataPort.copy.GetSection(1011).isPass);
			var shown = (List<BtnData>)typeof(FRBtnCommon).GetField("listBtnData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(buttons);
			Assert.Contains(shown, b => b.state == ResultBtnState.ToTown && !b.grey);
			Assert.False(GameInfo.canUIControl);

			// Back to the town: the battle is closed with its layer manager; the next battle gets its own.
			shown.Find(b => b.state == ResultBtnState.ToTown).btn.onClick.Invoke();
			Assert.False(LayerM.LayerManager.valid);
			Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("Main").isLoaded, 10f));
			Assert.False(InGameManager.IsValid());
			Battle();
			Assert.True(LayerM.LayerManager.valid);
		}
		finally
		{
			ClearLoads();
			I2.Loc.LocalizationManager.Sources.Remove(terms);
			initialized.SetValue(null, wasInitialized);
			AssetBundles.AssetBundleUpdate.BundleRequestList = null;
			sizes.SetValue(null, wasSizes);
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
			VelvaRaSDK.isLogin = login;
			LoadManager.IsLoadLoadManagerAsset = false;
			Server.SocketServer.setAPIFlow(null);
			Server.SocketServer.UnInit();
			SocketController.Reset();
			TestDatabase.Close(dbObject);
			DataPort.Reset();
		}
	}

	/// <summary>What the cover's update leaves: the cdn's manifest read and every bundle of it in the cache.</summary>
	internal static void Cached()
	{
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
	}

	/// <summary>What a battle's load leaves behind: its progress screen and LoadManager's pending loads.</summary>
	internal static void ClearLoads()
	{
		InGameManager.loadProgressUI = null;
		InGameManager.loadProgressInfo = null;
		foreach (string loads in new[] { "AssetOperationLoad", "groupAssetOperationLoad" })
			((System.Collections.IDictionary)typeof(LoadManager).GetField(loads, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	internal static string Root(string file)
	{
		for (var dir = new System.IO.DirectoryInfo(System.AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, file)))
				return System.IO.Path.Combine(dir.FullName, file);
		throw new System.IO.FileNotFoundException(file);
	}

	static RoleBase MakeRole(System.Type type = null)
	{
		// The main camera and the parts that RoleBase.Awake looks for: its body and hurt triggers
		// and its rigidbody.
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var go = new GameObject("Role", typeof(Rigidbody2D), typeof(BoxCollider2D));
		new GameObject("BodyTrigger", typeof(BoxCollider2D)).transform.SetParent(go.transform);
		new GameObject("HurtTrigger", typeof(BoxCollider2D)).transform.SetParent(go.transform);
		new GameObject("Body", typeof(Animator)).transform.SetParent(go.transform);
		var role = (RoleBase)go.AddComponent(type ?? typeof(RoleBase));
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

	[Fact]
	public void Skill_tip_shown_again_while_shown_drops_the_old_spine_and_keeps_the_new()
	{
		var tip = new GameObject("EffectSkillTip", typeof(Animator)).AddComponent<Battle.UI.EffectSkillTipController>();
		System.Type spine = typeof(Spine.Unity.SkeletonAnimation);
		GameObject first = new GameObject("first", spine), second = new GameObject("second", spine), third = new GameObject("third", spine);

		tip.ShowTip(new RuntimeAnimatorController(), first, 1f, null);
		tip.ShowTip(new RuntimeAnimatorController(), second, 1f, null);
		EngineHost.RunFrames(1);
		Assert.True(first == null, "old spine kept");
		Assert.True(second != null, "new spine destroyed");
		Assert.Same(second, tip.spine);

		// the quality overload the same way
		tip.ShowTip(third, 2, 1f, null);
		EngineHost.RunFrames(1);
		Assert.True(second == null, "old spine kept");
		Assert.True(third != null, "new spine destroyed");
	}

	[Fact]
	public void Dispel_buff_removes_the_debuffs_and_leaves_the_role_as_it_is()
	{
		RoleBase role = MakeRole();
		BuffController controller = role.m_buffController;
		controller.AddBuff(1, role, SkillBuff(7003, BaseBuff.BuffType.Silence, 5f), null, null);

		Assert.IsType<DisperseBuffData>(controller.AddBuff(2, role, SkillBuff(7004, BaseBuff.BuffType.Disperse, 1f), null, null));

		// The silence (a debuff, state 1) is gone at once and its component at the next step; the role is no animal.
		Assert.Empty(role.GetComponent<SilenceBuff>().buffs);
		Assert.False(controller.isChangeAnimal);
		EngineHost.RunFrames(2);
		Assert.False(controller.isSilence);
		Assert.Null(role.GetComponent<SilenceBuff>());
		Assert.False(controller.isChangeAnimal);
	}

	// The role's attack state (Attack1) with one hit of the given trigger and no target, played until the trigger is made.
	static global::Battle.SMBehaviour.Common.StateTestHit Attack(RoleBase role, HitTriggerInfo trigger)
	{
		var data = ScriptableObject.CreateInstance<global::Battle.SObject.StateTestHit_SObject>();
		data.hits = new[] { new global::Battle.Hit { id = "1", activeTimeBegin = 0.3f, activeTimeEnd = 0.5f, hitType = global::Battle.Enum.HitType.Hit,
			getTargetType = global::Battle.Enum.GetTargetType.Opponent | global::Battle.Enum.GetTargetType.NoSelf | global::Battle.Enum.GetTargetType.LockTarget,
			hitTriggers = new[] { trigger } } };
		var behaviour = ScriptableObject.CreateInstance<global::Battle.SMBehaviour.Common.StateTestHit>();
		behaviour.stateName = "Attack1";
		behaviour.data = data;
		var ac = new RuntimeAnimatorController { name = "role_ac", animationClips = new[] {
			new AnimationClip { name = "Idle", length = 1f, isLooping = true }, new AnimationClip { name = "Attack1", length = 0.8f } } };
		EngineHost.AddStateBehaviour(ac, "Attack1", behaviour);
		role.animator.runtimeAnimatorController = ac;
		role.InitCustomSMBs();
		var attack = role.animator.GetBehaviours<global::Battle.SMBehaviour.Common.StateTestHit>().Single();
		role.animator.Play("Attack1");
		Assert.True(EngineHost.RunUntil(() => attack.CurrentData != null && attack.CurrentData.hitTriggerControllerDict.Count > 0, 1f));
		return attack;
	}

	// A hit whose trigger prefab (fight/eff, loaded) holds no HitTriggerController: the role's attack state builds
	// the hit's trigger from it with the controller added.
	[Fact]
	public void Hit_trigger_made_from_a_prefab_without_its_controller_gets_one()
	{
		Cached();
		LoadManager.CreateInstance(false);
		try
		{
			EngineHost.RegisterAssetBundle("fight/eff", new Dictionary<string, Object> { { "hitbox", EngineHost.CreatePrefab("hitbox", typeof(BoxCollider2D)) } });
			AssetBundles.AssetBundleManager.LoadedAssetBundles["fight/eff"] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile("fight/eff"));
			LoadManager.GetBundleAsset("fight/eff", "hitbox", o => { });
			Assert.True(EngineHost.RunUntil(() => LoadManager.GetBundleAsset<GameObject>("fight/eff", "hitbox") != null, 5f));

			var attack = Attack(MakeRole(), new HitTriggerInfo { duration = 0f, triggerPrefabVo = new EffGobj { ab = "fight/eff", name = "hitbox" } });
			HitTriggerController trigger = attack.CurrentData.hitTriggerControllerDict[attack.CurrentData.hits[0]].Single();
			Assert.StartsWith("hitbox", trigger.name);
			Assert.Same(attack.CurrentData.hits[0], trigger.hit);
		}
		finally
		{
			ClearLoads();
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		}
	}

	// The snow castle boss in phase 1 with its hit recovery used up: the hit's extra half damage takes its hp to zero.
	[Fact]
	public void Snow_castle_boss_dies_of_the_extra_half_damage_of_a_hit()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		new GameObject("Container", typeof(RectTransform)).tag = "container";
		// the pool's free hurt number that shows the hit
		var number = new GameObject("hurtnumber", typeof(RectTransform), typeof(UnityEngine.UI.Text));
		number.transform.localScale = Vector3.zero;
		var pool = GameInfo.HurtList;
		GameInfo.HurtList = new List<HurtNumber> { Add<HurtNumber>(number, ("_customfont", Enumerable.Range(0, 6).Select(i => new CustomFont()).ToArray())) };
		try
		{
			GameObject prefab = EngineHost.CreatePrefab("b_snow_castle", typeof(Rigidbody2D), typeof(BoxCollider2D));
			EngineHost.CreateChild(prefab, "BodyTrigger", typeof(BoxCollider2D));
			Add<Boss_SnowCastle>(prefab, ("aBodyL", EngineHost.CreateChild(prefab, "BodyL", typeof(Animator))), ("aBody", EngineHost.CreateChild(prefab, "Body", typeof(Animator))),
				("aBodyR", EngineHost.CreateChild(prefab, "BodyR", typeof(Animator))), ("bloodTrackL", EngineHost.CreateChild(prefab, "BloodL", typeof(BloodTrack))),
				("bloodTrackR", EngineHost.CreateChild(prefab, "BloodR", typeof(BloodTrack))));
			var boss = Object.Instantiate(prefab).GetComponent<Boss_SnowCastle>();
			typeof(RoleBase).GetField("_data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(boss, new FightRoleVo { type = "enemy", hp = 120, maxHp = 1000, IsBoss = true });
			boss.hitRecover = 0f;

			// 100 damage leaves 20 hp, and its extra half (50) the rest.
			boss.Hurt(new HurtVo { hurt = 100 }, null);

			Assert.True(boss.IsDie);
			Assert.Equal(0f, boss.Data.hp);
		}
		finally
		{
			GameInfo.HurtList = pool;
		}
	}

	// A hit whose trigger is offset in root space from its target, made while the role has none: it is made at the role.
	[Fact]
	public void Hit_trigger_offset_from_a_missing_target_is_made_at_the_role()
	{
		RoleBase role = MakeRole();
		var attack = Attack(role, new HitTriggerInfo { duration = 0f, castingOffSet = Vector3.right, castingOffSetSpace = global::Battle.Enum.Space.Root,
			baseUponPosition = global::Battle.Enum.GameObjectBasedUpon.Target, baseUponRotation = global::Battle.Enum.GameObjectBasedUpon.Target });
		HitTriggerController trigger = attack.CurrentData.hitTriggerControllerDict[attack.CurrentData.hits[0]].Single();
		Assert.Equal(role.transform.position.x + 1f, trigger.transform.position.x, 3);
	}

	// A later wave's enemy whose placement id has no rule of its own (7) appears in the middle.
	[Fact]
	public void Later_wave_enemy_of_an_unlisted_placement_appears_in_the_middle()
	{
		Assert.Equal(Vector3.zero, AppearManager.AppearPos(new FightRoleVo { type = "enemy", posId = 7 }, new AppearVo { isFirst = false }));
	}

	// A walking figure with no left weapon renderer takes its weapon slot's default back.
	[Fact]
	public void Walking_figure_without_a_left_weapon_reverts_its_weapon()
	{
		GameObject prefab = EngineHost.CreatePrefab("walker");
		var part = Add<DORVILIO.Walk.BodyPart>(prefab);
		part.weaponR.sprite = Picture("sword");
		part.weaponL = null;
		var walker = Object.Instantiate(prefab).GetComponent<DORVILIO.Walk.BodyPart>();
		walker.weaponR.sprite = null;

		walker.revertDressOne(4);

		Assert.Equal("sword", walker.weaponR.sprite.name);
	}

	// A suicide blaster set to charge forward and idle near gets its AI's handlers.
	[Fact]
	public void Suicide_blaster_set_to_charge_forward_is_driven_by_its_ai()
	{
		var enemy = (SuicideBlastEnemy)MakeRole(typeof(SuicideBlastEnemy));
		enemy.AI = AIAtkType.BoarForward;
		enemy.AIIdle = AIIdleType.BoarNear;

		enemy.ResetAI();

		Assert.Equal(AIAtkType.BoarForward, enemy.aiM.atkType);
		Assert.NotNull(enemy.aiM.onChangeStatus);
	}
}
