// The fight's part of the start: the battle scenes, the assets a battle loads by name that the chain's bundles do
// not hold yet, and the player's taps in the fight and on its result screen.
// The fight roles' animator controllers (as the role's prefab and fight/roleref hold them, "<urlSwf>_ac"): the
// states the fight plays, each attack state carrying the state machine behaviour (StateTestHit) whose hit lands
// on the role's locked target while the clip passes the hit's window; the hit's id is the attack's base_skill id.
// The effects (fight/eff) and the result screen's parts (fight/ui) are blank placeholders with the components
// the game takes from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Battle;
using Battle.Enum;
using Battle.SMBehaviour.Common;
using Battle.SObject;
using UnityEngine;

public static class Fight
{
	/// <summary>Each fight role (by its asset name): the class its prefab holds, and its attacks and skills (state and base_skill id, as
	/// base.sql gives them).</summary>
	static readonly Dictionary<string, (string type, (string state, int skill)[] attacks)> roles = new Dictionary<string, (string, (string, int)[])>
	{
		{ "1001_1", ("MainRole", new[] { ("Attack1", 100101), ("Skill1", 100102), ("Skill2", 100103) }) },
		{ "101", ("Enmey", new[] { ("Attack1", 10101) }) },
	};

	public static void Register()
	{
		// fight/role: each role's body gets its controller; fight/roleref holds the controllers of the player's roles
		var roleref = new List<(string, UnityEngine.Object)>();
		foreach (var role in Assets("fight/role").OfType<GameObject>().Where(g => g.GetComponent<RoleBase>() != null))
		{
			if (roles.TryGetValue(role.name, out var r) && role.GetComponent<RoleBase>().GetType().Name != r.type)
			{
				UnityEngine.Object.DestroyImmediate(role.GetComponent<RoleBase>());
				Kit.Add(role, r.type);
			}
			// its body and hurt triggers take no part in the physics
			foreach (var trigger in role.GetComponentsInChildren<BoxCollider2D>(true).Where(c => c.gameObject != role)) trigger.isTrigger = true;
			var controller = Controller(role.name);
			role.GetComponentInChildren<Animator>(true).runtimeAnimatorController = controller;
			roleref.Add((controller.name, controller));
		}
		EngineHost.RegisterAssetBundle("fight/roleref", roleref.ToDictionary(r => r.Item1, r => r.Item2));
		// fight/ui: the head bars' pictures (a career's icon by career - 1; the bar's three pictures by hp left)
		foreach (var bar in Assets("fight/ui").OfType<GameObject>().Select(g => g.GetComponent<BloodTrack>()).Where(b => b != null))
		{
			Kit.Set(bar, "CareerArray", Pictures("career", 5));
			Kit.Set(bar, "_sprite", Pictures("blood", 3));
		}
		// the hurt numbers' fonts by kind (0 the player's damage, 4 the enemy's, 5 a crit ...)
		foreach (var number in Assets("fight/ui").OfType<GameObject>().Select(g => g.GetComponent<HurtNumber>()).Where(n => n != null))
			Kit.Set(number, "_customfont", Enumerable.Range(0, 6).Select(i => new CustomFont { _font = new Font("hurt" + i), _material = new Material((Shader)null) }).ToArray());
		// fight/ui: the fight UI's auto button; the result screen's parts (FightResultCommon): the win and loss banners, their
		// contents (an arena win its own, FightResultLadder), and the buttons, each with its label; the experience bar over a winner (exp)
		var fightUI = Assets("fight/ui").OfType<GameObject>().Select(g => g.GetComponentInChildren<FightUI>(true)).First(u => u != null);
		var auto = EngineHost.CreateChild(fightUI.gameObject, "Auto", typeof(RectTransform));
		var autoView = Kit.Add(auto, "UIAutoButton");
		// its Button switches the fight's auto (FightEntrance.OnClickAuto), then its own view (UIAutoButton.OnClick), as the prefab ties them
		Kit.Tie(auto, fightUI.transform.parent.GetComponentInChildren<FightEntrance>(true), "OnClickAuto");
		Kit.Tie(auto, autoView, "OnClick");
		Add("fight/ui", ("FRTipWin", Result("FRTipWin", go => new (string, object)[] { ("acWin", Sound("win")),
				("starArr", Enumerable.Range(0, 3).Select(i => EngineHost.CreateChild(go, "Star" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray()) })),
			("FRTipLost", Result("FRTipLost", go => new (string, object)[] { ("acLose", Sound("lose")) })),
			("FRContentCommon", Result("FRContentCommon")), ("FRContentLost", Result("FRContentLost")), ("FRContentLadder", Result("FRContentLadder")), ("exp", Result("WinLevelShow")),
			("FRBtnConnent", Result("FRBtnCommon", go => new[] { "btnR1", "btnR2", "btnY1", "btnY2" }.Select(b => (b, (object)Labelled(go, b))).ToArray())),
			("fx_boshu", WaveTip("fx_boshu")));
		// each button clicks FRBtnCommon.OnClick with itself, as the prefab's buttons do
		var results = Assets("fight/ui").OfType<GameObject>().First(g => g.GetComponent<FRBtnCommon>() != null);
		foreach (var b in results.GetComponentsInChildren<UnityEngine.UI.Button>(true))
			Kit.Tie(b.gameObject, results.GetComponent<FRBtnCommon>(), "OnClick");
		// the town button (btnR1) at the bottom, where the first fight's teaching points at it in its last step; it takes taps
		var town = (RectTransform)results.transform.Find("btnR1");
		town.anchoredPosition = new Vector2(0f, -575f);
		town.sizeDelta = new Vector2(173f, 70f);
		town.gameObject.AddComponent<UnityEngine.UI.Image>();
		EngineHost.RegisterAssetBundle("fight/eff", new Dictionary<string, UnityEngine.Object> { { "rush", Effect("rush", "EffEnd") },
			{ "fx_died", Effect("fx_died", "M.Effect.EffectController") } });
	}

	/// <summary>A battle scene of the fight/scene bundle.</summary>
	public static void Scene()
	{
		Kit.Obj("Camera").AddComponent<Camera>();
		// the battlefield's walls and background, the place of dropped goods and of effects, found by their tags
		foreach (string tag in new[] { "WallL", "WallR", "FightBg", "GoodsContent", "EffObject" }) Kit.Obj(tag).tag = tag;
		// the walls at the battlefield's ends (the fighters stay between them)
		GameObject.FindWithTag("WallL").transform.position = new Vector3(-40f, 0f, 0f);
		GameObject.FindWithTag("WallR").transform.position = new Vector3(40f, 0f, 0f);
		// the ground the fighters stand on: its top at y 0
		var ground = Kit.Obj("Ground");
		ground.tag = "Ground";
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.transform.position = new Vector3(0f, -5f, 0f);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(1000f, 10f);
	}

	/// <summary>The controller of a fight role: its states with their clips; its attacks with their hits.</summary>
	public static RuntimeAnimatorController Controller(string role)
	{
		var c = new RuntimeAnimatorController { name = role.Split('_')[0] + "_ac" };
		var roleAttacks = roles.TryGetValue(role, out var r) ? r.attacks : new (string state, int skill)[0];
		c.animationClips = new[] { Clip("Idle", 1f, true), Clip("Run", 0.6f, true), Clip("Back", 0.6f, true), Clip("Rush", 0.5f, false),
			Clip("Hit1", 0.4f, false), Clip("Died", 1f, false), Clip("Win", 1f, true), Clip("Lose", 1f, true) }
			.Concat(roleAttacks.Select(x => Clip(x.state, 0.8f, false))).ToArray();
		foreach (var (state, skill) in roleAttacks)
		{
			var data = ScriptableObject.CreateInstance<StateTestHit_SObject>();
			data.hits = new[] { new Hit { id = skill.ToString(), activeTimeBegin = 0.3f, activeTimeEnd = 0.5f, hitType = HitType.Hit,
				getTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.LockTarget,
				hitTriggers = new[] { new HitTriggerInfo { duration = 0f } } } };
			var behaviour = ScriptableObject.CreateInstance<StateTestHit>();
			behaviour.id = skill.ToString();
			behaviour.stateName = state;
			behaviour.data = data;
			EngineHost.AddStateBehaviour(c, state, behaviour);
		}
		return c;
	}

	static AnimationClip Clip(string name, float length, bool loop) => new AnimationClip { name = name, length = length, isLooping = loop };

	/// <summary>The tip of the next wave or of the tower's layer (FightWaveTip_next): its two labels, its animation played once.</summary>
	static GameObject WaveTip(string name)
	{
		var go = Kit.Prefab(name);
		EngineHost.CreateChild(go, "Anim", typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController =
			new RuntimeAnimatorController { name = name, animationClips = new[] { Clip("Appear", 1f, false) } };
		Kit.Add(go, "FightWaveTip_next", ("txt", EngineHost.CreateChild(go, "txt", typeof(TextMesh)).GetComponent<TextMesh>()),
			("txtInfo", EngineHost.CreateChild(go, "txtInfo", typeof(TextMesh)).GetComponent<TextMesh>()));
		return go;
	}

	/// <summary>A part of the result screen: its component on a RectTransform, with the fields its children make.</summary>
	static GameObject Result(string type, Func<GameObject, (string, object)[]> children = null)
	{
		var go = Kit.Prefab(type);
		go.AddComponent<RectTransform>();
		Kit.Add(go, type, children == null ? new (string, object)[0] : children(go));
		return go;
	}

	/// <summary>A button with its label as a child.</summary>
	static UnityEngine.UI.Button Labelled(GameObject parent, string name)
	{
		var go = EngineHost.CreateChild(parent, name, typeof(RectTransform), typeof(UnityEngine.UI.Button));
		EngineHost.CreateChild(go, "Label", typeof(TMPro.TextMeshProUGUI));
		return go.GetComponent<UnityEngine.UI.Button>();
	}

	static AudioClip Sound(string name) => AudioClip.Create(name, 1, 1, 44100, false);

	static GameObject Effect(string name, string type)
	{
		var go = Kit.Prefab(name);
		Kit.Add(go, type);
		return go;
	}

	static Sprite[] Pictures(string name, int n) => Enumerable.Range(0, n).Select(i =>
	{
		var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		sprite.name = name + i;
		return sprite;
	}).ToArray();

	static UnityEngine.Object[] Assets(string bundle)
	{
		var b = AssetBundle.LoadFromFile(bundle);
		var all = b == null ? new UnityEngine.Object[0] : b.LoadAllAssets();
		b?.Unload(false);
		return all;
	}

	/// <summary>Adds assets to a bundle of the chain (Assets.cs).</summary>
	static void Add(string name, params (string asset, UnityEngine.Object value)[] assets)
	{
		var all = Assets(name).ToDictionary(o => o.name, o => o);
		foreach (var (asset, value) in assets) all[asset] = value;
		EngineHost.RegisterAssetBundle(name, all);
	}

	static readonly Dictionary<RoleBase, int> hp = new Dictionary<RoleBase, int>();
	static bool fought, ended;
	static FRBtnCommon wired;
	/// <summary>The player has left the result screen for the town, once the end call's reply was in.</summary>
	public static bool Left { get; private set; }
	/// <summary>No battle was fought, or the player left its result screen.</summary>
	public static bool Over => !fought || Left;

	/// <summary>Each frame: the fighters' hp as it falls, the fight's end, the taps of the fight and of its result screen.</summary>
	public static void Act()
	{
		// the result screen's buttons show the result once the end call's reply is in (FRBtnCommon.Reset); before it, only
		// the grey hold button. The player taps
		// the town button; in the first fight's teaching, the teaching's last step points at it and the player taps it there.
		if (!Left && Kit.Live("FRBtnCommon") is FRBtnCommon buttons && Kit.Get(buttons, "listBtnData") is List<BtnData> shown
			&& shown.Find(b => b.state == ResultBtnState.ToTown && !b.grey) is BtnData toTown)
		{
			if (wired != buttons)
			{
				wired = buttons;
				Console.WriteLine("[fight] the end call's reply is in; the result screen shows " + string.Join(", ", shown.Select(b => b.state + (b.grey ? " (grey)" : ""))));
				foreach (var b in shown) b.btn.onClick.AddListener(() => Left |= b.state == ResultBtnState.ToTown);
			}
			if (!(FightTeachManager.isTeach && Teach.instance != null))
			{
				Console.WriteLine("[player] the result screen's " + toTown.state + " button");
				toTown.btn.onClick.Invoke();
			}
		}
		if (Kit.Live("Battle.InGameManager") == null || GameInfo.listAllRole == null) return;
		fought = true;
		foreach (var role in GameInfo.listAllRole.ToArray())
		{
			if (role == null || role.Data == null) continue;
			int now = (int)role.Data.hp;
			if (hp.TryGetValue(role, out int was) && was != now)
				Console.WriteLine("[fight] " + role.Data.name + " (" + role.m_tag + ") hp " + was + " -> " + now);
			hp[role] = now;
		}
		// the fight's auto button (unless locked, as in a teaching fight), once the player's role has come in: it fights by its AI
		if (GameInfo.isStartFight && !FightPause.isPause && !GameInfo.isAuto && !GameInfo.isFightEnd && FightEntrance.MainPlayer != null && FightEntrance.MainPlayer.isAfterStartSelet
			&& UIAutoButton.IsValid() && !UIAutoButton.I._lock
			&& Kit.Live("FightEntrance") != null)
		{
			Console.WriteLine("[player] the auto button");
			UnityEngine.EventSystems.ExecuteEvents.Execute(UIAutoButton.I.gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
		}
		if (GameInfo.isFightEnd && !ended)
		{
			ended = true;
			Console.WriteLine("[fight] the fight ended: " + (GameInfo.isWin ? "won" : "lost"));
		}
	}
}
