// The battle through the program's own code on the engine stand-in's frames: the state machine that
// InGameManager builds, and a buff that a role's BuffController takes, applies and ends after its time.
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

	[Fact]
	public void InGameManager_steps_from_Initialize_through_its_states()
	{
		// The manager is registered as the singleton before its Awake runs (as the one loaded from
		// its prefab is), since Awake already asks for InGameManager.I.
		var go = new GameObject("InGameManager");
		go.SetActive(false);
		var manager = go.AddComponent<InGameManager>();
		SingletonInstance.SetValue(null, manager);
		go.SetActive(true);
		Assert.Same(manager, InGameManager.I);
		Assert.Equal(InGameManager.State.NONE, manager.m_StateManager.CurrentStateNo);

		manager.Initialize(null);

		// The three battle states sit on the manager's object; only the current one is enabled.
		var initialize = go.GetComponent<State_InGame_Initialize>();
		var normal = go.GetComponent<State_InGame_NormalBattle>();
		var start = go.GetComponent<State_InGame_Start>();
		Assert.NotNull(initialize);
		Assert.NotNull(normal);
		Assert.NotNull(start);
		Assert.Same(manager, initialize.Owner);
		Assert.Equal(InGameManager.State.INITIALIZE, manager.m_StateManager.CurrentStateNo);
		Assert.True(initialize.enabled);
		Assert.False(normal.enabled);
		Assert.False(start.enabled);

		// Loading runs on the frames; without the battle's bundles it does not finish, so the
		// machine stays in INITIALIZE.
		EngineHost.RunFrames(10);
		Assert.Equal(InGameManager.State.INITIALIZE, manager.m_StateManager.CurrentStateNo);
		Assert.True(initialize.enabled);

		// The fight's last step: NormalBattle hands over to START.
		manager.m_StateManager.Change(InGameManager.State.START);
		EngineHost.RunFrames(2);
		Assert.Equal(InGameManager.State.START, manager.m_StateManager.CurrentStateNo);
		Assert.False(initialize.enabled);
		Assert.True(start.enabled);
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
