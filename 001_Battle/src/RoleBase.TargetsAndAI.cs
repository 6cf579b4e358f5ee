/*
 * Drives a battle role's animation-timed skill effects, its target lists and its AI action
 * handling. Animator state behaviours call the ISTest* overrides with the state time from
 * StateInfoLength. Each override checks the entries in the behaviour's CurrentData against that
 * time, and the casted flags keep an entry from firing again while they stay set. The entries
 * switch role flags, start time slowing through FixedMirrorManager, or spawn pull-in objects. The
 * target queries filter GetTargets by flag bits, share the skillLockTargets cache for random locks
 * and sort the result by distance. ResetAI wires the AIManager callbacks, and OnChangeAction
 * checks the role's state before passing each AI change on to AIManager.CaseType.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using System;
using Battle;
using System.Linq;
using DG.Tweening;
using M.Common;
using Battle.Effect;
using DG.Tweening.Core;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest{

	#region 重写 BattleStageObject 方法
	/// <summary>
	/// An entry fires while its casted flag is clear and the state time lies in [activeTimeBegin,
	/// activeTimeEnd). For example, with begin 0.2 and end 0.5, a time of 0.3 starts it. A later
	/// call at 0.5 or more resets the mirror, unless castedEnd was already set. Every path returns
	/// true.
	/// </summary>
	public override bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Battle.SMBehaviour.Common.StateTestFixedMirror stateTest)
	{
		if (FightTesting.UseFixedMirror == false) {
			return true;
		}
		float stateLength = stateTest.StateInfoLength(animator, stateInfo);
		for (int i = 0; i < stateTest.CurrentData.Length; i++) {
			Battle.SMBehaviour.Common.StateTestFixedMirrorInfo info = stateTest.CurrentData[i];
			if(info.casted == false && stateLength >= info.activeTimeBegin && stateLength < info.activeTimeEnd) {
				// While this role owns the InGameManager mirror and it isn't over, the entry is
				// skipped with casted still false, so the next call checks it again.
				if(InGameManager.I.fixedMirrorOwner != null && InGameManager.I.fixedMirrorOwner == this.gameObject && !InGameManager.I.fixedMirrorOver) {
					continue;
				}
				// The entry is marked casted before the owner check below, so an entry blocked by
				// another owner is used up and is not retried.
				info.casted = true;
				if(FixedMirrorManager.I.Owner != null && FixedMirrorManager.I.Owner != gameObject) {
					continue;
				}
				// Drops any pending delayed FixedMirror action, so only this entry's action stays
				// scheduled.
				DelayActionManager.I.RemoveDelayAction(DelayedActionType.FixedMirror);
				if(info.delay > 0f) {
					// With a duration, castedEnd is set at once, so the end-of-window reset never
					// runs for this entry. The mirror call gets the duration itself, and a
					// separate delayed action hides the black effect once that duration has
					// passed.
					if(info.duration > 0f) {
						info.castedEnd = true;
						DelayActionManager.I.DelayAction(DelayedActionType.FixedMirror, () => {
							FixedMirrorManager.I.FixedMirror(gameObject, animator, info.animatorSpeed, info.fixedMirrorSpeed, info.duration, DelayedActionType.None);
							if(info.showBlackEffect) {
								info.castedBlackEffect = true;
								InGameManager.I.ShowBlackEffect(gameObject, true);
								// Cancels an earlier pending hide, so it can't turn off this black
								// effect before this duration ends.
								DelayActionManager.I.RemoveDelayAction(DelayedActionType.BlackEffect);
								DelayActionManager.I.DelayAction(DelayedActionType.BlackEffect, () => {
									InGameManager.I.ShowBlackEffect(gameObject, false);
								}, info.duration);
							}
							if(info.showSkillEffect) {
								InGameManager.I.ShowSkillEffect(this);
							}
						}, info.delay);
					} else {
						// Without a duration, castedEnd stays false, so the mirror lasts until the
						// state time reaches activeTimeEnd or the state exits.
						FixedMirrorManager.I.FixedMirror(gameObject, animator, info.animatorSpeed, info.fixedMirrorSpeed);
						if(info.showBlackEffect) {
							info.castedBlackEffect = true;
							InGameManager.I.ShowBlackEffect(gameObject, true);
						}
						if(info.showSkillEffect) {
							InGameManager.I.ShowSkillEffect(this);
						}
					}
				} else {
					if(info.duration > 0f) {
						info.castedEnd = true;
						DelayActionManager.I.DelayAction(DelayedActionType.FixedMirror, () => {
							FixedMirrorManager.I.FixedMirror(gameObject, animator, info.animatorSpeed, info.fixedMirrorSpeed, info.duration, DelayedActionType.None);
							if(info.showBlackEffect) {
								info.castedBlackEffect = true;
								InGameManager.I.ShowBlackEffect(gameObject, true);
								DelayActionManager.I.RemoveDelayAction(DelayedActionType.BlackEffect);
								DelayActionManager.I.DelayAction(DelayedActionType.BlackEffect, () => {
									InGameManager.I.ShowBlackEffect(gameObject, false);
								}, info.duration);
							}
							if(info.showSkillEffect) {
								InGameManager.I.ShowSkillEffect(this);
							}
						}, info.delay);
					} else {
						FixedMirrorManager.I.FixedMirror(gameObject, animator, info.animatorSpeed, info.fixedMirrorSpeed);
						if(info.showBlackEffect) {
							info.castedBlackEffect = true;
							InGameManager.I.ShowBlackEffect(gameObject, true);
						}
						if(info.showSkillEffect) {
							InGameManager.I.ShowSkillEffect(this);
						}
					}
				}
			} else if(info.casted && !info.castedEnd && stateLength >= info.activeTimeEnd) {
				info.castedEnd = true;
				FixedMirrorManager.I.ResetFixedMirror(gameObject, animator);
				// Hides the black effect only if this entry showed it.
				if(info.castedBlackEffect) {
					InGameManager.I.ShowBlackEffect(gameObject, false);
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// On state exit, every entry that started but never ended resets the mirror, so the reset can
	/// run once per such entry. The black effect is hidden only while this role owns the mirror.
	/// </summary>
	public override bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Battle.SMBehaviour.Common.StateTestFixedMirror stateTest)
	{
		if (FightTesting.UseFixedMirrorExit == false) {
			return true;
		}
		Battle.SMBehaviour.Common.StateTestFixedMirrorInfo[] datas = stateTest.CurrentData;
		for(int i=0; i<datas.Length; i++) {
			if(datas[i].casted && !datas[i].castedEnd) {
				if(FixedMirrorManager.I.Owner == gameObject && datas[i].castedBlackEffect) {
					InGameManager.I.ShowBlackEffect(gameObject, false);
				}
				FixedMirrorManager.I.ResetFixedMirror(gameObject, animator);
			}
		}
		return true;
	}

	/// <summary>
	/// Each uncast entry applies its overrides once the state time reaches castingTime. For
	/// example, with castingTime 0.4, a call at 0.35 does nothing and a call at 0.42 applies it.
	/// Only the fields whose change flag is set are written, and all others keep their earlier
	/// values.
	/// </summary>
	public override bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Battle.SMBehaviour.Common.StateTestPropertyEvent stateTest)
	{
		if (FightTesting.UseStatePropertyEvent == false) {
			return true;
		}
		float stateLength = stateTest.StateInfoLength(animator, stateInfo);
		for (int i = 0; i < stateTest.CurrentData.Length; i++) {
			if(stateTest.CurrentData[i].casted) {
				continue;
			}
			if(stateLength >= stateTest.CurrentData[i].castingTime) {
				if(stateTest.CurrentData[i].changeInvincible) {
					skillInvincible = stateTest.CurrentData[i].invincible;
				}
				if(stateTest.CurrentData[i].changeSteelBody) {
					skillSteelBody = stateTest.CurrentData[i].steelBody;
				}
				if(stateTest.CurrentData[i].changeArmor) {
					skillArmor = stateTest.CurrentData[i].armor;
				}
				if(stateTest.CurrentData[i].changeGravity) {
					this.skillGravityScale = stateTest.CurrentData[i].gravityScale;
				}
				if(stateTest.CurrentData[i].doShake) {
					ShakeEvent(stateTest.CurrentData[i].shakeType, stateTest.CurrentData[i].shakeDensity, stateTest.CurrentData[i].shakeTime);
				}
				if(stateTest.CurrentData[i].changeRootMotionInfo) {
					skillRootMotionChange = true;
					skillApplyRootMotion = stateTest.CurrentData[i].applyRootMotion;
					skillAnimatorDeltaPositionScale = stateTest.CurrentData[i].rootMotionDeltaPositionScale;
				}
				if (stateTest.CurrentData [i].clearForce) {
					ReleaseAppliedForces ();
				}
				if(stateTest.CurrentData [i].setVelocityZero){
					m_rigidbody2d.velocity = Vector2.zero;
				}
				// Set only after all changes, so each entry applies its overrides a single time.
				stateTest.CurrentData[i].casted = true;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Exit puts every skill override back to its default, whichever entries fired, so no override
	/// set in this state carries into the next.
	/// </summary>
	public override bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Battle.SMBehaviour.Common.StateTestPropertyEvent stateTest)
	{
		skillArmor = false;
		skillInvincible = false;
		skillSteelBody = false;
		skillGravityScale = 1f;
		skillApplyRootMotion = false;
		skillRootMotionChange = false;
		skillAnimatorDeltaPositionScale = Vector3.one;
		for(int i=0;i<stateTest.CurrentData.Length;i++) {
			if(stateTest.CurrentData[i].doShake) {
				// Each shake entry is sent again with a shake time of 0.
				ShakeEvent(stateTest.CurrentData[i].shakeType, stateTest.CurrentData[i].shakeDensity, 0f);
			}
		}
		return true;
	}

	/// <summary>
	/// Spawns one pull-in object per entry that has a prefab, once castingTime is reached. It picks
	/// a lock target and a parent transform, works out the position, rotation and scale, registers
	/// an end time, attaches the object to follow a transform and copies the entry's settings onto
	/// the controller.
	/// </summary>
	public override bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest)
	{
		if (FightTesting.UsePullIn == false) {
			return true;
		}
		float stateLength = stateTest.StateInfoLength(animator, stateInfo);
		for (int i = 0; i < stateTest.CurrentData.Length; i++) {
			PullInInfo info = stateTest.CurrentData[i];
			if (info == null) {
				continue;
			}
			if (!info.casted && info.pullInfoPrefab != null && stateLength >= info.castingTime) {
				info.casted = true;
				Transform parentTrans = null;
				Transform lockTarget = null;
				// Targets are looked up only if one of the three anchors uses Target. The first
				// hit that has a transform becomes lockTarget.
				if(info.basedUpon == Battle.Enum.GameObjectBasedUpon.Target || info.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target || info.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target) {
					IHit[] hits = stateTest.IHit.GetSpawnTargets(info.spawnEffectTargetType);
					if(hits.Length > 0) {
						for(int j=0; j<hits.Length; j++) {
							if(hits[j] != null && hits[j].m_transform) {
								lockTarget = hits[j].m_transform;
								break;
							}
						}
					}
				}
				// Falls back to the owner whenever no lock target was found, even if basedUpon is
				// Target.
				if (info.basedUpon == Battle.Enum.GameObjectBasedUpon.Owner || lockTarget == null) {
					if (string.IsNullOrEmpty(info.customBodyPart)) {
						parentTrans = stateTest.BattleStageObject.m_transform;
					} else {
						// customBodyPart names a FindGameObjectMark to search for. If none is
						// found, the root transform is used.
						FindGameObjectMark findMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(stateTest.BattleStageObject.m_gameObject, info.customBodyPart, true);
						if (!findMark) {
							parentTrans = stateTest.BattleStageObject.m_transform;
						} else {
							parentTrans = findMark.transform;
						}
					}
				} else if (info.basedUpon == Battle.Enum.GameObjectBasedUpon.Target) {
					if (string.IsNullOrEmpty(info.customBodyPart)) {
						parentTrans = lockTarget;
					} else {
						FindGameObjectMark findMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(lockTarget.gameObject, info.customBodyPart, true);
						if (!findMark) {
							parentTrans = lockTarget;
						} else {
							parentTrans = findMark.transform;
						}
					}
				}
				
				Vector3 realPos = parentTrans.position;
				// A Self offset goes through the parent's TransformVector, so the parent's
				// rotation and scale apply to it. With a parent x scale of -1, an offset of
				// (1,0,0) adds (-1,0,0). A Root offset uses the transform chosen by
				// baseUponPosition, and any other space adds the offset in world space.
				if (info.positionOffSetSpace == Battle.Enum.Space.Self) {
					realPos += parentTrans.TransformVector(info.positionOffSet);
				} else if (info.positionOffSetSpace == Battle.Enum.Space.Root) {
					Transform positionParentTrans = null;
					if (info.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target && lockTarget != null) {
						positionParentTrans = lockTarget;
					} else if (info.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Owner || lockTarget == null) {
						positionParentTrans = stateTest.BattleStageObject.m_transform;
					}
					realPos += positionParentTrans.TransformVector(info.positionOffSet);
				} else {
					realPos += info.positionOffSet;
				}
				
				Transform relativeTransform = null;
				Quaternion realRot = Quaternion.identity;
				// For spaces other than Self and Root, the rotation stays identity, info.rotation
				// is not used and relativeTransform stays null.
				if (info.rotationSpace == Battle.Enum.Space.Self) {
					realRot = parentTrans.rotation * info.rotation;
					relativeTransform = parentTrans;
				} else if (info.rotationSpace == Battle.Enum.Space.Root) {
					Transform rotationParentTrans = null;
					if (info.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target && lockTarget != null) {
						rotationParentTrans = lockTarget;
					} else if (info.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Owner || lockTarget == null) {
						rotationParentTrans = stateTest.BattleStageObject.m_transform;
					}
					realRot = rotationParentTrans.rotation * info.rotation;
					relativeTransform = rotationParentTrans;
				}
				
				GameObject pullInfoGameobject = null;
				if (info.pullInfoPrefab != null) {
					pullInfoGameobject = GameObject.Instantiate(info.pullInfoPrefab) as GameObject;
				} else {
					pullInfoGameobject = new GameObject("pullInfoGameobject", typeof(HitTriggerController));
				}
				Battle.PullInController pullInController = pullInfoGameobject.GetComponent<PullInController>();
				if (pullInController == null) {
					pullInController = pullInfoGameobject.AddComponent<PullInController>();
				}
				pullInController.m_Transform.position = realPos;
				pullInController.m_Transform.rotation = realRot;
				if (relativeTransform != null) {
					EffManagers.Process2dEffectRotation(pullInController.m_Transform, relativeTransform);
				}
				
				// Scales by the absolute lossy scale of this role, so a mirrored role does not
				// flip the object. A role scale of (-1.5,1.5,1) turns a prefab scale of (1,1,1)
				// into (1.5,1.5,1).
				Vector3 localScale = pullInController.m_Transform.localScale;
				localScale.x *= Mathf.Abs (m_transform.lossyScale.x);
				localScale.y *= Mathf.Abs (m_transform.lossyScale.y);
				localScale.z *= Mathf.Abs (m_transform.lossyScale.z);
				pullInController.m_Transform.localScale = localScale;
				
				// Registered only when endTime lies after castingTime. The record holds the state
				// time at spawn and info.endTime.
				if(info.endTime > info.castingTime) {
					SMBCreatePrefabResoultInfo resoult = new SMBCreatePrefabResoultInfo();
					resoult.gameobject = pullInfoGameobject;
					resoult.castingTime = stateLength;
					resoult.endTime = info.endTime;
					stateTest.createPrefabResoultInfo.Add(resoult);
				}

				// Self follows parentTrans at its current world offset. Root follows the owner or
				// the lock target, depending on basedUpon. With Target but no lock target, no
				// follow target is set.
				if(info.parent == Battle.Enum.Space.Self) {
					Vector3 localPos = pullInController.m_Transform.position - parentTrans.position;
					pullInController.SetTarget(parentTrans, localPos);
				} else if(info.parent == Battle.Enum.Space.Root) {
					if(info.basedUpon == Battle.Enum.GameObjectBasedUpon.Owner) {
						Vector3 localPos = pullInController.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
						pullInController.SetTarget(stateTest.BattleStageObject.m_transform, localPos);
					} else if(info.basedUpon == Battle.Enum.GameObjectBasedUpon.Target) {
						if(lockTarget != null) {
							Vector3 localPos = pullInController.m_Transform.position - lockTarget.position;
							pullInController.SetTarget(lockTarget, localPos);
						}
					}
				}
				pullInController.setHitLockTarget = info.hitLockTarget;
				pullInController.setPullInOwner = info.setPullOwner;
				pullInController.getTargetType = info.getTargetType;
				pullInController.delayTime = info.delayTime;
				pullInController.duration = info.duration;
				pullInController.gravityScale = info.gravityScale;
				pullInController.stopDistance = info.stopDistance;
				pullInController.useStopDistance = info.useStopDistance;
				pullInController.useForceDirY = info.useForceDirY;
				pullInController.useForceDirection = info.useForceDirection;
				pullInController.forcePosOffset = info.forcePosOffset;
				pullInController.pullInForce = info.pullInForce;
				pullInController.resetForceOndestroy = info.resetForceOndestroy;
				// Under chaos, every state except Attack* and Skill20/Skill30 changes the target
				// mask, and Attack_Shoot/Attack_Shoot1 are changed as well. A mask with Friend or
				// Opponent is widened to both, and the 128 bit is then cleared, because ~(~x |
				// 128) equals x & ~128.
				if (m_buffController.isChaos) {
					if ((stateTest.stateName.StartsWith ("Attack") || stateTest.stateName == "Skill20" || stateTest.stateName == "Skill30") && !(stateTest.stateName == "Attack_Shoot" || stateTest.stateName == "Attack_Shoot1")) {
					} else {
						if ((pullInController.getTargetType & Battle.Enum.GetTargetType.Friend) != 0 || (pullInController.getTargetType & Battle.Enum.GetTargetType.Opponent) != 0) {
							pullInController.getTargetType |= Battle.Enum.GetTargetType.Friend | Battle.Enum.GetTargetType.Opponent;
							pullInController.getTargetType = (Battle.Enum.GetTargetType)~(~(int)pullInController.getTargetType|128);
						}
					}
				}
				// The search includes the root controller itself. Each controller is enabled,
				// given this role as owner, the LockTargets and the final mask, which replaces the
				// child's own mask.
				Battle.PullInController[] hcs = pullInController.GetComponentsInChildren<Battle.PullInController>(true);
				for (int j = 0; j < hcs.Length; j++) {
					hcs[j].gameObject.SetActive(true);
					hcs[j].owner = this;
					hcs[j].LockTarget = LockTargets;
					hcs[j].getTargetType = pullInController.getTargetType;
				}

			}
		}
		return true;
	}
	
	public override IHit[] GetTargets(Battle.Enum.GetTargetType type)
	{
		return GetTargets(this, m_tag, type);		
	}
	
	/// <summary>
	/// The LockTarget flag returns LockTargets at once, without sorting. If both Target and
	/// RandomLockTarget are set, RandomLockTarget wins. With neither flag the result is empty.
	/// </summary>
	public override IHit[] GetSpawnTargets(Battle.Enum.GetTargetType type)
	{
		if((type & Battle.Enum.GetTargetType.LockTarget) != 0) {
			return LockTargets;
		}
		IHit[] allTargets = GetTargets(type);
		IHit[] targets = new IHit[0];
		if((type & Battle.Enum.GetTargetType.Target) != 0) {
			targets = allTargets;
		}
		if((type & Battle.Enum.GetTargetType.RandomLockTarget) != 0) {
			// Reuses the cached random pick, so repeated spawns in one skill keep the same target
			// until skillLockTargets is cleared.
			if(skillLockTargets != null && skillLockTargets.Length > 0) {
				targets = skillLockTargets;
			} else {
				if(allTargets.Length > 0) {
					targets = new IHit[] {allTargets.GetRandom()};
					skillLockTargets = targets;
				}
			}
		}
		targets = SortByDistance(targets);
		return targets;
	}

	/// <summary>
	/// Uses the supplied targets if there are any, otherwise GetTargets. If neither Trigger nor
	/// Target is set, the supplied array is returned sorted.
	/// </summary>
	public override IHit[] GetHitTargets(IOnTriggerTest trigger, Battle.Enum.GetTargetType type, IHit[] targets)
	{
		if((type & Battle.Enum.GetTargetType.LockTarget) != 0) {
			return LockTargets;
		}
		IHit[] allTargets = targets == null ? GetTargets(type) : targets;	
		if((type & Battle.Enum.GetTargetType.Trigger) != 0) {
			List<IHit> temp = new List<IHit>();
			for(int i=0; i<allTargets.Length; i++) {
				// With no hitTargets dictionary, every candidate is skipped, so the Trigger result
				// is empty.
				if(trigger.hitTargets == null || allTargets[i] == null) {
					continue;
				}
				if(trigger.hitTargets.ContainsKey(allTargets[i])){
					temp.Add(allTargets[i]);
				}
			}
			// Trigger takes precedence over Target and keeps only the candidates that are keys in
			// the trigger's hitTargets.
			targets = temp.ToArray();
		} else if((type & Battle.Enum.GetTargetType.Target) != 0) {
			targets = allTargets;
		}
		if((type & Battle.Enum.GetTargetType.RandomLockTarget) != 0) {
			if(skillLockTargets != null && skillLockTargets.Length > 0) {
				targets = skillLockTargets;
			} else {
				if(allTargets.Length > 0) {
					targets = new IHit[] {allTargets.GetRandom()};
				} else {
					targets = allTargets;
				}
				// An empty pick is cached too. Because the check above needs Length > 0, the next
				// call picks again.
				skillLockTargets = targets;
			}
		}
		if(targets == null) {
			targets = new IHit[0];
		}
		targets = SortByDistance(targets);
		return targets;
	}

	/// <summary>
	/// Orders targets by distance along the x axis only, and uses xLast once this role's transform
	/// is gone. With the owner at x=0, x1 at 3 and x2 at -2, the result is 1, so x2 sorts first.
	/// When x2 is the current attack arm, it is ordered ahead of x1.
	/// </summary>
	protected override int SortByNearOwner(IHit x1, IHit x2) {
		if(findAtkArm != null && x2 == findAtkArm.curArm) {
			return 1;
		}
		float xPos = m_transform == null ? xLast : m_transform.position.x;
		float x1Len = Mathf.Abs(xPos - x1.m_transform.position.x);
		float x2Len = Mathf.Abs(xPos - x2.m_transform.position.x);
		if (x1Len > x2Len) {
			return 1;
		} else if (x1Len < x2Len) {
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Works like GetHitTargets but uses trigger.blockableTargets. It always calls GetTargets, has
	/// no LockTarget shortcut and returns an empty result when neither Trigger nor Target is set.
	/// </summary>
	public override IHit[] GetBlockableTargets(IOnTriggerTest trigger, Battle.Enum.GetTargetType type)
	{
		IHit[] allTargets = GetTargets(type);	
		IHit[] targets = new IHit[0];
		if((type & Battle.Enum.GetTargetType.Trigger) != 0) {
			List<IHit> temp = new List<IHit>();
			for(int i=0; i<allTargets.Length; i++) {
				if(trigger.blockableTargets == null || allTargets[i] == null) {
					continue;
				}
				if(trigger.blockableTargets.ContainsKey(allTargets[i])){
					temp.Add(allTargets[i]);
				}
			}
			targets = temp.ToArray();
		} else if((type & Battle.Enum.GetTargetType.Target) != 0) {
			targets = allTargets;
		}
		if((type & Battle.Enum.GetTargetType.RandomLockTarget) != 0) {
			if(skillLockTargets != null && skillLockTargets.Length > 0) {
				targets = skillLockTargets;
			} else {
				if(allTargets.Length > 0) {
					targets = new IHit[] {allTargets.GetRandom()};
					skillLockTargets = targets;
				}
			}
		}
		targets = SortByDistance(targets);
		return targets;
	}

	#endregion




	/// <summary>
	/// Adds the component only once, so repeated calls reuse it.
	/// </summary>
	protected void InitLead() {
		if (leader == null) {
			leader = gameObject.AddComponent<LeadManager>();
		}
	}

	protected void InitFindArm() {
		if (findAtkArm == null) {
			findAtkArm = gameObject.AddComponent<FindAtkArm>();
		}
	}

	public AIManager aiM {
		get {
			return aiManager;
		}
	}

	protected AIActionVo nextAiVo {
		get { return _nextAiVo; }
		set {
			_nextAiVo = value;
		}
	}

	protected void InitAI() {
		if (aiManager == null) {
			aiManager = gameObject.AddComponent<AIManager>();
		}
	}

	/// <summary>
	/// With no attack AI and default idle, the handlers are unsubscribed. Otherwise they are set
	/// with =, which replaces any others. ChangeAI runs in both cases.
	/// </summary>
	public virtual void ResetAI() {
		AIAtkType tempAiType = GameInfo.GetRoleAI(Data);
		if (tempAiType == AIAtkType.AIAtkNone && AIIdle == AIIdleType.Default) {
			aiManager.onChangeStatus -= OnChangeAction;
			aiManager.isAttacking -= IsAttacking;
			aiManager.onChangeArm -= OnChangeArm;
		} else {
			aiManager.SetData(tempAiType, AIIdle);
			aiManager.onChangeStatus = OnChangeAction;
			aiManager.isAttacking = IsAttacking;
			aiManager.onChangeArm = OnChangeArm;
		}
		ChangeAI();
	}

	/// <summary>
	/// The current change is dropped only when the AI reports that it is handling the hold.
	/// </summary>
	public void AiHoldOn() {
		aiM.HoldOn();
		if (aiM.isHandleHold) {
			curAiCvo = null;
		}
	}

	/// <summary>
	/// IsNextAttack is cleared only while a next action is queued.
	/// </summary>
	private void HandleNextAiParam() {
		if (nextAiVo == null) {
			return;
		}
		IsNextAttack = false;
	}

	/// <summary>
	/// The queue is cleared before Change is called, so a call back into this method does not
	/// repeat the action.
	/// </summary>
	protected virtual void HandleNextAi() {
		if (nextAiVo == null) {
			return;
		}
		AIActionVo tempAi = nextAiVo;
		nextAiVo = null;
		aiM.Change(tempAi);
	}

	protected void OnChangeArm(IAIRole obj) {
		if (obj == null) {
			return;
		}
	}

	/// <summary>
	/// Any failed check ignores the change and leaves curAiCvo as it was. Once the checks pass,
	/// even a null vo replaces the current change.
	/// </summary>
	protected virtual void OnChangeAction(AIChangeVo vo) {
		if (!_valid) {
			return;
		}
		if (IsDie || IsInDie || IsHurt || IsHurtFly || realIsFreeze
			|| IsStealth || IsSprint) {
			return;
		}
		if (!this.GetStateType(RoleStateType.Control) || isInStartAnimation) {
			return;
		}
		if (allStunTime > 0) {
			return;
		}
		if(leader!=null && !leader.BefortAction()){
			return;
		}

		curAiCvo = vo;

		if (curAiCvo != null) {
			// The repeat flag, disNeedBack and the pending OnRandomTimeEnd invoke are reset. The
			// combo flag is kept only for AttackCur.
			isRepeatAi = false;
			disNeedBack = 0;
			CancelAIInvoke();

			if (curAiCvo.type != AIChangeType.AttackCur) {
				this.isToComb = false;
			}
			aiM.CaseType(curAiCvo);
		}
	}

	/// <summary>
	/// Called by name through Invoke. It cancels its own pending calls, then picks an arm and moves
	/// the AI on.
	/// </summary>
	private void AtkValidTimeEnd() {
		CancelInvoke("AtkValidTimeEnd");
		this.findAtkArm.FindSelectForAtkValid();
		ChangeAI();
	}

	/// <summary>
	/// Called through Invoke, and CancelAIInvoke cancels it. It reports the current change as
	/// complete.
	/// </summary>
	protected virtual void OnRandomTimeEnd() {
		this.aiManager.OnCompleteChange(this.curAiCvo);
	}
	
	/// <summary>
	/// No movement during an attack or skill. The role faces the arm target if there is one, then
	/// runs.
	/// </summary>
	public virtual void ToNear() {
		if (GameInfo.IsAttack(curretStuts) || GameInfo.IsSkill(curretStuts) || GameInfo.IsAtkInSkill (curretStuts)) {
			return;
		}
		if (pAarm != null) {
			FaceArm();
		}
		Forward();
	}

	public void ForwardAI() {
		nextAiVo = this.aiM.forward(1);
		CancelInvoke("AtkValidTimeEnd");
	}

	public virtual void Forward() {
		// The speed's sign comes from Face and its size from speedData. With speedData -3 and Face
		// left, speedx is -3.
		speedx = Mathf.Abs(speedData) * (this.Face == "right" ? 1 : -1);
		SetStutus("Run");
	}

	public virtual void Back() {
		if (pAarm == null) {
			return;
		}
		// Moves away from pAarm. With the arm at x=5 and the role at x=2, speedx is negative and
		// Face becomes right, so the role backs off while still facing the arm.
		speedx = Mathf.Abs(speedData) * (pAarm.transform.position.x > m_transform.position.x ? -1 : 1);
		SetFace(speedx > 0 ? "left" : "right");
		SetStutus("Back");
	}

	/// <summary>
	/// Turns around and runs the other way.
	/// </summary>
	public void BackToAtk() {
		SetFace(this.Face == "right" ? "left" : "right");
		Forward();
	}

	public virtual void Stay() {
		SetStutus("Idle");
	}

	protected bool IsAttacking() {
		return IsAttackAniIng;
	}

	public virtual void CancelAIInvoke() {
		CancelInvoke("OnRandomTimeEnd");
	}

	/// <summary>
	/// With isRepeatAi set, the current change is replayed. OnChangeAction clears the flag for a
	/// non-null change, so the replay happens once each time the flag is set.
	/// </summary>
	public virtual void ChangeAI() {
		if (!IsDie) {
			if (isRepeatAi) {
				OnChangeAction (this.curAiCvo);
			} else if(aiManager!=null){
				aiManager.Change();
			}
		}
	}

	/// <summary>
	/// Skipped while waiting for the next fight. Without an arm target, under auto AI and with the
	/// leader allowing it, a role that is not idle is told to stay.
	/// </summary>
	protected void CheckNoOneInViewDis()
	{
		if(M.BaseISingleton<FightEndManager>.I.waitToNextFight) return;

		if(pAarm==null&&aiM.isAuto&&leader.isCanLead&&curretStuts!="Idle")
		{
			aiM.SetSingleAI(AIChangeType.Stay);
		}
	}

}
