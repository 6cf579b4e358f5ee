/*
 * Runs the per-step behaviour of a battle role: movement toward a target point, AI action
 * handling, poise recovery, physics forces, hit, fall and landing animations, ground shadows,
 * skill checks and fight teardown. FixedUpdate drives the order: root motion, then OnUpdate
 * (movement and AI), then ApplyStateInfo, which resolves animation timings marked with
 * Mathf.Infinity once the animator reaches the matching state, then ApplyPhysic, then ApplyStun.
 * ApplyPhysic reads the timings ApplyStateInfo resolved and sets new Infinity markers for the next
 * step. LateUpdate casts a ray to the ground first, and the shadow and selection-ring placement
 * then read those hits.
 */
using UnityEngine;
using System;
using System.Linq;
using LayerM;
using com.ootii.Physics;
using AI;
using Battle;
using Battle.Buff;
using Battle.Enum;
using com.ootii.Messages;
using UnityEngine.Events;
using UnityEngine.Rendering;
using SimpleSQL;
using UnityEngine.SceneManagement;
using ChangePlay;
using Random = UnityEngine.Random;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
	#region unity event
	protected virtual void OnUpdate()
	{
		// When FightChangePlay refuses this role, the whole step is skipped, including the xLast
		// update at the end.
		if (!FightChangePlay.I.CanOnUpdate(this))
		{
			return;
		}

		if (_isAfterStartSelet)
		{
			CheckInScene();
			CheckInCamera();
		}

		// A hurt role loses its walking velocity unless a knockback, repel or sprint is moving it.
		if (IsHurt && !IsHitBack && !IsRepel && !IsSprint)
		{
			moveVelocity = Vector2.zero;
		}


		//处理霸体
		if (hitRecover <= 0)
		{
			// OnUpdate runs from FixedUpdate, so Time.deltaTime is the fixed step here. With
			// hitRecoverT = 3 and a 0.02 s step, poise refills after 150 broken steps.
			lastHitRecoverTime += Time.deltaTime;

			if (_data.IsBoss && _data.hitRecoverMax == 0)
			{
				_data.hitRecoverMax = ValueBar.valueMaxHitRecoverInit;
			}

			if (_data.IsBoss && _data.hitRecoverMax == 0)
			{
				_data.hitRecoverMax = 1500;
			}

			maxHitRecover = _data.hitRecoverMax;

			if (lastHitRecoverTime >= _data.hitRecoverT)
			{
				lastHitRecoverTime = 0f;
				// The refill is copied into _data and reported through onChangeHp so listeners can
				// show the restored value.
				hitRecover = maxHitRecover;
				_data.hitRecover = hitRecover;
				if (onChangeHp != null)
				{
					onChangeHp(_data);
				}
			}
		}

		if (!IsHurtFly && !IsDie && !IsHurt)
		{
			// A posArm of (0,0,0) means no move target. Any other value makes the role walk or
			// sprint toward its x while it is idle, running or backing off.
			if (!posArm.Equals(0, 0, 0))
			{
				if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
				{
					var everPos = m_transform.position.x;
					// Arrival is judged on x only, within 0.1 units.
					if (Mathf.Abs(posArm.x - everPos) < 0.1)
					{
						CancelPosArm();
						Stand(false);
					}
					else
					{
						if (!FlagFace(posArm))
						{
							if (Face == "right")
							{
								SetFace("left");
							}
							else
							{
								SetFace("right");
							}
						}

						// If posArm.x is 5, the role is at 2 and sprintDis is 4, the gap of 3
						// gives a run with speedx = +|speedData|. A gap above 4 sprints in the
						// facing direction, except during the teaching steps.
						if (Mathf.Abs(posArm.x - everPos) > sprintDis && !TeachStepManage.IsTeach())
						{
							Sprint(Face);
						}
						else
						{
							speedx = Mathf.Abs(speedData) * (posArm.x > everPos ? 1 : -1);
							SetStutus("Run");
						}
					}
				}
			}

			//主角
			if (IsMainRole && GetStateType(RoleStateType.Control))
			{
				Walking();
			}

			Walking2();

			CheckNoOneInViewDis();
			if (curAiCvo != null)
			{
				// flag marks an AI change that finished this step because the target is within
				// attack reach while the role is in a movement state.
				bool flag = false;
				switch (curAiCvo.type)
				{
					case AIChangeType.Attack://进入范围攻击
					case AIChangeType.AttackCur:
						if (!IsASetAttack && curretStuts == "Idle" && !useBuoyantForce)
						{
							OnChangeAction(curAiCvo);
						}
						break;
					case AIChangeType.Back://撤退
						break;
					case AIChangeType.Stay://原地待命
						break;
					case AIChangeType.ToNear://靠近目标
						if (disNeedBack != 0)
						{
							// The retreat finishes once the role has moved more than disNeedBack
							// from xForNeedBack, or when x has not changed since the last step,
							// which means it is blocked.
							if (Mathf.Abs(m_transform.position.x - xForNeedBack) > disNeedBack || xLast == m_transform.position.x)
							{
								disNeedBack = 0;
								if (aiManager != null)
								{
									aiManager.OnCompleteChange(curAiCvo);
								}
							}
						}
						else
						{
							if (pAarm != null)
							{
								if (FlagAttack(pAarm))
								{
									if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
									{
										flag = true;
										break;
									}
								}

								if (curretStuts == "Idle")
								{
									Forward();
								}
								else if (curretStuts == "Run" && pAarm != null)
								{
									// A negative product means the run points away from the
									// target, so ToNear is asked to approach again.
									if ((pAarm.transform.position.x - m_transform.position.x) * speedx < 0)
									{
										ToNear();
									}
								}
							}
						}

						break;
					case AIChangeType.Wait:
						if (pAarm != null && FlagAttack(pAarm))
						{
							if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
							{
								flag = true;
							}
						}
						break;
					case AIChangeType.Combo:
						if (curretStuts == "Idle")
						{
							OnChangeAction(curAiCvo);
						}
						break;
					case AIChangeType.Sprint://冲刺
						break;
					case AIChangeType.Forward://向前
						break;
				}

				if (flag)
				{
					aiManager.OnCompleteChange(curAiCvo);
					// This early return also skips HandleNextAi, the camera update, the scene
					// clamp, LimitAtkPos and the xLast update for this step.
					return;
				}
			}

			if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
			{
				HandleNextAi();
			}

			if (cameraManager != null && _isAfterStartSelet && !GameInfo.isFightEnd)
			{
				cameraManager.UpdateOnRole(this);
			}

			if (_targetInCamera)
			{
				cameraManager.SetPosLimitInBorder(m_transform);
			}

			//场景限制
			bool limitedLeft = false;
			// When the role is past the left scene edge and still moving left, x is rolled back to
			// last step's value. Moving right, back into the scene, is left alone. limitedLeft
			// stops the right-edge check from running in the same step.
			if (cameraManager.leftXScene > m_transform.position.x)
			{
				if (m_transform.position.x < xLast)
				{
					Vector3 targetPos = m_transform.position;
					targetPos.x = xLast;
					m_transform.position = targetPos;
					limitedLeft = true;
				}
			}

			if (!limitedLeft && cameraManager.rightXScene < m_transform.position.x)
			{
				if (m_transform.position.x > xLast)
				{
					Vector3 targetPos = m_transform.position;
					targetPos.x = xLast;
					m_transform.position = targetPos;
				}
			}
		}

		LimitAtkPos();
		if (checkRoleAnimation != null)
		{
			checkRoleAnimation.CheckAnmationStuck();
		}

		// xLast feeds the edge rollback above and the blocked-movement test in the ToNear case on
		// the next step.
		xLast = m_transform.position.x;
	}

	/// <summary>
	/// Unlike the rollback in OnUpdate, this clamps x directly onto the scene edge. It acts only
	/// while an attack or skill is playing and the role is outside the scene.
	/// </summary>
	protected void LimitAtkPos()
	{
		if (!cameraManager.IsInScene(m_transform))
		{
			if (GameInfo.IsAttack(curretStuts) || GameInfo.IsSkill(curretStuts))
			{
				Vector3 pos = m_transform.position;
				if (pos.x < cameraManager.leftXScene)
				{
					pos.x = cameraManager.leftXScene;
				}
				else if (pos.x > cameraManager.rightXScene)
				{
					pos.x = cameraManager.rightXScene;
				}

				m_transform.position = pos;
			}
		}
	}

	public virtual void ApplyPhysic()
	{
		m_rigidbody2d.gravityScale = gravityScale;
		pullInGravityScale = 1.0f;
		Vector2 calculateMoveVelocity = moveVelocity;

		// Outside Run, Back and Rush, walking velocity is dropped in two cases: Attack5 for any
		// career other than 2, or any other state when IsMoveArrow is false and career is not 1.
		if (curretStuts != "Run" &&
			curretStuts != "Back" &&
			curretStuts != "Rush")
		{
			bool canVelocityzZeroFalg = false;
			//每个角色的停下攻击动作
			if (curretStuts == "Attack5" && career != 2)
			{
				canVelocityzZeroFalg = true;
			}
			//默认法师职业停下攻击
			if (!canVelocityzZeroFalg && !IsMoveArrow && career != 1)
			{
				canVelocityzZeroFalg = true;
			}

			if (canVelocityzZeroFalg)
			{
				calculateMoveVelocity = Vector2.zero;
			}
		}

		// No walking force is added while frozen, stunned, attacking, using a skill, sprinting, or
		// when the walking velocity is about zero.
		if (!realIsFreeze && allStunTime <= 0.0f && !IsInSkillAndAttack() && !IsSprint &&
		    !Mathf.Approximately(calculateMoveVelocity.magnitude, 0.0f))
		{
			Force moveForce = Force.Allocate();
			moveForce.Type = ForceMode.VelocityChange;

			// On a direction reversal, the full target velocity is applied. Otherwise only the
			// shortfall is added: a target of (4,0) with a current vx of 1 adds (3,0). A
			// difference larger than the target is replaced by the target itself.
			if ((calculateMoveVelocity.x > 0.0f && m_rigidbody2d.velocity.x < 0.0f) ||
				(calculateMoveVelocity.x < 0.0f && m_rigidbody2d.velocity.x > 0.0f))
			{
				moveForce.Value = calculateMoveVelocity;
			}
			else
			{
				Vector2 add = calculateMoveVelocity - new Vector2(m_rigidbody2d.velocity.x, 0);
				add = add.magnitude > calculateMoveVelocity.magnitude ? calculateMoveVelocity : add;
				moveForce.Value = add;
			}

			ApplyForce(moveForce);
			// The pooled force is released right after ApplyForce, so no reference to it may be
			// kept.
			Force.Release(moveForce);
		}

		Vector3 acceleration = Vector3.zero;
		Vector3 force = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		if (pushForce != null)
			mAppliedForces.Add(pushForce);
		CalculateAcceleration(out acceleration, out force, out velocity);

		Vector2 forcet = new Vector2(force.x, force.y);//AddForce对旋转有影响
		Vector2 accelerationt = new Vector2(acceleration.x, acceleration.y);
		Vector2 velocityt = new Vector2(velocity.x, velocity.y);

		// realCannotAddForce drops impulse, acceleration and direct velocity alike, so the role
		// keeps only what the rigidbody already has.
		if (!realCannotAddForce)
		{
			//用来控制跳跃高度（二段）
			m_rigidbody2d.velocity += velocityt;
			//物理行走,受力运动,记录重力时间,从而计算跳跃时间
			m_rigidbody2d.AddForce(forcet, ForceMode2D.Impulse);
			//改变重力值,回归正常重力
			m_rigidbody2d.AddForce(accelerationt, ForceMode2D.Force);
		}

		// Horizontal speed is zeroed when it points into a camera border the role already touches.
		// Vertical speed is kept.
		if ((m_rigidbody2d.velocity.x > 0 && reachCameraBorderR) || (m_rigidbody2d.velocity.x < 0 && reachCameraBorderL))
		{
			m_rigidbody2d.velocity = new Vector2(0f, m_rigidbody2d.velocity.y);
		}

		// A push expires once Time.time reaches StartTime + Duration.
		if (pushForce != null && (pushForce.StartTime + pushForce.Duration <= Time.time))
		{
			pushForce = null;
		}
		ApplyTargetPush();
		// Targets queued in list 2 are handled by ApplyTargetPush, and list 1 is emptied for the
		// next physics step.
		this.pushForceTargetOnThisFixedUpdate1.Clear();

		// Everything below only picks or times animations, so it is skipped when animation changes
		// are blocked.
		if (realCannotChangeAnim)
		{
			return;
		}

		if (forcet.y != 0.0f || accelerationt.y != 0.0f || velocityt.y != 0.0f)
		{
			float realGravityScale;
			// Any vertical contribution this step refreshes the air time estimate, and
			// verticalTotalForce = vy × airTime. A nonzero value later forces the landing check.
			airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale,
				out realGravityScale);
			verticalTotalForce = m_rigidbody2d.velocity.y * airTime;
		}

		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		// Infinity marks a fall speed that is not yet computed. It is resolved only once the air
		// animation is actually playing, so info.length is that clip's length. For a length of 1,
		// a speed of 1 and an airTime of 0.5, the clip plays at 2 and ends as the role lands.
		if (currentFallAnimationSpeed == Mathf.Infinity)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentAirAnimation))
			{
				//计算下落动画播放速度
				float realGravityScale = 0;
				airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale,
					out realGravityScale);
				if (airTime > 0)
				{
					currentFallAnimationSpeed =
						info.length * animator.speed / (airTime > 0 ? airTime : 0.025f);
					SetAnimationSpeed(currentFallAnimationSpeed);
					info = animator.GetCurrentAnimatorStateInfo(0);
				}
				else
				{
					currentFallAnimationSpeed = 1.0f;
				}

				checkAirAnimation = false;
			}
		}

		// While lying down, no further fall or landing animation is chosen.
		if (currentState == PossibleStates.Down)
		{
			return;
		}

		string _animationName = string.Empty;
		if (isInGround && currentState != PossibleStates.Down)
		{
			bool _canPlayState = currentAirAnimation == "Fall1" || currentAirAnimation == "Fall2" ||
				currentAirAnimation == "Fall3";
			if (!doHitAnimation)
			{
				// By operator precedence, a nonzero verticalTotalForce alone passes this check.
				// Otherwise a finished fall clip, or isFall, must coincide with normalizedTime ≥
				// 0.99.
				if (verticalTotalForce != 0.0f ||
					(_canPlayState && info.IsName(currentAirAnimation) || isFall) &&
					info.normalizedTime >= 0.99f)
				{
					// Landing is accepted only when the role is no longer moving up.
					if (m_rigidbody2d.velocity.y <= 0.0001f)
					{
						if (!_canPlayState && isFall)
						{
							currentAirAnimation = curretStuts;
							Debug.LogError("反馈给小周，出现这行并且怪物消失了，代表死亡不消失问题已经修正完毕。");
						}

						currentFallAnimationSpeed = 1.0f;
						checkAirAnimation = false;
						verticalTotalForce = 0.0f;
						airTime = 0.0f;
						// Each fall animation maps to the FallDown clip listed for it. The Down
						// state then lasts at least 0.5 s plus two fixed steps through stunTime2.
						if (currentAirAnimation == "Fall1")
							_animationName = "FallDown1";
						else if (currentAirAnimation == "Fall2")
							_animationName = "FallDown2";
						else if (currentAirAnimation == "Fall3")
							_animationName = "FallDown2";
						currentState = PossibleStates.Down;
						stunTime2 = 0.5f + Time.fixedDeltaTime * 2;
						if (!string.IsNullOrEmpty(_animationName) && !info.IsName(_animationName))
						{
							SetStatusNow(_animationName);
							currentAirAnimation = _animationName;
							checkAirAnimation = true;
						}

						return;
					}
				}
			}

			// A knockback clip that finished on the ground moves on to its fall clip. The Infinity
			// speed marks the fall so it is timed again at the block above on the next step.
			if (!string.IsNullOrEmpty(currentHitAnimation) && info.normalizedTime >= 0.99f &&
				info.IsName(currentHitAnimation))
			{
				if (currentHitAnimation == "KnockBack1" ||
					currentHitAnimation == "KnockBack2" ||
					currentHitAnimation == "KnockBack2")
				{
					if (!doHitAnimation)
					{
						if (currentHitAnimation == "KnockBack1")
							_animationName = "Fall1";
						else if (currentHitAnimation == "KnockBack2")
							_animationName = "Fall2";
						else if (currentHitAnimation == "KnockBack2")
							_animationName = "Fall3";
					}

					if (!string.IsNullOrEmpty(_animationName) && !info.IsName(_animationName))
					{
						SetStatusNow(_animationName);
						currentFallAnimationSpeed = Mathf.Infinity;
						checkAirAnimation = true;
						currentAirAnimation = _animationName;
					}
				}
			}
		}
		else if (m_rigidbody2d.velocity.y > 0 || !isInGround)
		{
			if (!string.IsNullOrEmpty(currentHitAnimation) && !doHitAnimation && info.normalizedTime >= 0.99f)
			{
				if (m_rigidbody2d.velocity.y <= 0)
				{

					if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "AirHit1")
						_animationName = "Fall1";
					else if (currentHitAnimation == "KnockBack2" ||
						currentHitAnimation == "AirHit2")
						_animationName = "Fall2";
					else if (currentHitAnimation == "KnockBack2" ||
						currentHitAnimation == "AirHit2")
						_animationName = "Fall3";
				}
			}

			if (!string.IsNullOrEmpty(_animationName) && !info.IsName(_animationName))
			{
				SetStatusNow(_animationName);
				currentFallAnimationSpeed = Mathf.Infinity;
				checkAirAnimation = true;
				currentAirAnimation = _animationName;
			}
		}
	}

	/// <summary>
	/// True while currentHitAnimation is one of the knockback or knockdown hit clips.
	/// </summary>
	public bool IsInKnock()
	{
		return currentHitAnimation == "KnockBack1" ||
			currentHitAnimation == "KnockBack2" ||
			currentHitAnimation == "KnockBack2" ||
			currentHitAnimation == "KnockDown1" ||
			currentHitAnimation == "KnockDown2" ||
			currentHitAnimation == "KnockDown2";
	}

	/// <summary>
	/// Resolves timing values that other code marks with Mathf.Infinity. Each is fixed only once
	/// the animator reports the matching state, so info.length belongs to that clip.
	/// </summary>
	public void ApplyStateInfo()
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		if (currentHitAnimationSpeed == Mathf.Infinity)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentHitAnimation))
			{
				if (hitAirUpTime > 0)
				{
					// With a clip length of 0.6, an animator speed of 1 and a hitAirUpTime of 0.3,
					// the hit plays at 2, so its clip ends when the rise ends.
					currentHitAnimationSpeed = info.length * animator.speed / hitAirUpTime;
					SetAnimationSpeed(currentHitAnimationSpeed);
					info = animator.GetCurrentAnimatorStateInfo(0);
				}
				else
				{
					currentHitAnimationSpeed = 1.0f;
					SetAnimationSpeed(currentHitAnimationSpeed);
				}
			}
		}

		// The stun time for the hit is chosen once per hit. Setting currentHitStunTime to 1 clears
		// the marker.
		if (currentHitStunTime == Mathf.Infinity)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentHitAnimation))
			{
				if (currentHitAnimation == "KnockDown1")
					stunTime2 = info.length + 0.5f;
				else if (currentHitAnimation == "KnockDown1")
					stunTime2 = info.length + 0.6f;
				else if (currentHitAnimation == "KnockDown1")
					stunTime2 = info.length + 0.7f;
				else
					stunTime2 = 1.5f;
				currentHitStunTime = 1.0f;
			}
		}

		if (standUpAnimationSpeed == Mathf.Infinity)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(standUpAnimation))
			{
				// The stand-up clip is stretched to last exactly standUpTime.
				standUpAnimationSpeed = info.length * animator.speed / standUpTime;
				SetAnimationSpeed(standUpAnimationSpeed);
				info = animator.GetCurrentAnimatorStateInfo(0);
			}
		}

		if (checkAirAnimation)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentAirAnimation))
			{
				// The air clip's stun covers its scaled length plus 0.5 s and one fixed step.
				stunTime2 =
					info.length * info.speed + 0.5f + Time.fixedDeltaTime;
				checkAirAnimation = false;
			}
		}

		if (doHitAnimation && !string.IsNullOrEmpty(currentHitAnimation) && info.IsName(currentHitAnimation))
		{
			// Clearing doHitAnimation once the hit clip is really playing is what lets ApplyPhysic
			// switch to fall and landing animations.
			doHitAnimation = false;
		}

		if (skillZoomVo != null)
		{
			// The skill zoom is fed the clip's progress on each physics step while skillZoomVo is
			// set.
			SkillZoom.I.OnUpdateSkill(info.normalizedTime, info.length, skillZoomVo);
		}
	}

	public void ApplyTargetPush()
	{
		for (int i = 0; i < pushForceTargetOnThisFixedUpdate2.Count; i--, i++)
		{
			if (pushForceTargetOnThisFixedUpdate2[i] != null)
			{
				RoleBase targetRole = pushForceTargetOnThisFixedUpdate2[i] as RoleBase;
				// The push distance is the overlap of the two bodies. The first cast goes from the
				// target toward this role and finds the gap to this role's collider. The second
				// goes from this role toward the target and finds the gap to the target's
				// collider. Centre distance minus both gaps equals the sum of the half widths
				// minus the centre distance. For half widths of 0.5 each and a centre distance of
				// 0.8, that is 0.2.
				float calculateDis = Vector2.Distance(targetRole.m_transform.position, m_transform.position);
				float trueDis = calculateDis;
				// The push direction comes from this role's horizontal velocity only. With zero
				// velocity the normalized vector is zero and the target does not move.
				Vector2 fireDirection = new Vector2(m_rigidbody2d.velocity.x, 0).normalized;
				LayerMask mask = 1 << LayerMask.NameToLayer("Enemy");
				LayerMask mask2 = 1 << m_gameObject.layer;
				RaycastHit2D[] results = new RaycastHit2D[20];
				int resultsNum = Physics2D.BoxCastNonAlloc(
					(Vector2)targetRole._collider.bounds.center, //box's center
					new Vector2(0.001f, targetRole._collider.bounds.size.y), //box's width and height
					0, //box's rotation
					-fireDirection, // device's ray direction
					results, //recive hit reuslts
					calculateDis, //cast ray's length
					mask2 //Layer
				);
				for (int j = 0; j < resultsNum; j++)
				{
					if (!results[j].collider.isTrigger && results[j].transform == m_transform)
					{
						trueDis -= results[j].distance;
						break;
					}
				}

				resultsNum = Physics2D.BoxCastNonAlloc(
					(Vector2)_collider.bounds.center, //box's center
					new Vector2(0.001f, _collider.bounds.size.y), //box's width and height
					0, //box's rotation
					fireDirection, // device's ray direction
					results, //recive hit reuslts
					calculateDis, //cast ray's length
					mask //Layer
				);
				for (int j = 0; j < resultsNum; j++)
				{
					if (!results[j].collider.isTrigger && results[j].transform == targetRole.m_transform)
					{
						trueDis -= results[j].distance;
						break;
					}
				}

				// Each step moves the target by overlap × fixed step × 5. An overlap of 0.2 with a
				// 0.02 s step gives 0.02 units.
				targetRole.m_rigidbody2d.MovePosition(targetRole.m_rigidbody2d.position + fireDirection * trueDis *
				                                      Time.fixedDeltaTime * 5);
			}
			pushForceTargetOnThisFixedUpdate2.RemoveAt(i);
		}
	}

	/// <summary>
	/// Casts from the bottom centre of the collider straight down onto the Ground layer, with no
	/// length limit. The hits and their count are stored for ApplyShadowTr and ApplySelectApTr in
	/// the same LateUpdate.
	/// </summary>
	public void ApplyRayCastHitGroundInfo()
	{
		if (this._collider != null)
		{
			LayerMask mask = 1 << LayerMask.NameToLayer("Ground");
			raycastHitGroundInfoNum = Physics2D.RaycastNonAlloc(
				_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), //first point
				Vector2.down, //direction
				raycastHitGroundInfo, //hit results
				Mathf.Infinity, //distance 
				mask //Layer
			);
		}
	}

	public RaycastHit2D RayCastHitGroundInfo(Vector2 origin)
	{
		RaycastHit2D[] results = new RaycastHit2D[1];
		LayerMask mask = 1 << LayerMask.NameToLayer("Ground");
		Physics2D.RaycastNonAlloc(
			origin, //first point
			Vector2.down, //direction
			results, //hit results
			Mathf.Infinity, //distance 
			mask //Layer
		);
		// When nothing is hit, the default RaycastHit2D is returned, with a null collider.
		return results[0];
	}

	public void ApplyShadowTr()
	{
		if (shadowTr == null)
		{
			lastShaderTr = null;
			shaderSpriteRender = null;
			return;
		}

		// The loop covers each stored hit in turn, so the last hit decides the final position,
		// scale and alpha.
		for (int i = 0; i < raycastHitGroundInfoNum; i++)
		{
			shadowTr.position = new Vector3(m_rigidbody2d.position.x, raycastHitGroundInfo[i].point.y,
				m_transform.position.z);
			// Scale shrinks with height above the ground: a distance of 0 gives 1, 5 gives 0.5,
			// and 9.9 or more gives 0.01. Alpha follows at 1.1 times the scale.
			float scale = Mathf.Clamp(Mathf.Max(0.01f, (10 - raycastHitGroundInfo[i].distance) / 10), 0.005f, 1f);
			shadowTr.localScale = shadowLocalScale * scale;

			// The SpriteRenderer is looked up again whenever shadowTr differs from lastShaderTr.
			if (lastShaderTr != shadowTr)
			{
				shaderSpriteRender = shadowTr.GetComponentInChildren<SpriteRenderer>();
			}

			Color color = shaderSpriteRender.color;
			color.a = scale * 1.1f;
			shaderSpriteRender.color = color;
		}

		if (LayerM.LayerManager.valid)
		{
			if (selectApertureTr != null)
			{
				// The selection ring gets a sort offset of -10 and the shadow 0, both set through
				// the layer manager.
				LayerM.LayerManager.I.UpdateShadow(selectApertureTr, -10);
			}

			if (shadowTr != null)
			{
				LayerM.LayerManager.I.UpdateShadow(shadowTr, 0);
			}
		}
	}

	public void ApplySelectApTr()
	{
		if (selectApertureTr == null)
		{
			lastselectApertureTr = null;
			selectApertureRender = null;
			return;
		}

		for (int i = 0; i < raycastHitGroundInfoNum; i++)
		{
			selectApertureTr.position = new Vector3(m_rigidbody2d.position.x, raycastHitGroundInfo[i].point.y,
				selectApertureTr.position.z);
			float scale = Mathf.Clamp(Mathf.Max(0.01f, (10 - raycastHitGroundInfo[i].distance) / 10), 0.005f, 1f);
			selectApertureTr.localScale = selectAppeartureLocalScale * scale;

			if (lastselectApertureTr != selectApertureTr)
			{
				selectApertureRender = selectApertureTr.GetComponentInChildren<SpriteRenderer>();
			}

			Color color = selectApertureRender.color;
			color.a = scale * 1.1f;
			selectApertureRender.color = color;
		}
	}

	public bool IsInSkillAndAttack()
	{
		return IsInAttack() || IsInSkill();
	}

	public bool IsInAttack()
	{
		return curretStuts == "Attack1" || curretStuts == "Attack2" ||
			curretStuts == "Attack3" || curretStuts == "Attack4" ||
			curretStuts == "Attack5";
	}

	public bool IsInSkill()
	{
		return curretStuts == "Skill1" || curretStuts == "Skill2" ||
			curretStuts == "Skill3" || curretStuts == "Skill4" ||
			curretStuts == "Skill5" || curretStuts == "Skill6" ||
			curretStuts == "Skill7" || curretStuts == "Skill8" ||
			curretStuts == "Skill9" || curretStuts == "Skill10" ||
			curretStuts == "Aoyi" ||
			curretStuts == "Attack_Shoot" ||
			curretStuts == "Attack_Shoot1";
	}

	/// <summary>
	/// Per-frame work: a debug state display, removal when the fight is closing, and the ground
	/// snap while paused.
	/// </summary>
	protected virtual void Update()
	{
		if (!_valid)
		{
			return;
		}

		if (isShowState)
		{
			ShowState();
		}

		if (GameInfo.isReadyToCloseFight)
		{
			removeEnemy();
		}

		if (FightPause.isPause)
			HandleAirGroundOnPause();
	}

	//解决暂停时角色空中悬浮问题
	private void HandleAirGroundOnPause()
	{
		if (_collider == null)
		{
			return;
		}
		Bounds bounds = _collider.bounds;
		float colliderBottom = bounds.center.y - bounds.extents.y;
		//检查地面
		bool foundGround = false;
		//查找所有地面对象
		GameObject[] groundObjects = GameObject.FindGameObjectsWithTag("Ground");
		// Takes the first Ground-tagged object, in FindGameObjectsWithTag order, whose top is no
		// more than 0.2 above the collider's bottom. It then moves the role up or down so the
		// bottom rests on that top. When none is found, isInGround is false.
		foreach (GameObject ground in groundObjects)
		{
			Collider2D groundCollider = ground.GetComponent<Collider2D>();
			Bounds groundBounds = groundCollider.bounds;
			float groundTop = groundBounds.center.y + groundBounds.extents.y;
			if (groundTop <= colliderBottom + 0.2f)
			{
				Vector3 newPos = m_transform.position;
				newPos.y += (groundTop - colliderBottom);
				m_transform.position = newPos;
				foundGround = true;
				break;
			}
		}

		isInGround = foundGround;
	}

	protected override void FixedUpdate()
	{
		if (!GameInfo.isStartFight || !_valid)
		{
			return;
		}

		// In the Boot phase, movement and AI are skipped, but state timings, physics and stun
		// still run.
		if (GameInfo.curProcessType != FightProcessType.Boot)
		{
			ProcessApplyRootMotion();
			// Without control, or while paused, the step also skips ApplyStateInfo, ApplyPhysic,
			// ApplyStun and the base FixedUpdate.
			if (!GetStateType(RoleStateType.Control))
			{
				return;
			}

			if (Pause)
			{
				return;
			}

			if (_isAfterStartSelet)
			{
				Sprint_MoveDis();
				OnUpdate();
			}
		}

		// This must come before ApplyPhysic, which reads the animation speeds and stun times
		// resolved here.
		ApplyStateInfo();

		//使用各项物理参数来控制进行移动
		ApplyPhysic();

		//处理眩晕逻辑，将角色从眩晕状态中恢复
		ApplyStun();
		base.FixedUpdate();
	}

	protected override void LateUpdate()
	{
		ProcessApplyRootMotion();
		if (GetStateType(RoleStateType.Control))
		{
			// The ground ray must run before the shadow and ring placement, which read its hits.
			ApplyRayCastHitGroundInfo();
			ApplyShadowTr();
			ApplySelectApTr();
		}

		base.LateUpdate();
	}
	#endregion

	#region IOnTriggerTest
	public virtual void OnTriggerTestEnter(OnTriggerTest owner, Collider other)
	{
	}

	public virtual void OnTriggerTestStay(OnTriggerTest owner, Collider other)
	{
	}

	public virtual void OnTriggerTestExit(OnTriggerTest owner, Collider other)
	{
	}

	public virtual void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
	{
		// Using the attached rigidbody's object lets a child collider report the body that owns
		// it.
		if (other.attachedRigidbody != null)
		{
			OnTrigger(other.attachedRigidbody.gameObject);
		}
		else
		{
			OnTrigger(other.gameObject);
		}
	}

	public virtual void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
	{
		if (other.attachedRigidbody != null)
		{
			OnTrigger(other.attachedRigidbody.gameObject);
		}
		else
		{
			OnTrigger(other.gameObject);
		}
	}

	public virtual void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
	{
	}
	#endregion
	public void CameraShake(float time = 0.3f, float _y = 0.3f)
	{
		if (InGameManager.IsValid())
		{
			InGameManager.I.CameraShake(time, _y);
		}
	}

	public float GetCd(string id)
	{
		if (_data == null)
		{
			return 0;
		}

		if (id == "Aoyi")
		{
			// For Aoyi, the cooldown is the rage still missing, never below 0. With MaxRage 100
			// and rage 70, it returns 30.
			return Mathf.Max(MaxRage - rage, 0);
		}

		return _data.GetCd(id);
	}

	public float GetCdMax(string id)
	{
		if (_data == null)
		{
			return 0;
		}

		if (id == "Aoyi")
		{
			return MaxRage;
		}


		return _data.GetCdMax(id);
	}

	/// <summary>
	/// Checks run in order: the skill is known, the role is not paused or silenced, it is not busy,
	/// the cooldown or full rage is met, the animator has a matching state, and every type 31 buff
	/// is approved by CallBuff. Mount skips both the busy check and the animator state check.
	/// </summary>
	public bool GetCanSkill(string id)
	{
		if (!_data.skills.ContainsKey(id))
			return false;

		bool judgeStatus = true;
		if (id == "Mount")
			judgeStatus = false;

		if (Pause || realSilence || (judgeStatus && (IsAttackAniIng || IsSkill || IsDie || IsHurtFly || IsSprint ||
							realIsFreeze || isFall || isStandUp || isFallDown)))
			return false;

		if (id == "Aoyi")
		{
			if (MaxRage > rage)
				return false;
		}
		else
		{

			if (!_data.IsCanUseSkill(id))
				return false;
		}

		if (id != "Mount")
		{
			if (!IsExistStatus(id))
				return false;
		}

		for (int i = 0, imax = _data.skills[id].us.UserSkillBuffs.Count; i < imax; i++)
		{
			User_skill_buff _skillBuff = _data.skills[id].us.UserSkillBuffs[i];
			// A type 31 buff blocks the skill only when a CallBuff component exists and refuses
			// it. Without the component, the buff is ignored.
			if (_skillBuff.BaseSkillBuff.type == 31)
			{
				CallBuff cb = this.GetComponent<CallBuff>();
				if (cb != null)
				{
					if (!cb.IsCanSkill(_skillBuff.BaseSkillBuff))
						return false;
				}
				else
				{
					continue;
				}
			}
		}

		return true;
	}

	private void SetFirstCd()
	{
		foreach (var item in Data.skills)
		{
			// Each skill's cooldown starts from its own cdRestFirst value.
			item.Value.Reset(item.Value.cdRestFirst);
		}
	}

	//属性改变，宠物等需要
	private void ProChangeHandle()
	{
		if (Data == null || Data.changePro == null)
			return;

		// The first tick runs after one interval and then every interval after that.
		InvokeRepeating("ChangePro", Data.changePro.interval, Data.changePro.interval);
	}

	private void ChangePro()
	{
		if (Data == null || Data.changePro == null)
		{
			CancelInvoke("ChangePro");
			return;
		}

		var p = Data.property;
		// Each tick multiplies attack by (1 + atkR), so the growth compounds: with atkR 0.1, an
		// attack of 100 becomes 110, then 121.
		p.attack = (XorFloat)((float)p.attack * (Data.changePro.atkR + 1));
	}

	public bool IsExistStatus(string s)
	{
		if (!_existStatus.ContainsKey(s))
		{
			// The result is cached per name, so each state name is checked against the animator
			// only once. The lookup is on layer 0 under the "Base Layer." path.
			bool b = animator.HasState(0, Animator.StringToHash("Base Layer." + s));
			_existStatus.Add(s, b);
		}

		return _existStatus[s];
	}

	public virtual void FightEnd()
	{
		if (m_transform.parent != null)
		{
			m_transform.SetParent(null);
		}

		// Teardown removes riders, buffs, control, coroutines and all motion. It then parks the
		// selection ring at local z 999, disables this component and removes event hooks last.
		Valid(false);
		for (int i = 0, imx = listRide.Count; i < imx; i++)
		{
			if (listRide[i] != null)
			{
				listRide[i].removeEnemy();
			}
		}

		if (IsStealth)
		{
			SetHideAndAppear(true, false);
		}

		listRide.Clear();
		CheckBloodTerack(false);
		m_buffController.RemoveAllBuff();
		SetStateType(RoleStateType.Control, false);
		StopAllCoroutines();
		moveVelocity = Vector2.zero;
		m_rigidbody2d.velocity = Vector2.zero;
		ReleaseAppliedForces();
		WhiteBody(1f);
		SetFace("right");
		if (selectApertureTr)
		{
			selectApertureTr.localPosition = new Vector3(0, 0, 999);
		}

		this.enabled = false;
		CleanEvent();
	}

	public virtual void AddExp()
	{
	}

	private void SetStateType(RoleStateType type, bool state)
	{
		dicCanDo[type] = state;
	}

	protected bool GetStateType(RoleStateType type)
	{
		// A type with no entry counts as allowed.
		if (!dicCanDo.ContainsKey(type))
			return true;

		return dicCanDo[type];
	}

	public override bool canSelected
	{
		// A role can be selected only when it is valid, alive, not in its start animation, and
		// inside the scene. When there is no camera manager, the scene test is treated as passed.
		get { return _canSelected && _valid && !IsDie && (cameraManager == null || cameraManager.IsInScene(m_transform)) && !isInStartAnimation; }
	}

	public virtual float viewDis
	{
		get { return 99999f; }
	}

	public float focusDis
	{
		get { return _data.focusDis; }
	}

	protected virtual void DorpItem(string _str)
	{
		// The award count is raised before the goods are spawned at the role's position.
		GameInfo.AddAwardNum(Data.awardsId);
		DorpGoods.DorpGoodsInIt(_str, m_transform.position);
	}

	/// <summary>
	/// 增加Buff图标
	/// </summary>
	/// <param name="obj"></param>
	public void AddBuffIcon(GameObject obj)
	{
		// Without a buff UI controller, the icon is dropped without effect.
		if (buffUIController != null)
			buffUIController.AddBuffIcon(obj);
	}

	/// <summary>
	/// 移除buff图标
	/// </summary>
	/// <param name="obj"></param>
	public void RemoveBuffIcon(GameObject obj)
	{
		if (buffUIController != null)
			buffUIController.RemoveBuffIcon(obj);
	}
}
