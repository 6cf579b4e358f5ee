using System;
using System.Collections.Generic;
using Battle.Buff;
using Battle.Effect;
using Battle.Enum;
using Battle.SMBehaviour.Common;
using com.ootii.Physics;
using Common;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// A fighter on the battle stage: its side tag, life state, targets, the forces that move its
	/// rigidbody, and the answers it gives to the state-machine tests of its animator (hits,
	/// effects, projectiles, sounds...). The tests return false here, which lets each test run its
	/// own default; RoleBase overrides what it handles itself.
	/// </summary>
	public abstract class BattleStageObject : StageObject, IHit, IStateTestHit, IStateTestParticleEffect, IStateTestProjectile,
		IStateTestPullIn, IStateTestSoundEffect, IStateTestFixedMirror, ITestStatePropertyEvent, IStateTestCamera
	{
		/// <summary>The body collider that takes hits (on the HurtTrigger child).</summary>
		protected BoxCollider2D hurtCollider2d;
		protected IHit[] lockTargets = new IHit[0];
		protected IHit[] skillLockTargets = new IHit[0];
		protected object[] lockPullInOwner = new object[1];
		protected object[] lockHitOwner = new object[1];
		/// <summary>Forces acting for this physics step only; summed and cleared by CalculateAcceleration.</summary>
		protected List<Force> mAppliedForces = new List<Force>();
		/// <summary>The push of the last hit; it acts every step until its duration has passed.</summary>
		protected Force pushForce;
		private string _tag = "Untagged";

		/// <summary>Side of the fighter: "Player", "Friend" or "Enemy".</summary>
		public string m_tag
		{
			get { return _tag; }
		}

		public void SetTag(string tag)
		{
			_tag = tag;
		}

		public bool IsDie { get; set; }

		public bool IsInDie { get; set; }

		public bool IsStart { get; set; }

		public abstract FightRoleVo Data { get; }

		public virtual BuffController m_buffController
		{
			get { return GetComponent<BuffController>(); }
		}

		/// <summary>The body part of the current target this fighter aims at.</summary>
		public virtual GameObject pAarm
		{
			get { return null; }
		}

		public virtual bool canSelected
		{
			get { return !IsDie && !IsInDie; }
		}

		public Vector3 ActorCenter
		{
			get
			{
				if (HurtCollider2d != null)
				{
					return HurtCollider2d.bounds.center;
				}
				return m_transform != null ? m_transform.position : Vector3.zero;
			}
		}

		public BoxCollider2D HurtCollider2d
		{
			get
			{
				if (hurtCollider2d == null)
				{
					ResetHurtCollider2d();
				}
				return hurtCollider2d;
			}
		}

		/// <summary>
		/// Looks the hurt collider up again, e.g. after the body has been swapped.
		/// </summary>
		public void ResetHurtCollider2d()
		{
			hurtCollider2d = null;
			foreach (HurtTrigger trigger in GetComponentsInChildren<HurtTrigger>(false))
			{
				hurtCollider2d = trigger.GetComponent<BoxCollider2D>();
				if (hurtCollider2d != null)
				{
					return;
				}
			}
		}

		public IHit[] LockTargets
		{
			get { return lockTargets; }
			set { lockTargets = value ?? new IHit[0]; }
		}

		public IHit[] SkillLockTargets
		{
			get { return skillLockTargets; }
			set { skillLockTargets = value ?? new IHit[0]; }
		}

		public object[] LockPullInOwner
		{
			get { return lockPullInOwner; }
		}

		public object[] LockHitOwner
		{
			get { return lockHitOwner; }
		}

		public bool IsLockPullInOwner(object owner)
		{
			return owner != null && Array.IndexOf(lockPullInOwner, owner) >= 0;
		}

		public bool IsLockHitOwner(object owner)
		{
			return owner != null && Array.IndexOf(lockHitOwner, owner) >= 0;
		}

		protected virtual void FixedUpdate()
		{
		}

		protected virtual void LateUpdate()
		{
		}

		public virtual void SetFace(string face = "right")
		{
		}

		#region targets
		/// <summary>
		/// Every living fighter of the battle that the flags select, seen from self with the side
		/// tag: Opponent takes the other side, Friend this side, Self adds self and NoSelf leaves
		/// self out.
		/// </summary>
		protected static IHit[] GetTargets(IHit self, string tag, GetTargetType type)
		{
			List<IHit> result = new List<IHit>();
			bool enemySide = tag == "Enemy";
			List<RoleBase> all = GameInfo.listAllRole;
			if (all != null)
			{
				for (int i = 0; i < all.Count; i++)
				{
					RoleBase role = all[i];
					if (role == null || !role.m_gameObject || role.IsDie || !role.canSelected)
					{
						continue;
					}
					if (ReferenceEquals(role, self))
					{
						if ((type & GetTargetType.Self) != 0 && (type & GetTargetType.NoSelf) == 0)
						{
							result.Add(role);
						}
						continue;
					}
					bool same = (role.m_tag == "Enemy") == enemySide;
					if ((same && (type & GetTargetType.Friend) != 0) || (!same && (type & GetTargetType.Opponent) != 0))
					{
						result.Add(role);
					}
				}
			}
			if ((type & GetTargetType.Self) != 0 && (type & GetTargetType.NoSelf) == 0 && self != null && !result.Contains(self))
			{
				result.Add(self);
			}
			return result.ToArray();
		}

		public abstract IHit[] GetTargets(GetTargetType type);

		public abstract IHit[] GetSpawnTargets(GetTargetType type);

		public abstract IHit[] GetHitTargets(IOnTriggerTest trigger, GetTargetType type, IHit[] targets);

		public abstract IHit[] GetBlockableTargets(IOnTriggerTest trigger, GetTargetType type);

		/// <summary>Nearest to this fighter first (see SortByNearOwner).</summary>
		public IHit[] SortByDistance(IHit[] targets)
		{
			if (targets == null || targets.Length < 2)
			{
				return targets;
			}
			List<IHit> list = new List<IHit>(targets);
			list.Sort(SortByNearOwner);
			return list.ToArray();
		}

		protected virtual int SortByNearOwner(IHit x1, IHit x2)
		{
			Vector3 p = m_transform.position;
			return Vector3.Distance(p, x1.m_transform.position).CompareTo(Vector3.Distance(p, x2.m_transform.position));
		}

		/// <summary>Shuffles the targets in place.</summary>
		public IHit[] RandomTargets(IHit[] targets)
		{
			if (targets == null)
			{
				return targets;
			}
			for (int i = targets.Length - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				IHit t = targets[i];
				targets[i] = targets[j];
				targets[j] = t;
			}
			return targets;
		}

		/// <summary>The target with the least hp alone (empty stays empty).</summary>
		public IHit[] LeastHpTargets(IHit[] targets)
		{
			if (targets == null || targets.Length == 0)
			{
				return targets;
			}
			IHit least = targets[0];
			for (int i = 1; i < targets.Length; i++)
			{
				if (targets[i].Data.hp < least.Data.hp)
				{
					least = targets[i];
				}
			}
			return new IHit[] { least };
		}
		#endregion

		#region hits
		public virtual bool CheckBlocking(UnityEngine.Object fromAttack)
		{
			return CheckBlocking(fromAttack, null);
		}

		/// <summary>
		/// Whether this fighter blocks the attack of fromAttack (data: its hit): a living fighter
		/// blocks an opponent's attack while a buff makes it invincible.
		/// </summary>
		public virtual bool CheckBlocking(UnityEngine.Object fromAttack, object data)
		{
			BattleStageObject attacker = fromAttack as BattleStageObject;
			BuffController buffs = m_buffController;
			return attacker != null && attacker != this && !IsDie && !IsInDie && (attacker.m_tag == "Enemy") != (m_tag == "Enemy")
				&& buffs != null && buffs.isInvincible;
		}

		public virtual GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		public virtual GetHitResult GetHelp(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		public virtual GetHitResult GetBuff(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		/// <summary>The target this fighter holds has been hit.</summary>
		public virtual void OnHitInArm(Hit h)
		{
		}

		public virtual void PredictEnter(PredictEffect predict)
		{
		}

		public virtual void PredictUpdate(PredictEffect predict)
		{
		}

		public virtual void PredictExit(PredictEffect predict)
		{
		}
		#endregion

		#region forces
		/// <summary>
		/// Starts a lasting push (from Time.time for force.Duration seconds); the reset flags stop
		/// the rigidbody on those axes first.
		/// </summary>
		public void AddForce(Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ)
		{
			ResetVelocity(resetPreviousX, resetPreviousY);
			force.StartTime = Time.time;
			pushForce = force;
		}

		public void AddForce(Force force)
		{
			AddForce(force, false, false, false);
		}

		/// <summary>
		/// A force for the next physics step only.
		/// </summary>
		public void ApplyForce(Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ)
		{
			ResetVelocity(resetPreviousX, resetPreviousY);
			Force f = Force.Allocate();
			f.Type = force.Type;
			f.Value = force.Value;
			f.StartTime = force.StartTime;
			f.Duration = force.Duration;
			mAppliedForces.Add(f);
		}

		public void ApplyForce(Force force)
		{
			ApplyForce(force, false, false, false);
		}

		void ResetVelocity(bool x, bool y)
		{
			if ((x || y) && m_rigidbody2d != null)
			{
				Vector2 v = m_rigidbody2d.velocity;
				m_rigidbody2d.velocity = new Vector2(x ? 0f : v.x, y ? 0f : v.y);
			}
		}

		/// <summary>
		/// Sums the forces of this step by kind: Force and Acceleration give an acceleration
		/// (Force divided by the mass), Impulse a force, VelocityChange a velocity. The step's
		/// forces are then released.
		/// </summary>
		protected void CalculateAcceleration(out Vector3 acceleration, out Vector3 force, out Vector3 velocity)
		{
			acceleration = Vector3.zero;
			force = Vector3.zero;
			velocity = Vector3.zero;
			float mass = m_rigidbody2d != null && m_rigidbody2d.mass > 0f ? m_rigidbody2d.mass : 1f;
			for (int i = 0; i < mAppliedForces.Count; i++)
			{
				Force f = mAppliedForces[i];
				switch (f.Type)
				{
					case ForceMode.Force:
						acceleration += f.Value / mass;
						break;
					case ForceMode.Acceleration:
						acceleration += f.Value;
						break;
					case ForceMode.Impulse:
						force += f.Value;
						break;
					case ForceMode.VelocityChange:
						velocity += f.Value;
						break;
				}
			}
			for (int i = 0; i < mAppliedForces.Count; i++)
			{
				if (mAppliedForces[i] != pushForce)
				{
					Force.Release(mAppliedForces[i]);
				}
			}
			mAppliedForces.Clear();
		}

		/// <summary>Drops the push and every pending force.</summary>
		public void ReleaseAppliedForces()
		{
			for (int i = 0; i < mAppliedForces.Count; i++)
			{
				if (mAppliedForces[i] != pushForce)
				{
					Force.Release(mAppliedForces[i]);
				}
			}
			mAppliedForces.Clear();
			pushForce = null;
		}
		#endregion

		#region state tests
		public virtual bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestHit stateTest)
		{
			return false;
		}

		public virtual bool ISCreateHitTrigger(HitTriggerInfo hitTriggerInfo, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestParticleEffect stateTest)
		{
			return false;
		}

		public virtual bool ISCreateEffect(StateParticleEffect effect, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestProjectile stateTest)
		{
			return false;
		}

		public virtual bool ISCreateProjectile(Projectile projectile, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest)
		{
			return false;
		}

		public virtual bool ISTestSoundEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestSoundEffect stateTest)
		{
			return false;
		}

		public virtual bool ISPlaySoundEffect(SoundEffect soundEffect)
		{
			return false;
		}

		public virtual bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
		{
			return false;
		}

		public virtual bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
		{
			return false;
		}

		public virtual bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest)
		{
			return false;
		}

		public virtual bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest)
		{
			return false;
		}

		public virtual void IStateCameraCreate(StateTestCamera data)
		{
		}
		#endregion
	}
}
