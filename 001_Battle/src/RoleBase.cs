/*
 * A battle character that keeps its combat flags, its animation-state name and its spawn-entrance
 * logic in one partial component. Most status checks compare the string curretStuts against
 * animator state names, and the "real" properties OR the role's own flags with the matching flags
 * of its BuffController. Awake caches child components, fixes gravity, gives the body trigger the
 * body collider's shape and then sets up AI, arm lookup and lead. ChooseAppearAnimation is a
 * coroutine that can play a pre-appear state, wait for an opponent in range and then play an
 * appear state or a sprint. ResetInit puts the fields back to their starting values and calls
 * CleanEvent to drop event handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using ChangePlay;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
	protected const bool CAN_CROSS = true;

	[SerializeField]
	bool isShowState = false;

	#region Components
	protected bool isInitAppearEnd = false;//结束出现逻辑,但还在出现状态
	protected bool isInitAppeared = false;//结束出现逻辑,并结束出现状态
	protected Spine.Unity.SkeletonMecanim _skeletonAn;
	protected Battle.Buff.BuffController _buffController;
	[HideInInspector]
	public BuffUIController buffUIController;
	protected Animator anAnimator;

	private bool IsBorder = false;
	protected bool IsHitEnmey = false;
	private bool IsStopMove = false;
	[NonSerialized]
	public Battle.Enum.PossibleStates currentState;
	protected bool IsHitBack = false;
	public float hitRecover;
	protected float bodyWide = 0;
	protected GameObject bno;
	protected FightRoleVo _data;
	protected float maxHitRecover;
	protected float lastHitRecoverTime;
	public List<PassiveVo> PassiveList;
	public PassiveManagement PassiveManger;
	public SkillData curAtk;
	protected bool IsHurt = false;
	private bool IsHurtFly = false;
	protected bool IsCut = false;
	protected bool Pause;
	protected float cd = 0;
	protected HurtData hurtData;

	protected int JsAttackOnes = 0;
	#endregion
	protected Battle.DefaultHitParticle defaultHitParticle;
	protected bool _canInitPos = false;
	/// <summary>
	/// Read-only view of _canInitPos; ResetInit sets it back to false.
	/// </summary>
	public bool canInitPos
	{
		get
		{
			return _canInitPos;
		}
	}

	#region 系统层
	protected bool _isParted;//是否打散了
	protected float buoyantHeight;
	protected float buoyantForce;
	protected bool useBuoyantForce = false;
	/// <summary>
	/// The original buoyancy values are copied into buoyantHeight, buoyantForce and buoyantVecocity
	/// in Start; ResetInit restores these originals to the same numbers but sets the working values
	/// to zero or two.
	/// </summary>
	protected float originalBuoyantHeight = 3.5f;
	protected float originalBuoyantForce = 4500f;
	protected float originalBuoyantVecocity = 3f;
	private float _rage;
	public const float MaxRage = 1000f;
	private Animator _animator;
	protected RoleAnimatorContrl animatorController;
	public BloodTrack bloodTrack;

	protected bool _canSelected = true;
	#region 碰撞体
	//角色的碰撞体
	[HideInInspector]
	public Collider2D _collider;
	#endregion
	protected bool _isHitEffect = true;
	protected FightEntrance fight;
	protected bool IsRide = false;
	protected bool hitEffectChange = false;
	[SerializeField]
	private GameObject hitEffectChanger;
	private float SprintForce = 25f;
	private float BloodHight = 2.2f;
	private float MinHitDistance = 2.8f;
	[HideInInspector]
	public string Face = "right";
	protected float dtime = 0.2f;
	[HideInInspector]
	public string curretStuts = string.Empty;
	public Action<RoleBase, string, string> OnSetStatus;
	public Action<string, FightRoleVo> onSkill;
	public Action<FightRoleVo> onChangeHp;
	#endregion

	#region Invincible and SuperArmor
	protected float buoyantVecocity = 2f;
	protected Vector2 moveVelocity = Vector2.zero;
	protected ScenePont bodyPont = new ScenePont();
	#region invincible
	protected bool invincible = false;
	protected bool invincible_appear = false;
	/// <summary>
	/// 摄像机限制无敌
	/// </summary>
	protected bool invincible_camera = true;
	/// <summary>
	/// 角色切换无敌
	/// </summary>
	public bool invincible_change = false;
	public bool invincible_backUp = false;
	/// <summary>
	/// 钢体：投技，击飞技等无效,普通攻击有效
	/// 铁体：任何攻击无效
	/// </summary>
	protected bool steelBody = false;
	public bool steelBody_changeRole = false;
	private bool skillArmor = false;
	private bool skillArmor2 = false;

	//控制特殊行为
	protected bool isFreeze = false;
	protected bool isCannotAddForce = false;
	protected bool isStopAnimation = false;
	protected bool isCannotChangeAnim = false;
	public bool isRidicule = false;
	[HideInInspector]
	public bool skillInvincible = false;
	private bool skillSteelBody = false;
	protected float m_rig_gravityScale = 3f;
	protected float skillGravityScale = 1f;

	protected CameraManager _cameraManager;

	/// <summary>
	/// Assigning a non-null manager also calls BorderIgnore for this transform; assigning null, as
	/// CleanEvent does, only clears the reference.
	/// </summary>
	public CameraManager cameraManager
	{
		get
		{
			return _cameraManager;
		}
		set
		{
			_cameraManager = value;
			if (_cameraManager != null)
			{
				_cameraManager.BorderIgnore(m_transform, true);
			}
		}
	}
	#endregion

	/// <summary>
	/// 常规位置
	/// </summary>
	public Vector3 posArm = Vector3.zero;
	protected float MoveMax = 0.2f;

	/// <summary>
	/// Lazily finds a BuffController on this object and adds one if none exists; if nothing is
	/// cached and m_gameObject is falsy it returns null, and every real* property below reads it
	/// without a null check.
	/// </summary>
	public override Battle.Buff.BuffController m_buffController
	{
		get
		{
			if (_buffController == null && m_gameObject)
			{
				_buffController = GetComponent<Battle.Buff.BuffController>();
				if (_buffController == null)
				{
					_buffController = gameObject.AddComponent<Battle.Buff.BuffController>();
				}
			}
			return _buffController;
		}
	}

	public Animator animator
	{
		get
		{
			return _animator;
		}
		set
		{
			_animator = value;
			InitCustomSMBs();
		}
	}

	public float bodyWidth
	{
		get
		{
			return bodyPont.width;
		}
	}

	/// <summary>
	/// Resolves the attack part through findAtkArm.curArm, passing this role; yields null when
	/// either findAtkArm or its curArm is missing.
	/// </summary>
	public override GameObject pAarm
	{
		get
		{
			if (findAtkArm != null && findAtkArm.curArm != null)
			{
				return findAtkArm.curArm.getAtkPart(this);
			}

			return null;
		}
	}

	/// <summary>
	/// The RoleBase on the attack part object, or null when there is no part or the part has no
	/// RoleBase.
	/// </summary>
	public RoleBase pAarmBase
	{
		get
		{
			if (pAarm != null)
			{
				return pAarm.GetComponent<RoleBase>();
			}
			return null;
		}
	}

	protected bool invincible_state
	{
		get
		{
			// Being in the "Start" or "Rush" state alone makes the role invincible through
			// realInvincible.
			return (curretStuts == "Start" || curretStuts == "Rush");
		}
	}

	public virtual bool Idle
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// 真实无敌
	/// </summary>
	public virtual bool realInvincible
	{
		get
		{
			// Any single source is enough. invincible_camera starts true and ResetInit sets it
			// back to true, so the role counts as invincible until that flag is cleared.
			return skillInvincible || invincible || invincible_appear ||
			invincible_camera || invincible_change || invincible_state || invincible_backUp ||
			m_buffController.isInvincible;
		}
	}

	/// <summary>
	/// 真实钢体
	/// </summary>
	public virtual bool realSteelBody
	{
		get
		{
			return skillSteelBody || steelBody || steelBody_changeRole || m_buffController.isSteelBody;
		}
	}


	public bool realArmor
	{
		get
		{
			// Steel body and the down/stand-up states from downReal also count as armor, so
			// realArmor is true whenever realSteelBody is.
			return skillArmor || skillArmor2 || m_buffController.isSuperArmor || realSteelBody || downReal;
		}
	}

	public bool downReal
	{
		get
		{
			// True for the StandUp, FallDown and KnockDown states numbered 1 or 2.
			return curretStuts == "StandUp1" || curretStuts == "StandUp2" || curretStuts == "StandUp2" ||
			curretStuts == "FallDown1" || curretStuts == "FallDown2" || curretStuts == "FallDown2" ||
			curretStuts == "KnockDown1" || curretStuts == "KnockDown2" || curretStuts == "KnockDown2";
		}
	}

	/// <summary>
	/// 真实冰冻状态
	/// </summary>
	public virtual bool realIsFreeze
	{
		get
		{
			// Either the buff or the role's own isFreeze flag freezes the role; the same OR
			// pattern is used by the other real* properties below.
			return m_buffController.isFreeze || isFreeze;
		}
	}
	/// <summary>
	/// Default aim point is the role's own position; subclasses can return another point for the
	/// given attacker.
	/// </summary>
	public virtual Vector3 getAtkPos(RoleBase atker)
	{
		return this.gameObject.transform.position;
	}
	public virtual GameObject getAtkPart(RoleBase atker)
	{
		return this.gameObject;
	}

	/// <summary>
	/// 真实无法移动
	/// </summary>
	public virtual bool realCannotAddForce
	{
		get
		{
			return m_buffController.isCannotAddForce || isCannotAddForce;
		}
	}

	/// <summary>
	/// 真实冻住动画
	/// </summary>
	public virtual bool realStopAnimation
	{
		get
		{
			return m_buffController.isStopAnimation || isStopAnimation;
		}
	}

	public virtual void initCallPos()
	{

	}

	/// <summary>
	/// 真实无法改变动画状态
	/// </summary>
	public virtual bool realCannotChangeAnim
	{
		get
		{
			return m_buffController.isCannotChangeAnim || isCannotChangeAnim;
		}
	}

	public virtual bool realImmune
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// 真正被嘲讽的状态
	/// </summary>
	public bool realRidicule
	{
		get
		{
			return m_buffController.isRidicule || isRidicule;
		}
	}
	/// <summary>
	/// 混战状态
	/// </summary>
	public bool isChaos
	{
		get
		{
			return m_buffController.isChaos;
		}
	}

	/// <summary>
	/// 吸食状态
	/// </summary>
	public bool isAddict
	{
		get
		{
			return m_buffController.isAddict;
		}
	}

	/// <summary>
	/// 缄默状态
	/// </summary>
	public bool realSilence
	{
		get
		{
			// Silence from buffs has no effect while the role has a real steel body.
			return m_buffController.isSilence && !realSteelBody;
		}
	}
	#endregion

	#region Timers
	protected virtual bool isFall
	{
		get
		{
			// Covers the three fall states Fall1 to Fall3.
			return curretStuts == "Fall1" || curretStuts == "Fall2" || curretStuts == "Fall3";
		}
	}

	protected virtual bool isStandUp
	{
		get
		{
			return curretStuts == "StandUp1" || curretStuts == "StandUp2" || curretStuts == "StandUp2";
		}
	}

	protected virtual bool isFallDown
	{
		get
		{
			return curretStuts == "FallDown1" || curretStuts == "FallDown2" || curretStuts == "FallDown2";
		}
	}

	public float gravityScale
	{
		get
		{
			if (m_rigidbody2d != null)
			{
				// With a rigidbody the scale is the product of three factors; for example 3 * 0.5
				// * 1 gives 1.5. Without one, only the skill factor is returned.
				return m_rig_gravityScale * skillGravityScale * pullInGravityScale;
			}
			else
			{
				return skillGravityScale;
			}
		}
	}
	protected int raycastHitGroundInfoNum = 0;
	/// <summary>
	/// A two-slot hit buffer paired with raycastHitGroundInfoNum, which ResetInit sets back to 0.
	/// </summary>
	protected RaycastHit2D[] raycastHitGroundInfo = new RaycastHit2D[2];

	public bool ignoreCollision { get; set; }
	#endregion
	public string[] atkState;

	#region External Classes and Components
	[SerializeField]
	protected SpineChangeDress body;

	[SerializeField]
	protected PersonChangeDress herobody;
	#endregion

	#region Data
	public bool IsBoss
	{
		get
		{
			// Needs _data to be set; ResetInit sets _data to null, so reading IsBoss before new
			// data is assigned throws.
			return _data.IsBoss;
		}
	}

	public bool IsMainRole
	{
		get
		{
			if (Data == null)
			{
				return false;
			}
			return Data.controlRole;
		}
	}

	public override FightRoleVo Data
	{
		get
		{
			return _data;
		}
	}

	public int career
	{
		get
		{
			return _career;
		}
	}

	public int _career
	{
		get
		{
			// Falls back to career 1 when no data is assigned.
			if (Data == null)
			{
				return 1;
			}
			return Data.career;
		}
	}

	protected bool IsAttackAniIng
	{
		get
		{
			// Once endAnimationNow is set, this is false whatever the current state name is.
			return !endAnimationNow && (GameInfo.IsAttack(curretStuts) || GameInfo.IsAtkInSkill(curretStuts));
		}
	}

	protected bool IsSkill
	{
		get
		{
			return !endAnimationNow && (GameInfo.IsSkill(curretStuts) || curretStuts.Equals("Aoyi"));
		}
	}

	public float xLast { get; set; }

	/// <summary>
	/// The main player in change-play mode reads and writes the shared FightChangePlay rage.
	/// Otherwise _rage is used, except that while teaching step Fight1021 is active and canAddRage
	/// is false, writes for the main player are ignored, which blocks decreases as well as
	/// increases.
	/// </summary>
	public float rage
	{
		get
		{
			if (FightEntrance.MainPlayer == this && GameInfo.fightSType.isChangePlay)
			{
				return M.BaseISingleton<FightChangePlay>.I.rage;
			}
			return _rage;
		}
		set
		{
			if (FightEntrance.MainPlayer == this)
			{
				if (GameInfo.fightSType.isChangePlay)
				{
					M.BaseISingleton<FightChangePlay>.I.rage = value;
				}
				else
				{
					if (FightTeachManager.isTeach && FightTeachManager.I.id == FightTeachId.Fight1021 && !(FightTeachManager.I.teachData as FihgtTeach2).canAddRage)
					{
						return;
					}
					_rage = value;
				}
			}
			else
			{
				_rage = value;
			}
		}
	}

	public int timeStart { get; private set; }
	#endregion

	#region Ground
	protected bool _isInGround;
	public Action OnEnterGround;
	public Action OnExitGround;
	public Action<RoleBase> onBuoyantTargetHeigth;

	public bool isInGround
	{
		get
		{
			return _isInGround;
		}
		// Fires OnExitGround on a true-to-false change and OnEnterGround on a false-to-true
		// change; assigning the same value fires nothing. ResetInit writes _isInGround directly,
		// so it raises no event.
		set
		{
			if (_isInGround != value)
			{
				if (_isInGround)
				{
					if (OnExitGround != null)
					{
						OnExitGround();
					}
				}
				else if (OnEnterGround != null)
				{
					OnEnterGround();
				}
			}
			_isInGround = value;
		}
	}
	#endregion

	#region Animation Variables
	public Transform shadowTr { get; set; }
	public Vector3 shadowLocalScale { get; set; }
	private bool applyRootMotion = false;
	private bool skillRootMotionChange = false;
	private bool skillApplyRootMotion = false;

	#region animator and clips
	[NonSerialized]
	public RoleBaseOnAnimatorMove roleBaseOnAnimatorMove;
	[HideInInspector]
	public OriginalInfo originalInfo;
	protected CheckRoleAnimation checkRoleAnimation;
	public bool ApplyRootMotion
	{
		get
		{
			// While a skill has taken over root motion, the skill's setting wins over the role's
			// own.
			if (skillRootMotionChange)
			{
				return skillApplyRootMotion;
			}
			else
			{
				return applyRootMotion;
			}
		}
	}
	public Vector3 AnimatorDeltaPositionScale
	{
		get
		{
			// Multiplies the role scale and the skill scale one component at a time; for example
			// (1.2, 1.3, 1) times (1, 1, 1) stays (1.2, 1.3, 1).
			return new Vector3(animatorDeltaPositionScale.x * skillAnimatorDeltaPositionScale.x, animatorDeltaPositionScale.y * skillAnimatorDeltaPositionScale.y, animatorDeltaPositionScale.z * skillAnimatorDeltaPositionScale.z);
		}
	}
	private Vector3 animatorDeltaPositionScale = Vector3.one;
	private Vector3 skillAnimatorDeltaPositionScale = Vector3.one;
	private Vector3 _animatorScale = Vector3.zero;
	#endregion

	#region StartAnimation
	public bool isInStartAnimation { get; protected set; }
	private String startAnimationState = string.Empty;
	private string appearState = string.Empty;
	/// <summary>
	/// Prefix of the pre-appear states, which are looked up as Appear_Before_1 to Appear_Before_5.
	/// </summary>
	private const string APPEAR_BEFORE_KEY = "Appear_Before_";
	/// <summary>
	/// False only while a pre-appear animation is running in ChooseAppearAnimation;
	/// canLockCameraAfterStart and needKillForNextWave depend on it.
	/// </summary>
	private bool afterAppearBefore = true;
	#endregion

	#region Hit/Stun/Down/etc
	//-- variables used in style fighters
	[NonSerialized]
	public float currentHitAnimationSpeed = 1.0f;
	[NonSerialized]
	public float hitAirTime;
	[NonSerialized]
	public float hitAirUpTime;
	[NonSerialized]
	public float airTime;
	[NonSerialized]
	public string currentHitAnimation = string.Empty;
	[NonSerialized]
	public float currentHitStunTime;

	[NonSerialized]
	public String standUpAnimation = string.Empty;
	[NonSerialized]
	public float standUpAnimationSpeed = 1.0f;
	[NonSerialized]
	public float stunTime1;
	[NonSerialized]
	public float stunTime2;
	[NonSerialized]
	public float standUpTime;
	[NonSerialized]
	public float verticalTotalForce;
	[NonSerialized]
	public String currentAirAnimation;
	[NonSerialized]
	public Boolean checkAirAnimation = false;
	protected Boolean checkStandUp = false;
	protected Boolean doHitAnimation = false;
	[NonSerialized]
	public float currentFallAnimationSpeed = 1.0f;
	#endregion

	#region JuggleSystem
	public float allStunTime
	{
		get
		{
			return stunTime2 + stunTime1;
		}
	}
	[NonSerialized]
	public int airJuggleHits;
	protected bool isZoomBoss = false;
	protected float maxAirJuggleHitTime = 5.0f;
	protected float airJuggleHitTime = -1;
	#endregion
	#endregion

	#region 专用位置
	protected float widthBody = 0f;

	public FindAtkArm findAtkArm { get; private set; }
	public LeadManager leader { get; private set; }

	public virtual bool canLockCameraAfterStart
	{
		get
		{
			return Data.canLockInCamera && afterAppearBefore;
		}
	}

	public bool needKillForNextWave
	{
		get
		{
			// False only while the role has a pre-appear state that has not finished yet.
			return !(hasAppearBeforeState && !afterAppearBefore);
		}
	}
	#endregion

	#region 层级
	private int _layer;
	public LayerM.LayerItem layerItem;
	#endregion

	protected bool IsStartAct = false;
	protected bool _isAfterStartSelet;
	protected bool _targetInScene;//目标在场景内
	protected bool _targetInCamera;//目标在照相机内

	/*-----< moving and walking >-----*/
	protected float speedx;
	private float WalkPoint = 0f;
	private bool IsWinWalk = false;
	protected int WalkDir;
	protected bool IsWalkRun = false;
	private float currentX;
	protected bool IsMoveArrow = false;
	public bool IsvelocityZero;

	/*-----< attack configurations >-----*/
	//先使用攻击的连按状态 true 为被使用中
	protected bool IsASetAttack;
	protected int ASetNum = 0;
	private bool IsAttack = true;
	protected Coroutine coroutine_JugeAnimatorEnd;
	protected bool endAnimationNow;
	private bool IsNextAttack = false, IsNextOneAttack = false;
	protected int Next = 0, NextOne = 0;
	private string NextName = string.Empty;
	protected string NextCurrent = string.Empty;
	protected string tbNmae = string.Empty;
	private bool Isteach = false;
	private string SprintRecordRL;
	private bool IsThird = false;
	private float xSprintStart = 0f, xSprintEnd = 0f;
	private bool IsCdEnd = false;
	protected float sprintCd;
	private List<GameObject> SprintSmokeEff = new List<GameObject>();
	private GameObject SprintEff;
	private EffEnd SprintEffEnd;
	private int ClickSkillId;
	private int curstatusId = 0;
	protected bool IsRepel = false;
	private List<RoleBase> listRide = new List<RoleBase>();
	protected List<UnityEngine.Object> pushForceTargetOnThisFixedUpdate1 = new List<UnityEngine.Object>();
	protected List<UnityEngine.Object> pushForceTargetOnThisFixedUpdate2 = new List<UnityEngine.Object>();
	protected string HurtRepelDir = string.Empty;
	private int AttackMax = 4;
	private bool IsRunWin;
	private Dictionary<RoleStateType, bool> dicCanDo = new Dictionary<RoleStateType, bool>();

	#region 常用变量
	private bool _valid = true;
	private bool _hideOrappear = true;
	#endregion

	#region 变身
	private Vector3 _Position;
	#endregion

	#region Sprint
	private GameObject roletp;
	private GameObject roletp1;

	//--------- 瞄准-----------

	protected Transform selectApertureTr;

	#endregion

	#region Stealth
	protected bool IsStealth;
	private bool StealthDie = false;
	#endregion
	protected int attack5Time = 0;


	protected bool IsShake = false;
	private Vector3 shakePos;

	private SpriteRenderer[] _bodySprite;
	private Material matDefault;
	private Material matWhite;
	private ParticleSystem[] par;

	#region AI操作方案
	protected AIManager aiManager;
	#region Ai方案
	protected AIActionVo _nextAiVo;//目标攻击
	private string ToAtkName = string.Empty;
	//忽略AI机制
	public bool isToComb = false;
	public bool isRepeatAi = false;

	//交错后距离多少进行时间hurt和follow转换
	public float disNeedBack;
	//交错后X修正
	public float xForNeedBack;
	private float _a = 1;
	private SpriteRenderer shaderSpriteRender;
	private Transform lastShaderTr;

	private SpriteRenderer selectApertureRender;
	private Transform lastselectApertureTr;

	private Vector3 selectAppeartureLocalScale;

	//大招镜头
	private SkillZoomVo skillZoomVo;

	private List<AudioSource> listAudioSource = new List<AudioSource>();
	public AIChangeVo curAiCvo;
	protected string curAiAction;
	public AIAtkType AI = AIAtkType.Common;
	[NonSerialized]
	public AIIdleType AIIdle = AIIdleType.Stand;
	#endregion

	#endregion

	#region Passive
	[HideInInspector]
	public PassiveSeffBuff psb = null;

	private float shieldBlood = 0f;
	private bool IsShield = false;
	private GameObject shieldObj;
	#endregion

	#region 出现动画
	private Dictionary<string, bool> _existStatus = new Dictionary<string, bool>();
	#endregion
	
	protected override void Awake()
	{
		base.Awake();
		// Assigning through the animator property also runs InitCustomSMBs.
		animator = gameObject.GetComponentInChildren<Animator>();
		defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
		animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
		_skeletonAn = gameObject.GetComponentInChildren<Spine.Unity.SkeletonMecanim>(true);

		ProcessApplyRootMotion();

		_collider = gameObject.GetComponent<Collider2D>();
		// Requires the main camera to carry a FightEntrance.
		fight = Camera.main.GetComponent<FightEntrance>();

		// Gravity is forced to 3 and mirrored into m_rig_gravityScale, which gravityScale
		// multiplies.
		m_rigidbody2d.gravityScale = 3f;
		m_rig_gravityScale = m_rigidbody2d.gravityScale;

		originalInfo.animator = animator;
		if (!IsRide)
		{
			// While IsRide is false, a child named BodyTrigger must exist, because the Find result
			// is dereferenced right away.
			originalInfo.bodyTrigger = m_transform.Find("BodyTrigger").gameObject;
		}

		// The body collider becomes solid and the trigger copies its offset and size so both share
		// one shape; this path needs both colliders to be BoxCollider2D.
		if (originalInfo.bodyTrigger && _collider != null)
		{
			BoxCollider2D boxBODY = _collider as BoxCollider2D;
			BoxCollider2D bt = originalInfo.bodyTrigger.GetComponent<BoxCollider2D>();
			boxBODY.isTrigger = false;
			bt.isTrigger = true;
			bt.offset = boxBODY.offset;
			bt.size = boxBODY.size;
		}
		if (!IsRide)
		{
			originalInfo.hurtTrigger = m_transform.Find("HurtTrigger").gameObject;
		}

		// AI, arm lookup and lead are set up last, after colliders and animator are cached.
		InitAI();
		InitFindArm();
		InitLead();
	}
	/// <summary>
	/// 初始化技能连招
	/// </summary>
	protected void InitAtkState()
	{
		// Attack5 is not in this list; the order of the names here becomes the order of atkState.
		string[] atkstatenames = new string[] {
			"Attack1",
			"Attack2",
			"Attack3",
			"Attack4",
			"Attack6",
			"Attack7",
			"Attack8",
			"Attack9",
};
		List<string> list = new List<string>();
		foreach (string name in atkstatenames)
		{
			// A name is kept only if it exists as a state and also has a skill entry; for example,
			// with states Attack1 to Attack4 but skills only for Attack1 and Attack2, atkState
			// becomes {Attack1, Attack2}.
			if (IsExistStatus(name))
			{
				if (!this._data.skills.ContainsKey(name))
				{
					continue;
				}
				list.Add(name);
			}

		}
		atkState = list.ToArray();
		CalculateAttack();
	}

	//变身管理
	private void InitChange()
	{
		// Does nothing without change data; each call that passes this check adds another
		// FightChangeManage2 component.
		if (Data.change == null)
		{
			return;
		}


		FightChangeManage2 fc = gameObject.AddComponent<FightChangeManage2>();
		fc.SetData(Data.change);
	}

	protected override void Start()
	{
		base.Start();

		InitCustomSMBs();

		// Copies the original buoyancy values into the working values used at runtime.
		buoyantForce = originalBuoyantForce;
		buoyantHeight = originalBuoyantHeight;
		buoyantVecocity = originalBuoyantVecocity;

		shadowTr = this.SearchTransform(m_gameObject, "Shadow");
		originalInfo.shadowTr = shadowTr;
		// The original and current shadow scale are recorded only when a Shadow transform is
		// found.
		if (shadowTr)
		{
			originalInfo.shadowScale = shadowTr.localScale;
			shadowLocalScale = originalInfo.shadowScale;
		}
	}

	private void SetAppearBeforeState()
	{
		string key = APPEAR_BEFORE_KEY;
		List<string> stateList = new List<string>();
		// Checks Appear_Before_1 to Appear_Before_5 on layer 0 and keeps the ones that exist.
		for (var i = 0; i < 5; i++)
		{
			string s = key + (i + 1);
			if (animator == null)
			{
				break;
			}
			if (animator.HasState(0, Animator.StringToHash(s)))
			{
				stateList.Add(s);
			}
		}

		if (stateList.Count > 0)
		{
			// A random one of the found states is used; with none found, Data.appearState is used
			// only if it carries the prefix. If neither applies, startAnimationState keeps its old
			// value.
			startAnimationState = stateList.ToArray().GetRandom<string>();
		}
		else if (Data.appearState.StartsWith(APPEAR_BEFORE_KEY))
		{
			startAnimationState = Data.appearState;
		}
	}
	private bool hasAppearBeforeState
	{
		get
		{
			return !string.IsNullOrEmpty(startAnimationState);
		}
	}
	private bool hasAppearState {
		get
		{
			return !string.IsNullOrEmpty(appearState);
		}
	}
	private void SetAppearState() {
		if (!Data.isAppear)
		{
			return;
		}
		List<string> stateList = new List<string>();
		string key = "Appear_";
		// Collects Appear_1 to Appear_5 on layer 0; unlike SetAppearBeforeState, this loop needs
		// animator to be set.
		for (var i = 0; i < 5; i++)
		{
			string s = key + (i + 1);
			if (animator.HasState(0, Animator.StringToHash(s)))
			{
				stateList.Add(s);
			}
		}
		appearState = Data.appearState;
		// The configured state wins when it exists; otherwise a random Appear_n is picked if any
		// was found.
		if (string.IsNullOrEmpty(appearState) || !IsExistStatus(appearState))
		{
			if (stateList.Count > 0)
			{
				appearState = stateList.ToArray().GetRandom<string>();
			}
		}
		// Falls back to a "Rush" entrance when no appear state is left, the role has a Rush state
		// and no teaching is running.
		if(string.IsNullOrEmpty(appearState) && IsExistStatus("Rush") && !TeachStepManage.IsTeach()) {
			appearState = "Rush";
		}
	}
	private bool hasAppear
	{
		get
		{
			// Any appearance is turned off while the user's teaching ID equals ID_Fight1.
			return (hasAppearBeforeState || (Data.isAppear && hasAppearState)) && !(DataPort.user.data != null && TeachStepManage.ID_Fight1 == DataPort.user.data.teachID);
		}
	}

	protected virtual void AppearAnimation() {
	}

	public virtual IEnumerator ChooseAppearAnimation()
	{
		// When there is no appearance this ends without calling AppearEnd.
		if (!hasAppear)
		{
			yield break;
		}

		if (GameInfo.isFightEnd)
		{
			yield break;
		}

		// Makes realInvincible true from this point on.
		invincible_appear = true;

		isInStartAnimation = true;
		// AI is switched off while the entrance plays.
		if (aiManager != null) {
			aiManager.isOpen = false;
		}
		var isStartAnimation = false;
		if (hasAppearBeforeState)
		{
			isStartAnimation = true;
		}
		if (isStartAnimation)
		{

			afterAppearBefore = false;
			CheckBloodTerack(false);
			Valid(false);

			// Cross-fading with zero duration and then stepping the animator by 0.02 seconds makes
			// the state info below already report the new state in this same frame.
			animator.CrossFadeInFixedTime(startAnimationState, 0);

			animator.Update(0.02f);

			var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

			// Waits one frame per pass until the state reaches the end of its first play.
			while (stateInfo.normalizedTime < 1)
			{
				yield return null;
				stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			}
			// Uses the Attack1 skill, otherwise Skill1, and waits until at least one opponent is
			// within its distance; with neither skill there is no wait.
			var curAttack = _data.skills.ContainsKey("Attack1") ? _data.skills["Attack1"] : (_data.skills.ContainsKey("Skill1") ? _data.skills["Skill1"] : null);
			if (curAttack != null)
			{
				while (GetViewOpposition(curAttack.distance).Count <= 0)
				{
					yield return null;
				}
			}
			if (string.IsNullOrEmpty(appearState))
			{
				// Turns the suffix of the pre-appear name into an appear name: "Appear_Before_3"
				// gives "Appear_3", which is kept only if that state exists.
				int index = startAnimationState.LastIndexOf("_") + 1;
				appearState = "Appear_" + startAnimationState.Substring(index, startAnimationState.Length - index);
				appearState = animator.HasState(0, Animator.StringToHash(appearState)) ? appearState : string.Empty;
			}

		}

		afterAppearBefore = true;

		if (GameInfo.isFightEnd)
		{
			yield break;
		}

		if (IsAppearHold)
		{
			// Subclasses can hold the entrance here through IsAppearHold and AppearHold.
			yield return StartCoroutine(AppearHold());
		}
		CheckBloodTerack(isStartAnimation);

		if (!string.IsNullOrEmpty(appearState))
		{


			if (GameInfo.isFightEnd)
			{
				yield break;
			}

			if (Data.IsBoss)
			{
				isZoomBoss = true;
			}
			// The zoomed boss entrance runs at most once until ResetInit clears isInitAppeared,
			// and it subscribes OnPauseInAppear to pause changes.
			if (Data.isZoomAppear && !isInitAppeared)
			{
				FightPause.onPauseHandle += OnPauseInAppear;
				AppearManager.BossAppear(this);
				isInitAppeared = true;
			}

			// Waits until the camera has finished tweening to the animator.
			while (CameraManager.I.isTweenToAnimator)
			{
				yield return null;
			}

			if (GameInfo.isFightEnd)
			{
				yield break;
			}

			Valid(false);
			BeforeAppearAction();
			// A "Rush" entrance sprints in the facing direction instead of playing a state.
			if (appearState == "Rush")
			{
				Sprint(Face);
			}
			else if (!string.IsNullOrEmpty(appearState))
			{
				// X falls in 0.9 to 1.5 and Y in 1.1 to 1.6. The factors multiply the current
				// scale, so with X 1.2 and Y 1.3 a scale of (1, 1, 1) becomes (1.2, 1.3, 1);
				// repeated entrances compound until ResetInit restores Vector3.one.
				float X = 1 + UnityEngine.Random.Range(-0.1f, 0.5f);
				float Y = 1 + UnityEngine.Random.Range(0.1f, 0.6f);

				animatorDeltaPositionScale = new Vector3(animatorDeltaPositionScale.x * X, animatorDeltaPositionScale.y * Y, 1);

				// The state name is recorded before the state is played, so checks on curretStuts
				// see the appear state at once.
				curretStuts = appearState;

				animator.PlayInFixedTime(appearState);

				AppearAnimation();

				// Steps the animator once so the new state is active before
				// CheckChooseAppearAnimationEnd starts watching it.
				animator.Update(0.01f);

				StartCoroutine(CheckChooseAppearAnimationEnd());
			}
		}
		else
		{
			// Without an appear state the entrance ends right away.
			AppearEnd();
		}
	}

	protected virtual void BeforeAppearAction() {

	}

	protected virtual bool IsAppearHold
	{
		get
		{
			return false;
		}
	}

	protected virtual IEnumerator AppearHold()
	{
		yield break;
	}

	protected void OnPauseInAppear(bool p) {
		// While p is true the animator follows scaled time; otherwise it runs on unscaled time, so
		// the entrance keeps its pace whatever the time scale is.
		if (p)
		{
			animator.updateMode = AnimatorUpdateMode.Normal;
		}
		else
		{
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
	}

	/// <summary>
	/// Returns the fields to their starting values. Since the working buoyancy values are set to
	/// zero here and Start copies the originals only once, they stay zero until something else sets
	/// them.
	/// </summary>
	protected virtual void ResetInit()
	{
		IsDie = false;
		IsInDie = false;
		_isAfterStartSelet = false;
		isInitAppearEnd = false;
		isInitAppeared = false;
		originalBuoyantHeight = 3.5f;
		originalBuoyantForce = 4500;
		originalBuoyantVecocity = 3;

		_canInitPos = false;
		_canSelected = true;
		_isHitEffect = true;
		_isParted = false;

		SprintForce = 25f;

		buoyantHeight = 0f;
		buoyantForce = 0f;
		buoyantVecocity = 2;
		useBuoyantForce = false;

		IsRide = false;

		invincible = false;
		invincible_appear = false;
		invincible_camera = true;
		invincible_change = false;
		steelBody = false;
		steelBody_changeRole = false;
		skillArmor = false;
		skillArmor2 = false;
		isFreeze = false;

		isCannotAddForce = false;
		isStopAnimation = false;
		isCannotChangeAnim = false;
		isRidicule = false;

		m_rig_gravityScale = 3f;

		skillInvincible = false;
		skillSteelBody = false;
		skillGravityScale = 1f;

		BloodHight = 2.2f;
		MinHitDistance = 2.8f;

		IsBorder = false;

		IsHitEnmey = false;
		IsStopMove = false;

		Face = "right";

		IsHitBack = false;

		hitRecover = 0f;
		dtime = 0.2f;
		bodyWide = 0;
		// With _data null, IsMainRole returns false and _career returns 1 until new data arrives.
		_data = null;
		maxHitRecover = 0f;
		lastHitRecoverTime = 0f;

		curretStuts = string.Empty;
		IsAttack = true;
		IsHurt = false;
		IsHurtFly = false;
		HurtRepelDir = string.Empty;
		IsCut = false;
		Pause = false;
		cd = 0f;

		JsAttackOnes = 0;
		AttackMax = 4;
		xLast = 0f;
		moveVelocity = Vector2.zero;

		_isInGround = false;

		hitAirTime = 0f;
		hitAirUpTime = 0f;
		airTime = 0f;

		currentHitAnimationSpeed = 1;
		currentHitStunTime = 0;
		currentHitAnimation = string.Empty;

		standUpAnimationSpeed = 1;
		standUpAnimation = string.Empty;

		stunTime1 = 0;
		stunTime2 = 0;
		standUpTime = 0;

		verticalTotalForce = 0;

		currentAirAnimation = string.Empty;
		checkAirAnimation = false;

		currentFallAnimationSpeed = 1;

		checkStandUp = false;
		doHitAnimation = false;

		airJuggleHits = 0;
		maxAirJuggleHitTime = 5;
		airJuggleHitTime = -1;

		raycastHitGroundInfoNum = 0;

		applyRootMotion = false;
		skillRootMotionChange = false;
		skillApplyRootMotion = false;

		animatorDeltaPositionScale = Vector3.one;
		skillAnimatorDeltaPositionScale = Vector3.one;

		startAnimationState = string.Empty;
		appearState = string.Empty;

		hitEffectChange = false;

		ignoreCollision = false;

		isInStartAnimation = false;
		afterAppearBefore = true;

		isZoomBoss = false;
		IsStartAct = false;
		_targetInScene = false;
		_targetInCamera = false;
		IsWinWalk = false;
		IsWalkRun = false;

		IsMoveArrow = false;
		IsvelocityZero = false;

		IsASetAttack = false;

		IsNextAttack = false;
		IsNextOneAttack = false;
		Isteach = false;
		IsThird = false;

		IsCdEnd = false;
		IsRunWin = false;
		_hideOrappear = true;


		StealthDie = false;
		IsStealth = false;
		IsShake = false;
		isToComb = false;
		isRepeatAi = false;
		endAnimationNow = false;
		#region AI
		Face = "right";
		curretStuts = string.Empty;
		HurtRepelDir = string.Empty;
		currentHitAnimation = string.Empty;
		standUpAnimation = string.Empty;
		currentAirAnimation = string.Empty;
		startAnimationState = string.Empty;
		appearState = string.Empty;
		NextName = string.Empty;
		NextCurrent = string.Empty;
		tbNmae = string.Empty;
		SprintRecordRL = string.Empty;
		ToAtkName = string.Empty;
		curstatusId = 0;
		// A role that has been reset starts from the Stand state.
		currentState = Battle.Enum.PossibleStates.Stand;

		checkRoleAnimation = null;

		Valid(false);
		#endregion

		if (shadowTr != null)
		{
			shadowTr.gameObject.SetActive(false);
		}
		// Events and invokes are cleared after the fields are reset; the passive manager is
		// dropped last.
		CleanEvent();
		PassiveManger = null;
	}


	/// <summary>
	/// 清理事件
	/// </summary>
	protected virtual void CleanEvent()
	{

		// Cancels every pending Invoke on this component.
		CancelInvoke();

		OnSetStatus = null;
		onChangeHp = null;

		OnEnterGround = null;
		OnExitGround = null;
		onBuoyantTargetHeigth = null;
		onSkill = null;
		// Goes through the cameraManager setter, which makes no BorderIgnore call for null.
		cameraManager = null;
	}
}
