/*
 * Drives a boss made of three animated parts (left, body, right) through two phases, keyed on
 * aStatus. In phase 1 hits go to the main hp. Once hp drops below half, Died1 and Variant switch
 * to phase 2, where damage fills down two foot pools by the side of the attacker. Emptying both
 * pools knocks the boss Down, and then the main hp is exposed again. Each AI tick in
 * OnChangeAction reads curStatus, starts one animation, and schedules OnRandomTimeEnd by Invoke;
 * that call clears inAction and reports back to the AI manager. The intro loads a paused prefab in
 * InitData, starts it one second into AppearHold, and ends it after twelve seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Battle;

public class Boss_SnowCastle : Enmey {
	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static Boss_SnowCastle I = null;
	/// <summary>
	/// Queued by OnHitInArm, then applied and cleared in EndAnimation.
	/// </summary>
	protected string nextStuts;
	/// <summary>
	/// Chance, from 0 to 1, that a matching skill hit queues the Defy status.
	/// </summary>
	private const float DEFY_RATIO = 0.5f;
	private const string DEFY = "Defy";
	private string curStatus = string.Empty;
	/// <summary>
	/// Phase marker: 1 at start, and 2 after the half-hp transition in OnChangeAction.
	/// </summary>
	public int aStatus = 1;
	/// <summary>
	/// False until the first AI tick, which sets up the camera and plays Show instead of choosing
	/// an action.
	/// </summary>
	private bool isSetCamera ;
	public Animator aBodyL;
	public Animator aBody;
	public Animator aBodyR;
	public GameObject HurtTriggerL;
	public GameObject HurtTrigger;
	public GameObject HurtTriggerC;
	public GameObject HurtTriggerR;
	public BloodTrack bloodTrackL;
	public BloodTrack bloodTrackR;
	public string TempFace = "left";
	public virtual bool canLockCamera { get { return true; } set { } }
	/// <summary>
	/// True from the moment an action is chosen until OnRandomTimeEnd, and OnChangeAction returns
	/// early while it is set.
	/// </summary>
	private bool inAction;
	private float keepDis = 0f;
	private bool isAttack2 = false;
	private float distance;
	/// <summary>
	/// Replaced on the first AI tick by floor(maxHp / 10); for example, maxHp 12345 gives 1234.
	/// </summary>
	private float maxFeetBlood = 1000f;
	/// <summary>
	/// Static, so it is shared by every instance. Down1 and Down2 set it, and the start of each
	/// OnChangeAction clears it.
	/// </summary>
	public static bool isDown;
	/// <summary>
	/// Foot pools start at 0 and are filled by resetBlood in Variant and after each Down.
	/// </summary>
	private float feetBloodR = 0f;
	private float feetBloodL = 0f;
	/// <summary>
	/// Static, so once the first phase-1 choice has played King_Attack10 it stays set for later
	/// instances.
	/// </summary>
	public static bool hasCatapult = false;

	protected override void Awake()
	{
		this.m_stageObject = this;
		this.m_transform = base.transform;
		this.m_gameObject = base.gameObject;
		Boss_SnowCastle.I = this;
		this.animator = base.gameObject.GetComponentInChildren<Animator>();
		this.defaultHitParticle = base.GetComponentInChildren<DefaultHitParticle>();
		this.animatorController = base.gameObject.GetComponentInChildren<RoleAnimatorContrl>();
		this.ProcessApplyRootMotion();
		this._collider = base.gameObject.GetComponent<Collider2D>();
		this.fight = Camera.main.GetComponent<FightEntrance>();
		// Forces a gravity scale of 3 and stores it as the value to restore.
		this.m_rigidbody2d.gravityScale = 3;
		this.m_rig_gravityScale = this.m_rigidbody2d.gravityScale;
		this.originalInfo.animator = this.animator;
		if (!this.IsRide)
		{
			this.originalInfo.bodyTrigger = base.transform.Find("BodyTrigger").gameObject;
		}
		// Makes the root collider solid and the body trigger a copy of its offset and size, so the
		// hit area matches the physical box.
		if ((bool)this.originalInfo.bodyTrigger && this._collider != null)
		{
			BoxCollider2D boxCollider2D = this._collider as BoxCollider2D;
			BoxCollider2D component = this.originalInfo.bodyTrigger.GetComponent<BoxCollider2D>();
			boxCollider2D.isTrigger = false;
			component.isTrigger = true;
			component.offset = boxCollider2D.offset;
			component.size = boxCollider2D.size;
		}
		// Foot blood bars stay hidden until phase 2 turns them on.
		this.bloodTrackL.gameObject.SetActive(false);
		this.bloodTrackR.gameObject.SetActive(false);
		this.InitAI();
		InitFindArm();
		InitLead();
	}

	protected override void Start()
	{
		base.Start();
		InitCustomSMBs();
		this.buoyantForce = this.originalBuoyantForce;
		this.buoyantHeight = this.originalBuoyantHeight;
		this.buoyantVecocity = this.originalBuoyantVecocity;
		this.shadowTr = this.m_gameObject.SearchTransform("Shadow");
		this.originalInfo.shadowTr = this.shadowTr;
		if (this.shadowTr != null)
		{
			this.originalInfo.shadowScale = this.shadowTr.localScale;
			this.shadowLocalScale = this.originalInfo.shadowScale;
		}
	}

	public override void InitData(FightRoleVo roleVo)
	{
		this._skeletonAn = base.gameObject.GetComponentInChildren<SkeletonMecanim>();
		// Shrinks the skeleton to 1% while the intro prefab plays; MyInitAppearEnd restores full
		// scale.
		this._skeletonAn.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		base.InitData(roleVo);
		MyInitAppear();
	}
	private void MyInitAppear() {
		// The intro prefab's animator is frozen at speed 0 until startAnAnimator plays "Appear_1".
		GameObject go = LoadManager.GetBundleAsset<GameObject>("fight/role","b_snow_castleinit");
		this.bno = (GameObject)GameObject.Instantiate(go);
		this.anAnimator = this.bno.GetComponentInChildren<Animator>();
		this.anAnimator.speed = 0;

	}
	/// <summary>
	/// Runs twelve seconds into AppearHold. It removes the intro object, shows the real boss, and
	/// calls the base AppearEnd, because this class overrides AppearEnd with an empty body. Setting
	/// isInitAppearEnd then lets AppearHold finish.
	/// </summary>
	private void MyInitAppearEnd() {
		GameObject.Destroy(bno);
		bno = null;
		this._skeletonAn.transform.localScale = new Vector3(1f, 1f, 1f);
		this.bloodTrack.SetEnabled2(false);
		this.SetHideAndAppear(true, true);
		AnimatorUnScaledTime.Add(this.gameObject);
		AnimatorUnScaledTime.Remove(this.gameObject);
		Data.isZoomAppear = true;
		this.isZoomBoss = true;
		base.AppearEnd();
		this.isInitAppearEnd = true;
	}

	protected override void AppearEnd()
	{
	}
	private void startAnAnimator() {
		AnimatorUnScaledTime.Add(this.bno);
		this.anAnimator.Play("Appear_1");
		this.anAnimator.speed = 1;
	}
	protected override bool IsAppearHold { get { return true; } }
	/// <summary>
	/// Schedules the intro start after one second and the intro end after twelve seconds. It then
	/// polls isInitAppearEnd, and because of the two yields per loop it checks every second frame.
	/// </summary>
	protected override IEnumerator AppearHold()
	{
		this.InitAppear();
		AppearManager.BossAppear(this);
		FightPause.onPauseHandle += new System.Action<bool>(this.OnPauseInAppear);
		DelayActionManager.I.DelayAction(new System.Action(startAnAnimator), 1f, true, true);
		DelayActionManager.I.DelayAction(new System.Action(MyInitAppearEnd), 12f, true, true);
		while (true) {
			yield return null;
			if (this.isInitAppearEnd) {
				break;
			}
			yield return null;
		}
		yield break;
	}

	private void InitAppear()
	{
		if (this.isInitAppeared)
		{
			return;
		}
		this.isInitAppeared = true;
	}

	public override bool realSteelBody { get { return true; } }
	/// <summary>
	/// Gives attackers a point 10 units to the side they stand on, but only while that side's foot
	/// pool is above 0; otherwise it gives the boss centre. For example, with the boss at x=5, an
	/// attacker at x=8 and feetBloodR 300, the result is (15, y, z). In phase 1 or while down, the
	/// result is always the centre.
	/// </summary>
	public override Vector3 getAtkPos(RoleBase atker)
	{
		float rightX = base.transform.position.x + 10;
		float leftX = base.transform.position.x - 10;
		Vector3 temp;
		if (isDown || this.aStatus == 1) {
			return base.transform.position;
		}
		if (this.feetBloodR > 0) {
			if (atker.transform.position.x >= base.transform.position.x) {
				temp = new Vector3(rightX, base.transform.position.y, base.transform.position.z);
				return temp;
			}
		} 
		if (this.feetBloodL > 0) {
			if (atker.transform.position.x < base.transform.position.x) {
				temp = new Vector3(leftX, base.transform.position.y, base.transform.position.z);
				return temp;
			}
		}
		return base.transform.position;
	} 
	/// <summary>
	/// Picks the foot trigger on the attacker's side if that pool is above 0, otherwise the other
	/// foot if its pool is above 0, otherwise the whole boss. Phase 1 and the down state always
	/// return the whole boss.
	/// </summary>
	public override GameObject getAtkPart(RoleBase atker)
	{
		float rightX = base.transform.position.x + 10;
		float leftX = base.transform.position.x - 10;
		if (isDown || this.aStatus == 1) {
			return base.gameObject;
		}
		if (atker.transform.position.x >= base.transform.position.x && HurtTriggerR != null) {
			if (this.feetBloodR > 0) {
				return HurtTriggerR;
			} else if (feetBloodL > 0) {
				return HurtTriggerL;
			}
		}
		if (atker.transform.position.x < base.transform.position.x && HurtTriggerL != null) {
			if (this.feetBloodL > 0) {
				return HurtTriggerL;
			} else if (feetBloodR > 0) {
				return HurtTriggerR;
			}
		}
		return base.gameObject;
	} 
	/// <summary>
	/// Does not call the base Update. While valid, it only removes the enemy once the fight is
	/// closing.
	/// </summary>
	protected override void Update()
	{
		if (!this.valid)
		{
			return;
		}
		if (GameInfo.isReadyToCloseFight)
		{
			this.removeEnemy();
		}
	}
	public override void InitCustomSMBs()
	{
		// Every CustomSMB on all three part animators is given this object, so the state
		// behaviours on each part can reach the boss.
		CustomSMB[] behaviours = this.aBody.GetBehaviours<CustomSMB>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			behaviours[i].Init(this.m_gameObject);
		}
		behaviours = this.aBodyR.GetBehaviours<CustomSMB>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			behaviours[i].Init(this.m_gameObject);
		}
		behaviours = this.aBodyL.GetBehaviours<CustomSMB>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			behaviours[i].Init(this.m_gameObject);
		}
	}
	public void setHurtTrigger(bool t) {
		this._canSelected = t;
	}
	public void setIsHitEffect(bool t) {
		this._isHitEffect = t;
	}
	protected override void OnChangeAction(AIChangeVo vo)
	{
		// Cleared on every call, including calls that return early, so the down state lasts only
		// until the next AI tick.
		isDown= false;
		if (this.inAction)
		{
			return;
		}
		if (this.IsDie || this.IsInDie)
		{
			return;
		}
		if (!base.GetStateType (RoleStateType.Control) || isInStartAnimation) {
			return;
		}
		if (this.leader != null && !this.leader.BefortAction())
		{
			return;
		}
		this.skillInvincible = false;
		this.curAiCvo = vo;
		RandomFloat randomFloat;
		string emptyStatus = string.Empty;
		if (this.curAiCvo.type != AIChangeType.AttackCur)
		{
			this.isToComb = false;
		}
		this.isRepeatAi = false;
		this.disNeedBack = 0f;
		// Cancels pending timers so only one OnRandomTimeEnd is ever queued.
		this.CancelAIInvoke();
		this.inAction = true;
		System.Random random = new System.Random();
		// One roll from 0 to 100 is shared by every random choice made in this tick.
		randomFloat = new RandomFloat(0f, 100f);
		if (this.gameObject == null) {
			return;
		}
		// Distance is measured on x only.
		if (this.gameObject != null && this.pAarm != null)
			this.distance = Vector2.Distance (new Vector2 (this.gameObject.transform.position.x, 0), new Vector2 (this.pAarm.transform.position.x, 0));
		// Phase change: for example, with maxHp 10000 and hp 4000 while still in phase 1, Died1
		// plays, aStatus becomes 2 and the camera lock is released.
		if (this._data.hp > 0 && this._data.hp < this._data.maxHp/2 && this.aStatus == 1) {
			Died1();
			this.aStatus = 2;
			cameraManager.UnLockCameraPos ();
			return;
		}
		// Phase 1 takes hits through the central trigger only, and the foot bars stay hidden.
		if (this.aStatus == 1) {
			HurtTriggerL.SetActive(false);
			HurtTriggerR.SetActive(false);
			HurtTriggerC.SetActive(false);
			HurtTrigger.SetActive(true);
			bloodTrackL.gameObject.SetActive(false);
			bloodTrackR.gameObject.SetActive(false);
			this._isHitEffect = true;
		} 
		// Phase 2 exposes both foot triggers and bars, and the central trigger is turned off.
		if (this.aStatus == 2) {
			HurtTriggerL.SetActive(true);
			HurtTriggerR.SetActive(true);
			HurtTrigger.SetActive(false);
			bloodTrackL.gameObject.SetActive(true);
			bloodTrackR.gameObject.SetActive(true);
			if (isDown)
				this._isHitEffect = true;
			else
				this._isHitEffect = false;
		}
		// First tick only: locks the boss-appear camera on the boss's x, scales all blood bars by
		// 16, sizes the foot pools, and plays Show.
		if (!isSetCamera) {
			Data.cameraAnimator = false;
			cameraManager.SetCamera(CameraType.BossAppear, new object[]{this});
			cameraManager.LockCameraPos (base.transform.position.x);
			GameInfo.SetAllBloodlocalScale (16);
			isSetCamera = true;
			maxFeetBlood = Mathf.Floor(this._data.maxHp / 10);
			Show();
			return;
		}
		this.moveVelocity = Vector3.zero;
		// Follow-up steps chosen by curStatus: Died1 leads to Variant, and Show leads to ShowS.
		// King_Attack1 to King_Attack7 lead to the matching leg or body Attack with its own delay.
		// King_Attack8 to King_Attack10 match nothing here and go on to a fresh random choice.
		if (this.curStatus.Equals("Died1")) {
			Variant();
			return;
		} else if (this.curStatus.Equals("Show")) {
			ShowS();
			return;
		} else if (this.curStatus.Equals("King_Attack3")) {
			Attack(3, 5f);
			return;
		} else if (this.curStatus.Equals("King_Attack1")) {
			Attack(1, 3f);
			return;
		} else if (this.curStatus.Equals("King_Attack2")) {
			Attack(2, 6f);
			return;
		} else if (this.curStatus.Equals("King_Attack4")) {
			Attack(4, 3f);
			return;
		} else if (this.curStatus.Equals("King_Attack5")) {
			Attack(5, 3f);
			return;
		} else if (this.curStatus.Equals("King_Attack6")) {
			Attack(6, 7f);
			return;
		} else if (this.curStatus.Equals("King_Attack7")) {
			Attack(7, 3f);
			return;
		} else if (this.curStatus.Equals("Down1") || this.curStatus.Equals("Down2")) {
			resetBlood(maxFeetBlood);
			HurtTriggerC.SetActive(false);
		}
		// With both pools empty in phase 2, the boss falls into Down1 or Down2 with equal chance.
		if (this.feetBloodL == 0 && this.feetBloodR == 0 && this.aStatus == 2) {
			if (randomFloat.data < 50) {
				Down1 ();
			} else {
				Down2 ();
			}
			return;
		}
		if (this.aStatus == 1) {
			// Phase 1 opens with King_Attack10 once. After that, a roll under 25 gives 1, under 50
			// gives 2, under 80 gives 3, and the rest give 7. For example, a roll of 62 plays
			// King_Attack3, and the next tick turns that into Attack(3, 5).
			if (!Boss_SnowCastle.hasCatapult) {
				Boss_SnowCastle.hasCatapult = true;
				KingAttack(10, 1f);
				return;
			}
			if (randomFloat.data < 25) {
				KingAttack(1, 1f);
				return;
			} else if (randomFloat.data < 50) {
				KingAttack(2, 1f);
				return;
			} else if (randomFloat.data < 80) {
				KingAttack(3, 1f);
				return;
			} else if (randomFloat.data < 100) {
				KingAttack(7, 1f);
				return; 
			}
		} else {	
			// In phase 2 the boss walks when the target is more than 11 units away or the roll is
			// under 40. Otherwise a roll under 60 gives King_Attack6, under 80 gives 8, and the
			// rest give 9. For example, a roll of 72 at distance 5 plays King_Attack8 with a
			// 3-second delay.
			if (this.distance > 11|| randomFloat.data < 40) {
				Walk();
				return;
			}
			if (randomFloat.data < 20) {
				KingAttack(4, 1f);
			}else if (randomFloat.data < 40) {
				KingAttack(5, 1f);
			}else if (randomFloat.data < 60) {
				KingAttack(6, 1f);
			} 
			else if (randomFloat.data < 80) {
				KingAttack(8, 3f);
			}else if (randomFloat.data < 100) {
				KingAttack(9, 3f);
			} else {
				Walk ();
			}
		}
	} 
	public override void CancelAIInvoke()
	{
		base.CancelInvoke("OnRandomTimeEnd");
		base.CancelInvoke("OnRotaEnd");
	}
	/// <summary>
	/// Phase 1 never walks and idles instead. In phase 2 all parts play the run state for a random
	/// 1 to 3 seconds.
	/// </summary>
	protected void Walk() {
		if (this.aStatus == 1)  {
			Idle ();
			return;
		}
		this.curStatus = "Walk";
		FaceArm2();
		this.speedx = Mathf.Abs(this.speedData);
		aBody.CrossFadeInFixedTime("Run_L", 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Run_L", 0f, 0, 0f);
		aBodyL.CrossFadeInFixedTime("Run_L", 0f, 0, 0f);
		RandomFloat randomFloat = new RandomFloat(1f, 3f);
		base.Invoke("OnRandomTimeEnd", randomFloat.data);
	}
	public override void Forward() {}
	protected void ToNear() {
	}
	protected void Idle()
	{
		aBodyL.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		this.curStatus = "Idle";
		base.Invoke("OnRandomTimeEnd", 2.0f);
	}
	/// <summary>
	/// Only the body plays the wind-up and the legs idle. Storing "King_Attack" + id lets the next
	/// tick map it to the real attack.
	/// </summary>
	protected void KingAttack(int id, float delay)
	{
		aBodyL.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("King_Attack" + id, 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		this.curStatus = "King_Attack" + id;
		base.Invoke("OnRandomTimeEnd", delay);
	}
	/// <summary>
	/// For ids 3 and 6, both legs play one of three variants picked by rounding a random 1 to 3;
	/// for example, 2.4 gives "Attack3_2". Other ids below 7 play on the legs, and 7 plays on the
	/// body. Hurt reads the stored "Attack" + id to avoid cutting an attacking part short with a
	/// Hit animation.
	/// </summary>
	protected void Attack(int id, float delay)
	{
		Shake(0.3f);
		if (id == 3 || id == 6) {
			System.Random random = new System.Random();
			RandomFloat randomFloat = new RandomFloat(1f, 3f);
			aBody.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
			aBodyR.CrossFadeInFixedTime("Attack" + id + "_" + Mathf.Round(randomFloat.data), 0f, 0, 0f);
			aBodyL.CrossFadeInFixedTime("Attack" + id + "_" + Mathf.Round(randomFloat.data), 0f, 0, 0f);
		} else if (id < 7) {
			aBody.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
			aBodyR.CrossFadeInFixedTime("Attack" + id, 0f, 0, 0f);
			aBodyL.CrossFadeInFixedTime("Attack" + id, 0f, 0, 0f);
		} else {
			aBody.CrossFadeInFixedTime("Attack" + id, 0f, 0, 0f);
			aBodyR.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
			aBodyL.CrossFadeInFixedTime("Idle" + this.aStatus, 0f, 0, 0f);
		}
		this.curStatus = "Attack" + id;
		base.Invoke("OnRandomTimeEnd", delay);
	}
	protected void Died1() {
		Shake(1f);
		aBodyL.CrossFadeInFixedTime("Died1", 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("Died1", 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Died1", 0f, 0, 0f);
		this.curStatus = "Died1";
		base.Invoke("OnRandomTimeEnd", 2.0f);
	}
	/// <summary>
	/// Opens phase 2 by filling both foot pools for three seconds of transformation.
	/// </summary>
	protected void Variant () {
		aBodyL.CrossFadeInFixedTime("Variant", 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("Variant", 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Variant", 0f, 0, 0f);
		this.curStatus = "Variant";
		base.Invoke("OnRandomTimeEnd", 3f);
		Shake(2f);
		resetBlood(maxFeetBlood);
	}

	/// <summary>
	/// Down1 and Down2 differ only in animation. Both hide the foot triggers, expose the centre
	/// triggers so main hp can be hit, and hold for nine seconds.
	/// </summary>
	protected void Down1() {
		HurtTriggerL.SetActive(false);
		HurtTriggerR.SetActive(false);
		HurtTrigger.SetActive(true);
		HurtTriggerC.SetActive(true);
		aBodyL.CrossFadeInFixedTime("Down1", 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("Down1", 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Down1", 0f, 0, 0f);
		this.curStatus = "Down1";
		isDown = true;
		Shake(2f);
		base.Invoke("OnRandomTimeEnd", 9f);
	}
	protected void Down2() {
		HurtTriggerL.SetActive(false);
		HurtTriggerR.SetActive(false);
		HurtTrigger.SetActive(true);
		HurtTriggerC.SetActive(true);
		aBodyL.CrossFadeInFixedTime("Down2", 0f, 0, 0f);
		aBody.CrossFadeInFixedTime("Down2", 0f, 0, 0f);
		aBodyR.CrossFadeInFixedTime("Down2", 0f, 0, 0f);
		this.curStatus = "Down2";
		isDown = true;
		Shake(2f);
		base.Invoke("OnRandomTimeEnd", 9f);
	}
	public override void Walking() {}
	/// <summary>
	/// Runs only while walking. Both thresholds work out to the camera centre, so the boss moves
	/// right when at or left of the centre and left when right of it. For example, with borders 0
	/// and 20 and x=12, it moves left.
	/// </summary>
	public override void Walking2()
	{
		if (this.curStatus != "Walk") {
			return;
		}
		float curCameraWidth = (cameraManager.rightXBorder - cameraManager.leftXBorder) / 2f;
		if (m_transform.position.x <= cameraManager.leftXBorder + curCameraWidth) {
			moveVelocity = Vector3.right * speedx;
		}
		else if (m_transform.position.x >= cameraManager.rightXBorder - curCameraWidth) {
			moveVelocity = Vector3.left * speedx;
		} else {
			moveVelocity = Vector3.right * speedx;
		}
	}


	protected void Show() {
		Shake(0.3f);
		this.curStatus = "Show";
		base.Invoke("OnRandomTimeEnd", 0.1f);
	}
	protected void ShowS() {
		Shake(0.3f);
		this.curStatus = "ShowS";
		base.Invoke("OnRandomTimeEnd", 2.0f);
	}
	public virtual void FaceArm2() {
	}
	public override void SetFace (string face = "right") {
	}
	protected void Shake(float l = 0.3f) {
	}
	/// <summary>
	/// Ends the current action so the next OnChangeAction can run, and reports the finished AI
	/// step.
	/// </summary>
	protected override void OnRandomTimeEnd()
	{
		this.inAction = false;
		this.aiManager.OnCompleteChange(this.curAiCvo);
	}
	/// <summary>
	/// The hit id is parsed as a skill id. If that skill is a skill state, a 0.5 roll passes and
	/// the boss's current status equals that state, then Defy is queued for the end of the
	/// animation.
	/// </summary>
	public override void OnHitInArm(Hit hit)
	{
		base.OnHitInArm(hit);
		int skillId = int.Parse(hit.id);
		foreach (KeyValuePair<string, SkillData> kv  in this.Data.skills)
		{
			if (kv.Value.id == skillId)
			{
				SkillData skillData = kv.Value;
				if (GameInfo.IsSkill(skillData.bs.state) && Random.Range(0f, 1f) < DEFY_RATIO) {
					if (this.curStatus == skillData.bs.state) {
						this.nextStuts = DEFY; 
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// A finished Defy forces a new AI change. A queued status is then applied once and cleared.
	/// </summary>
	protected override void EndAnimation()
	{
		base.EndAnimation();
		if (this.curStatus == DEFY)
		{
			this.ChangeAI();
		}

		if (!string.IsNullOrEmpty(this.nextStuts)) {
			this.SetStatusNow(this.nextStuts, 0f);
			this.nextStuts = null;
		}
	}

	/// <summary>
	/// Refills both pools and redraws both bars against maxFeetBlood.
	/// </summary>
	public void resetBlood(float f) {
		this.feetBloodR = f;
		this.bloodTrackR.SetBlood(this.feetBloodR, maxFeetBlood);
		this.feetBloodL = f;
		this.bloodTrackL.SetBlood(this.feetBloodL, maxFeetBlood);
	} 

	/// <summary>
	/// Damage arrives as a negative f. The pool is clamped at 0 and the shown number is f
	/// truncated. For example, a pool of 100 hit with f -250 becomes 0, shows "-250" and hides the
	/// right trigger, which comes back only once the pool is positive again.
	/// </summary>
	public void addFeedBloodR(float f)
	{
		bool isMissRecover = false;
		this.feetBloodR += f;
		if (this.feetBloodR < 0)
		{
			this.feetBloodR = 0;
		}
		this.bloodTrackR.SetBlood(this.feetBloodR, maxFeetBlood);
		isMissRecover = this.hitRecover <= 0f && this._data.IsBoss;
		GameInfo.ShowHurtNum(new HurtNumberVo(((long)f).ToString(), new Vector3(bloodTrackR.transform.position.x, this.bodyPont.hight * 0.5f, this.m_transform.position.z), Data.roleType, GameInfo.HurtType.Ordinary, isMissRecover, this.bodyPont.hight));
		if (this.feetBloodR <= 0) {
			HurtTriggerR.SetActive(false);
		} else if (!HurtTriggerR.active) {
			HurtTriggerR.SetActive(true);
		}
	}
	public void addFeedBloodL(float f)
	{
		bool isMissRecover = false;
		this.feetBloodL += f;
		if (this.feetBloodL < 0)
		{
			this.feetBloodL = 0;
		}
		this.bloodTrackL.SetBlood(this.feetBloodL, maxFeetBlood);
		isMissRecover = this.hitRecover <= 0f && this._data.IsBoss;
		GameInfo.ShowHurtNum(new HurtNumberVo(((long)f).ToString(), new Vector3(bloodTrackL.transform.position.x, this.bodyPont.hight * 0.5f, this.m_transform.position.z), Data.roleType, GameInfo.HurtType.Ordinary, isMissRecover, this.bodyPont.hight));
		if (this.feetBloodL <= 0) {
			HurtTriggerL.SetActive(false);
		} else if (!HurtTriggerL.active) {
			HurtTriggerL.SetActive(true);
		}
	}

	/// <summary>
	/// In phase 2 while not down, damage goes only to the foot pool on the attacker's side, or the
	/// left one when there is no attacker. Main hp is untouched and the function returns.
	/// </summary>
	public override void Hurt(HurtVo _hurt, RoleBase _role) {
		float _hp = _hurt.hurt;
		if (!this.IsDie)
		{
			if (!isDown && this.aStatus == 2) { 
				if (_role != null) {
					if (_role.transform.position.x > this.transform.position.x) {
						addFeedBloodR (-_hp);
					} else {
						addFeedBloodL (-_hp);
					}
				} else {
					addFeedBloodL (-_hp);
				}
				if (!curStatus.Equals("Attack1") && !curStatus.Equals("Attack3") 
					&& !curStatus.Equals("Attack4") && !curStatus.Equals("Attack6")) {
					aBodyL.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
				if (!curStatus.Equals("Attack2") && !curStatus.Equals("Attack5")) {
					aBodyR.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
				if (this.aStatus == 1 && !curStatus.StartsWith("King_Attack") && 
					!curStatus.StartsWith("Attack7") && !curStatus.StartsWith("Attack8") 
					&& !curStatus.StartsWith("Attack9")) {
					aBody.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
				return;
			} 
			// Main-hp damage: once hitRecover is at or below 0, an extra half is taken. For
			// example, 200 damage then costs 300 hp.
			this._data.hp -= _hp;
			GameInfo.HurtType hurtType = (_hurt.crit ? GameInfo.HurtType.Crit : GameInfo.HurtType.Ordinary);
			this.SetUIBloodHurt(_hp, hurtType, false);
			if (!ValueBar.isRecovering)
			{
				this.hitRecover -= _hurt.hitRecover;
			}
			if (this.hitRecover <= 0f)
			{
				this._data.hp -= _hp * 0.5f;
			}
			this.HpZero(false);
			// Parts play Hit only when hitRecover is exhausted, and only parts not in the listed
			// attacks.
			if (this.hitRecover <= 0f) {
				if (!curStatus.Equals("Attack1") && !curStatus.Equals("Attack3") 
					&& !curStatus.Equals("Attack4") && !curStatus.Equals("Attack6")) {
					aBodyL.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
				if (!curStatus.Equals("Attack2") && !curStatus.Equals("Attack5")) {
					aBodyR.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
				if (this.aStatus == 1 && !curStatus.StartsWith("King_Attack") 
					&& !curStatus.StartsWith("Attack7") && !curStatus.StartsWith("Attack8") 
					&& !curStatus.StartsWith("Attack9")) {
					aBody.CrossFadeInFixedTime("Hit", 0, 0, 0);
				}
			}
		

			// Rage is given only for hits with an attacker, and a killing blow adds a further
			// bonus to the main player's rage.
			if (_role != null)
			{
				this.rage += _hurt.anger;
				if (this._data.hp <= 0f)
				{
					if (_hurt.name == "Aoyi")
					{
						FightEntrance.MainPlayer.rage += GameConfig.RageArray[2];
					}
					else
					{
						FightEntrance.MainPlayer.rage += GameConfig.RageArray[3];
					}
				}
			}
			this._data.hitRecover = this.hitRecover;
			if (this.onChangeHp != null)
			{
				this.onChangeHp(this._data);
			}
			base.StartCoroutine(this.RedBody(0));
		}
	}
	/// <summary>
	/// Does nothing unless hp is at or below 0. Coins drop 1.5 seconds later through DropCoin.
	/// </summary>
	public override void DeathAction(bool playAnim)
	{
		if (this._data.hp <= 0f)
		{
			this.IsInDie = true;
			this.Shake(3f);
			if (playAnim)
			{
				aBodyL.CrossFadeInFixedTime("Died2", 0f, 0, 0f);
				aBody.CrossFadeInFixedTime("Died2", 0f, 0, 0f);
				aBodyR.CrossFadeInFixedTime("Died2", 0f, 0, 0f);
			}
			base.StartCoroutine(this.DiedShine());
			this.ReleaseAppliedForces();
			this.moveVelocity = Vector2.zero;
			base.StartCoroutine("DropCoin");
		}
	}
	private IEnumerator DropCoin()
	{
		yield return new WaitForSeconds(1.5f);
		this.DiedDorp();
		StopCoroutine ("DropCoin");
	}
	public override void AttackEnd() { }
	public override bool CanSetStutus(string _curent)
	{
		return true;
	}
}
