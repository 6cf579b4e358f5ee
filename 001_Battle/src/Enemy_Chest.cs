/*
 * A treasure chest enemy that pays out loot as it loses health. InitData builds three health
 * thresholds and splits the award string into a gold entry and other items. Each Hurt call checks
 * the thresholds, drops gold once for each threshold crossed, and drops the items at zero health.
 * GetHit replaces the base hit handling with a lighter path that applies damage, plays the hit
 * animation and effect, and starts death. The view distance, LateUpdate and trigger hooks are
 * emptied.
 */
using Battle.Enum;
using DG.Tweening;
using M;
using M.Effect;
using UnityEngine;
using System.Collections.Generic;

/*宝箱2D*/
public class Enemy_Chest : RoleBase {

	const float cheashl = 0.3f; //宝箱被打开的血在血的百分比
	long tot;
	List<long> AL = new List<long>();
	Dictionary<long, bool> BuckleBlood = new Dictionary<long, bool>();
	string data = string.Empty;
	string goodStr = string.Empty; //物品
	string itemStr = string.Empty; //物品

	protected override void ResetInit ()
	{
		AL = new List<long> ();
		tot = 0;
		BuckleBlood = new Dictionary<long, bool> ();
		data = string.Empty;
		goodStr = string.Empty; //物品
		itemStr = string.Empty; //物品
		base.ResetInit ();
	}

	public override void InitData (FightRoleVo roleVo)
	{
		base.InitData (roleVo);
		tot = 3;
		long a = 0;
		// Thresholds are built from high to low at 90%, 60% and 30% of maxHp, so for maxHp 1000,
		// AL becomes [900, 600, 300]. The three values must stay distinct after truncation to
		// long, because Dictionary.Add rejects a repeated key.
		for (long i = tot; i > 0; i--) {
			a = (long)(_data.maxHp * cheashl * i);
			BuckleBlood.Add (a, false);
			AL.Add (a);
		}
		tot = AL.Count - 1;
		if (!string.IsNullOrEmpty (Data.awards)) {
			DorpItem (Data.awards);
		}
	}

	public override void Hurt (HurtVo _hurt, RoleBase _base)
	{
		base.Hurt (_hurt, _base);
		// Index 0 is the highest threshold, and one hit can cross several. For example, hp
		// dropping from 1000 to 550 triggers indices 0 and 1 in the same call, and the BuckleBlood
		// flag keeps each from firing twice.
		for (int i = 0; i < AL.Count; i++) {
			if (_data.hp <= AL [i]) {
				if (!BuckleBlood [AL [i]]) {
					BuckleChest (i);
					BuckleBlood [AL [i]] = true;
				}
			}
		}
		// Index 3 lies outside the threshold indices and selects the non-gold item drop.
		if (_data.hp <= 0) {
			BuckleChest (3);
		}
	}

	void OnDisable ()
	{
		AL.Clear ();
		BuckleBlood.Clear ();
	}

	protected override void DorpItem (string _str)
	{
		// Entries containing gold become goodStr, with the last one winning. Every other entry is
		// appended to itemStr followed by a comma.
		string[] s = _str.Split (','); 
		for (int i = 0; i < s.Length; i++) {
			if (s [i].Contains ("gold")) {
				goodStr = s [i];
			} else {
				itemStr += (s [i] + ",");
			}
		}
		data = _str;
	}

	public void BuckleChest (int I = 0)
	{
		// Only the first threshold also counts the award table id.
		if (I == 0) {
			GameInfo.AddAwardNum (Data.awardsId);
		}
		List<ItemType> list = DorpGoods.ItemAnalysis (goodStr);
		// Index 3 swaps the gold list for the item list, while indices 0 to 2 drop gold.
		if (I == 3) {
			list = DorpGoods.ItemAnalysis (itemStr);
		}
		DorpGoods.DorpChest (list, new Vector3 (transform.position.x, GameInfo.positionY, transform.position.z), I);
	}

	protected override void LateUpdate ()
	{
		
	}

	public override Battle.GetHitResult GetHit (UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
	{
		Battle.GetHitResult result = new Battle.GetHitResult ();
		// Invincible or dying chests return before isHit is set to true.
		if (realInvincible || IsInDie) {
			return result;
		}
		result.isHit = true;
		Battle.Hit hit = (Battle.Hit)data;
		Battle.BattleStageObject attacker = (Battle.BattleStageObject)fromAttack;
		HurtVo hurt = GetHurt (attacker.Data, attacker.m_buffController, hit);
		// A null hurt still counts as a hit, but it shows a miss and skips damage, animation and
		// effects.
		if (hurt == null) {
			SetUIBloodHurt (0f, GameInfo.HurtType.Miss, false);
			return result;
		}

		Battle.Commom.HitEffectOptions hitEffect;
		if (hit.overrideHitEffects) {
			hitEffect = (hit.hitEffects != null && hit.hitEffects.Length > 0) ? M.Common.Util.Random.GetRandom<Battle.Commom.HitEffectOptions> (hit.hitEffects) : null;
		} else {
			hitEffect = (defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0) ? M.Common.Util.Random.GetRandom<Battle.Commom.HitEffectOptions> (defaultHitParticle.hitEffects) : null;
		}

		RoleBase attackerRole = fromAttack as RoleBase;
		Hurt (hurt, attackerRole);
		animator.CrossFadeInFixedTime ("Hit1", 0, 0, 0);
		if (_data.type == "enemy" && InGameComboManager.IsValid ()) {
			InGameComboManager.I.SetCombo ();
		}

		if (hitEffect != null) {
			if (hitEffect.hitParticleVo.hasData) {
				EffectManager.I.RegisterAssetPool (hitEffect.hitParticleVo);
				Vector3 pos = Vector3.zero;
				if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Bottom) {
					pos = m_transform.position;
				} else if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Center) {
					pos = ActorCenter;
				} else if (hitEffect.effectbasedUpon == Battle.Enum.EffectBodyBones.Top) {
					pos = new Vector3 (HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
				}
				pos += m_transform.TransformVector (hitEffect.effectOffset);
				EffectController effect = EffManagers.Create2dEffect (hitEffect.hitParticleVo.id, m_transform, pos, m_transform.rotation, true, true);
				Battle.FixedMirrorManager.I.CheckFixedOwnerEffect (attacker.m_gameObject, effect.gameObject);
				// Moves every renderer child of the effect onto the hit layer, except objects
				// carrying CustomLayerSet.
				MonoBehaviourExtensions.WalkChildren (effect, effect.gameObject, (GameObject obj) => {
					if (obj.GetComponent<Renderer> () && obj.GetComponent<CustomLayerSet> () == null) {
						obj.layer = hitEffect.layer;
					}
				});
			}
			HitEffectSound (hitEffect, fromAttack);
		}

		HurtRepelDir = attackerRole.Face;
		ShakeEvent (hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
		if (IsDie) {
			DeathAction (true);
		}
		return result;
	}

	public override float viewDis
	{
		get {
			return 0f;
		}
	}

	public override void OnTriggerTestEnter2D (Battle.OnTriggerTest owner, Collider2D other)
	{
	}

	public override void OnTriggerTestStay2D (Battle.OnTriggerTest owner, Collider2D other)
	{
	}
}
