/*
 * Runs a trap that cannot be selected or hit. It cycles between Attack1 and Idle on real-time
 * timers, or fires when a Player-tagged body enters its trigger. InitData registers it on the
 * opponent side, takes Skill1 as its attack and sets the cycle length. Update then alternates
 * attack and idle, and for FollowMain first moves onto the main player. The buff types halve an
 * entering role's speedX and keep the original in trapbuffspeed until the exit handler restores
 * it.
 */
using UnityEngine;
using Battle.Commom;
using Battle.Effect;
using Battle.Enum;
using Battle;
using LayerM;

namespace Battle
{
	public class TrapBase : RoleBase {
		/// <summary>
		/// NoTpye and WaitTime cycle on their own, and FollowMain also jumps to the main player.
		/// The Trigger types react when a Player enters the trigger.
		/// </summary>
		public enum TrapTpye{
			NoTpye,
			Trigger,
			TriggerWait,
			TriggerBuff,
			TriggerWaitBuff,
			WaitTime,
			FollowMain,
		}

		public const string ATTACK = "Attack1";
		public const string IDLE = "Idle";

		protected bool inited = false;
		protected bool isAttacking = false;
		/// <summary>
		/// AT, IT and TT hold realtimeSinceStartup stamps, set by ani_atk, by ani_idle and by the
		/// FollowMain jump.
		/// </summary>
		protected float AT = 0;
		protected float IT = 0;
		protected float TT = 0;

		[SerializeField]
		TrapTpye trapTpye= TrapTpye.NoTpye;
		[SerializeField]
		float t_dTime = 2;
		float t_dTimeSave = 2;
		float speedbuff = 0;
		/// <summary>
		/// Clears the cycle flags and stamps before the base reset runs.
		/// </summary>
		protected override void ResetInit()
		{
			inited = false;
			isAttacking = false;
			AT = IT = TT = 0;
			base.ResetInit();
		}


		protected override void Awake()
		{
			m_stageObject = this;
			m_gameObject = gameObject;
			m_transform = transform;
			animator = gameObject.GetComponentInChildren<Animator>();
			defaultHitParticle = this.GetComponentInChildren<DefaultHitParticle>();
			animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
		}

		public override void InitData(FightRoleVo roleVo)
		{
			if (!animator) {
				return;
			}

			InitCustomSMBs ();
			animator.updateMode = AnimatorUpdateMode.AnimatePhysics;

			if(animatorController){
				animatorController._baseRole = this;
			}
			_data = roleVo;
			if(LayerM.LayerManager.valid){
				LayerM.LayerManager.I.SetLayer(this);
			}
			if (_data.skills.ContainsKey ("Skill1")) {
				curAtk = _data.skills ["Skill1"];
			}

			// For eid 50011 the floor is 0.1 s and the attack stamp starts now; every other trap
			// uses 2 s.
			if (Data.eid == 50011) {
				t_dTimeSave = 0.1f;
				AT = Time.realtimeSinceStartup;
			} else {
				t_dTimeSave = 2f;
			}
			t_dTime = t_dTimeSave;
			GameInfo.OpponentStageObjects.AddTrap(this);

			SetFace("left");

			bodyWide = 0.5f;
			// TriggerWait and FollowMain take the skill's cdMax as their cycle length. For
			// FollowMain, Update still raises it to at least the floor.
			if (trapTpye == TrapTpye.TriggerWait || trapTpye == TrapTpye.FollowMain) {
				t_dTime = curAtk.cdMax;
			}
			hitRecover = _data.hitRecover;

			curretStuts = IDLE;
			InitAtkState();
			InItFace(roleVo);
			// The trap is always invincible, and GetHit returns an empty result.
			invincible = true;

			if (body != null && _data.userPet != null) {
				body.changeDressFight(_data.userPet);

			} 
			// Starting the FollowMain clock here delays the first jump by one full cycle.
			TT = Time.realtimeSinceStartup;
	    }

        protected override void Start()
        {
            base.Start();
            InitCustomSMBs();
            buoyantForce = originalBuoyantForce;
            buoyantHeight = originalBuoyantHeight;
            buoyantVecocity = originalBuoyantVecocity;
            //影子的配置					
            shadowTr = this.SearchTransform( m_gameObject, "Shadow");
            originalInfo.shadowTr = shadowTr;
            if (shadowTr)
            {
                originalInfo.shadowScale = shadowTr.localScale;
                shadowLocalScale = originalInfo.shadowScale;
            }
            if (cameraManager)
                cameraManager.BorderIgnore(m_transform, true);

            StartCoroutine(ChooseAppearAnimation());
        }

        public override bool canSelected { get { return false; } }

        protected override void OnUpdate()
        {
        }

		public override bool canLockCameraAfterStart { get { return false; } }

		public override void Walking2()
		{
		}
		
		public override GetHitResult GetHit(Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		/// <summary>
		/// Whatever face is passed, the trap turns right with a positive x scale.
		/// </summary>
		public override void SetFace (string face = "right"){
			var transform = this.gameObject.transform;
			transform.localScale = new Vector3(Mathf.Abs (transform.localScale.x), transform.localScale.y, transform.localScale.z);
			Face = "right";
		}


		protected override void Update ()
		{
			
			if (Pause || GameInfo.isFightEnd) {
				return;
			}
			// Only the self-timed types run this cycle. For example, with t_dTime 2, an attack
			// begun at 10.0 s returns to idle after 12.0 s, and the next attack starts once 2 s
			// have passed since that idle.
			if (trapTpye == TrapTpye.NoTpye || trapTpye == TrapTpye.FollowMain || trapTpye == TrapTpye.WaitTime) {
				// A shorter cycle, such as a small cdMax, is raised to the floor.
				if (t_dTime < t_dTimeSave) {
					t_dTime = t_dTimeSave;
				}
				if (isAttacking && Time.realtimeSinceStartup - AT > t_dTime) {
					ani_idle ();
				}
				if (trapTpye == TrapTpye.FollowMain) {
					if (!isAttacking && Time.realtimeSinceStartup - TT > t_dTime) {
						var target = FightEntrance.MainPlayer;
						if (target != null) {
							// Moves onto the main player with height capped at 0.9, then restarts
							// the jump clock and attacks. Jumps are therefore timed from the last
							// jump, not from the last idle.
							if (target.transform.position.y >= 0.9f) {
								transform.position = new Vector3 (target.transform.position.x, 0.9f, target.transform.position.z);
							} else {
								transform.position = target.transform.position;
							}
							TT = Time.realtimeSinceStartup;
							ani_atk ();
						}
					}
				} else {
					if (!isAttacking && Time.realtimeSinceStartup - IT > t_dTime) {
						ani_atk ();
					}
				}
			}

			// Checked only after the timers, so the attack cycle still runs when valid is false.
			// While the fight is closing, removeEnemy is called.
			if (!valid) {
				return;
			}

			//消灭最后死亡objects prefab
			if (GameInfo.isReadyToCloseFight) {
				removeEnemy ();
			}
		}

		/// <summary>
		/// A call during an attack is ignored, so overlapping triggers do not restart the clip.
		/// Every type except NoTpye also starts NormallAttack and keeps its coroutine handle.
		/// </summary>
		void ani_atk(){
			if (!isAttacking) {
				AT = Time.realtimeSinceStartup;
				isAttacking = true;
				animator.PlayInFixedTime (ATTACK);
				curretStuts = ATTACK;
				if (trapTpye != TrapTpye.NoTpye) {
					coroutine_JugeAnimatorEnd = StartCoroutine (NormallAttack ());
				}
			}
		}

		void ani_idle(){
			IT = Time.realtimeSinceStartup;
			isAttacking = false;
			animator.PlayInFixedTime (IDLE);
			curretStuts = IDLE;
		}

		/// <summary>
		/// When an animation ends the trap returns to idle, which stamps IT.
		/// </summary>
		protected override void EndAnimation()
		{
			ani_idle ();
		}

		/// <summary>
		/// Attacks, then cancels every WaitHit still pending, so several entries during one delay
		/// produce a single attack.
		/// </summary>
		public void WaitHit(){
			ani_atk ();
			CancelInvoke ("WaitHit");
		}

		public override void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other){
			
			// Entry is ignored while UI control is off, while paused, after the fight ends, for
			// NoTpye, and for colliders without a rigidbody.
			if(!GameInfo.canUIControl) return;
			if (Pause || GameInfo.isFightEnd) {
				return;
			}
			if (trapTpye == TrapTpye.NoTpye) {
				return;
			}
			if (other.attachedRigidbody == null) {
				return;
			}
			if (other.attachedRigidbody.gameObject.tag.Equals ("Player")) {
				switch (trapTpye) {
				case TrapTpye.Trigger:
					ani_atk ();
					break;
				case TrapTpye.TriggerWait:
					Invoke ("WaitHit", 2f);
					break;
				case TrapTpye.TriggerBuff:
					var role2 = other.transform.GetComponent<RoleBase> ();
					// A trapbuffspeed of 0 means the role is not yet slowed, so the halving never
					// stacks: speedX 6 becomes 3, with 6 stored.
					if (role2 && role2.Data.trapbuffspeed == 0) {
						role2.Data.trapbuffspeed = role2.Data.speedX;
						role2.Data.speedX = role2.Data.speedX * 0.5f;
					}
					break;
				case TrapTpye.TriggerWaitBuff:
					var role4 = other.transform.GetComponent<RoleBase> ();
					if (role4 && role4.Data.trapbuffspeed == 0) {
						role4.Data.trapbuffspeed = role4.Data.speedX;
						role4.Data.speedX = role4.Data.speedX * 0.5f;
					}
					Invoke ("WaitHit", 3.5f);
					break;
				}
			}
		}

		public override void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other){
		
		}

		public override void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other){
			if (Pause || GameInfo.isFightEnd) {
				return;
			}
			// Roles with roleType enemy are skipped. For the buff types, a Player's stored speed
			// is written back and the marker reset to 0, so 3 returns to 6.
			var role = other.transform.GetComponent<RoleBase> ();
			if (role == null) {
				return;
			}
			if (role.roleType == "enemy") {
				return;
			}
			if (trapTpye == TrapTpye.TriggerBuff || trapTpye == TrapTpye.TriggerWaitBuff) {

				if (other.attachedRigidbody == null) {
					return;
				}
				if (other.attachedRigidbody.gameObject.tag.Equals ("Player")) {
					switch (trapTpye) {
					case TrapTpye.TriggerBuff:
						if (role && role.Data.trapbuffspeed != 0) {
							role.Data.speedX= role.Data.trapbuffspeed;
							role.Data.trapbuffspeed = 0;
						}
						break;
					case TrapTpye.TriggerWaitBuff:
						if (role && role.Data.trapbuffspeed!=0) {
							role.Data.speedX= role.Data.trapbuffspeed;
							role.Data.trapbuffspeed = 0;
						}
						break;
					}
				}
			}

		}
	}
}
