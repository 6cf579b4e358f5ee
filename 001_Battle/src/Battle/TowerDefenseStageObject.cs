/*
 * Runs a fixed defence building in battle. It sets up the player-side building and a health bar,
 * takes hits with effects and a death animation, and refills its hit-recover meter after a delay.
 * It also drives an energy meter that shows a button once fully charged. JudgeClick polls the
 * pointer on each fixed step and, in tower-rune fights that allow clicking, calls OnClick to clear
 * the rune and play the attack. Awake must run before InitData, which adds the building to the
 * self-side list; GetHit removes it on death, and the fight-end callback hides the energy UI five
 * seconds later.
 */
using UnityEngine;
using Battle.Commom;
using UnityEngine.UI;
using DG.Tweening;
using Battle;
using Battle.Enum;
using LayerM;
using M.Effect;

namespace Battle
{
	public class TowerDefenseStageObject : RoleBase
	{
		[SerializeField]
		GameObject energyBtn;
		[SerializeField]
		Animator anEnergy;

		protected override void Awake ()
		{
			m_stageObject = this;
			m_gameObject = gameObject;
			m_transform = transform;
			animator = gameObject.GetComponentInChildren<Animator>();
			defaultHitParticle = this.GetComponentInChildren<DefaultHitParticle>();

			_collider = gameObject.GetComponent<Collider2D>();
			fight = Camera.main.GetComponent<FightEntrance>();

			m_rigidbody2d.gravityScale = 3f;
			m_rig_gravityScale = m_rigidbody2d.gravityScale;
			originalInfo.animator = animator;

			// The energy meter starts hidden; AddEnergy shows it on the first charge.
			anEnergy.gameObject.SetActive(false);

			// This assigns the handler instead of adding it, so any earlier fight-end handler is
			// replaced and only the most recently awakened instance receives it.
			GameInfo.onFightEnd = OnFightEnd;
		}

		public override bool canLockCameraAfterStart { get { return false; } }

		public override void InitData(FightRoleVo roleVo)
		{
			// Without an animator nothing is set up: the building is not registered and gets no
			// health bar.
			if (!animator) {
				return;
			}

			animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
			_data = roleVo;
			InitAtkState ();
			if(LayerM.LayerManager.valid){
				LayerM.LayerManager.I.SetLayer(this);
			}
			GameInfo.SelfSideStageObjects.AddBuilding(this);
			bodyWide = 1f;
			hitRecover = 99999;
			// The hit-recover meter starts full at the role's hitRecoverMax, which is also the
			// value OnUpdate refills it to.
			var _hitRecoverM = maxHitRecover = _data.hitRecoverMax;
			hitRecover = _hitRecoverM;
			// This is the delay before an emptied meter refills: 0.1 s normally and 2 s for a
			// boss.
			_data.hitRecoverT = 0.1f;
			if(_data.IsBoss)	//如果是boss、写固定hitRecover
				_data.hitRecoverT = 2f;

			curretStuts = "Idle";
			//bossinfo
			var bossInfoVo = new BossInfoVo();
			bossInfoVo.hpMax = roleVo.hp;
			bossInfoVo.hp = roleVo.hp;
			bossInfoVo.urlPic = roleVo.name;
			bossInfoVo.hpNum = roleVo.hpNum;
			bossInfoVo.name = roleVo.nameInfo;
			bossInfoVo.boss = false;
			bossInfoVo.hitRecover = hitRecover;
			BossInfo.Init(bossInfoVo, GameObject.FindWithTag("FightUI").GetComponent<FightUI>().bossInfoParent);
			BossInfo.I.ViewHitRecover(false);
			BossInfo.I.ViewName(false);
			// Health changes are forwarded to the fight entrance's OnHurt, and OnUpdate also calls
			// it after a refill.
			onChangeHp = InGameManager.I.fightEntrance.OnHurt;
			invincible_camera = false;
			invincible_appear = false;
		}

		protected override void OnUpdate()
		{
			//自动回血
			if(hitRecover <= 0)
			{
				// The timer runs only while the meter is empty. Because this is called from
				// FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step a boss (2
				// s) refills after 100 steps and others (0.1 s) after 5.
				lastHitRecoverTime += Time.deltaTime;
				if (lastHitRecoverTime >= _data.hitRecoverT)
				{
					lastHitRecoverTime = 0;
					hitRecover = maxHitRecover;
					_data.hitRecover = hitRecover;
					if(onChangeHp != null)
						onChangeHp(_data);
				}
			}
		}

		protected override void FixedUpdate()
		{
			OnUpdate();
			JudgeClick ();
		}

		/// <summary>
		/// Left empty so the base late update does nothing for this building.
		/// </summary>
		protected override void LateUpdate()
		{
		}

		public override void StartSelet(bool isOnlyAppear = true)
		{
			// Only marks selection as started; no appear animation is played.
			_isAfterStartSelet = true;
		}

		/// <summary>
		/// Heals and buffs never land on the building.
		/// </summary>
		public override GetHitResult GetHelp(Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult(){isHit = false};
		}

		public override GetHitResult GetBuff(Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult(){isHit = false};
		}

		public override GetHitResult GetHit(Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			var ret =  new GetHitResult();
			// While the building is invincible or already dying, the result keeps isHit false, so
			// a dying building ignores further hits.
			if(realInvincible || IsInDie)
			{
				return ret;
			}

			ret.isHit = true;
			var hit = (Hit)data;
			var attackObject = (BattleStageObject)fromAttack;

			var hurtVo = GetHurt(attackObject.Data, attackObject.m_buffController, hit);
			// A null or missed hurt still counts as a hit, but it only shows a zero-damage miss
			// label.
			if(hurtVo == null || hurtVo.miss)
			{
				SetUIBloodHurt(0f, GameInfo.HurtType.Miss);
				return ret;
			}
			
			// One hit effect is picked at random from the child DefaultHitParticle. If there is
			// none, damage still applies but no effect or sound plays.
			var hitEffect = defaultHitParticle && defaultHitParticle.hitEffects.Length > 0 ? M.Common.Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
			var attackRole = fromAttack as RoleBase;
			Hurt(hurtVo, attackRole);
			if(hitEffect != null)
			{
				if(hitEffect.hitParticleVo.hasData)
				{
					EffectManager.I.RegisterAssetPool(hitEffect.hitParticleVo);
					Vector3 hitSceneTo = Vector3.zero;
					// Picks the anchor point: bottom is the transform position, centre is
					// ActorCenter, and top is the hurt collider's top edge at its centre x and z.
					// The offset is then turned into world space by TransformVector, so it follows
					// the building's scale and rotation.
					if(hitEffect.effectbasedUpon == EffectBodyBones.Bottom)
						hitSceneTo = m_transform.position;
					else if(hitEffect.effectbasedUpon == EffectBodyBones.Center)
						hitSceneTo = ActorCenter;
					else if(hitEffect.effectbasedUpon == EffectBodyBones.Top)
						hitSceneTo = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);

					hitSceneTo += m_transform.TransformVector(hitEffect.effectOffset);

					var hitEffectCtrl = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, hitSceneTo, m_transform.rotation);
					FixedMirrorManager.I.CheckFixedOwnerEffect(attackObject.m_gameObject, hitEffectCtrl.gameObject);
					// Child renderers take the effect's layer unless they carry CustomLayerSet,
					// which keeps its own layer.
					hitEffectCtrl.WalkChildren(hitEffectCtrl.gameObject, (childGameObject) => {
						if(childGameObject.GetComponent<Renderer>() && childGameObject.GetComponent<CustomLayerSet>() == null)
							childGameObject.layer = hitEffect.layer;
					});
				}

				HitEffectSound(hitEffect, fromAttack);
			}

			ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
			// On death the building is flagged as dying, its energy UI is hidden, the Died clip
			// plays and it leaves the self-side list; otherwise Hit1 plays.
			if (IsDie)
			{
				IsInDie = true;
				End();
				animator.CrossFadeInFixedTime("Died",0.01f);
				curretStuts = "Died";
				GameInfo.SelfSideStageObjects.Remove(this);
			}
			else
			{
				animator.CrossFadeInFixedTime("Hit1", 0.01f);
			}
			
			return ret;
		}

		/// <summary>
		/// The building never moves.
		/// </summary>
		public override void MoveTo(float x){
			
		}

		/// <summary>
		/// Plays the meter state for the given level; for example, power 2 plays Power_2. At power
		/// 3 the attack button also appears.
		/// </summary>
		public void AddEnergy(int power) {
			if (!anEnergy.gameObject.activeSelf) {
				anEnergy.gameObject.SetActive (true);
			}
			anEnergy.CrossFadeInFixedTime ("Power_" + power, 0f);
			if (power == 3) {
				energyBtn.SetActive (true);

			}
		}

		/// <summary>
		/// Does nothing once the fight has ended. Otherwise it clears the rune through PlayClean,
		/// hides the button and meter, and plays Attack1 at once.
		/// </summary>
		void OnClick(){
			if (GameInfo.isFightEnd) {
				return;
			}
			GameInfo.fightSType.fightStartTowerRune.typeData.PlayClean ();
			energyBtn.SetActive (false);
			anEnergy.gameObject.SetActive (false);
			SetStatusNow ("Attack1", 0f);
		}

		/// <summary>
		/// Hides the energy UI five seconds after the fight ends by invoking End.
		/// </summary>
		void OnFightEnd(){
			Invoke ("End", 5f);
		}

		void End(){
			// End is shared by this delayed fight-end call and the death branch of GetHit.
			if (energyBtn) {
				energyBtn.SetActive (false);
			}
			if (anEnergy) {
				anEnergy.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Each fixed step while the pointer is pressed, this checks whether the building's
		/// collider lies under the pointer position. The check is skipped unless the fight is a
		/// tower-rune fight whose rune data allows clicking.
		/// </summary>
		void JudgeClick(){
			if (GameInfo.fightSType == null || !GameInfo.fightSType.isTowerRune || 
				GameInfo.fightSType.fightStartTowerRune.typeData == null || !GameInfo.fightSType.fightStartTowerRune.typeData.canClick) {
				return;
			}
			if (!Input.GetMouseButton (0)) {
				return;
			}
			// Converts the pointer to world space and gathers every 2D collider at that point;
			// only this building's own collider counts. Because the held state is tested, the
			// check repeats on each fixed step the button stays down over the building.
			var hits = Physics2D.OverlapPointAll (Camera.main.ScreenToWorldPoint (Input.mousePosition));
			if (hits.Length > 0) {
				foreach (var hit in hits) {
					if (hit == _collider) {
						OnClick ();
						break;
					}
				}
			}
		}

			
	}
}
