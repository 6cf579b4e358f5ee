using UnityEngine;

/// <summary>
/// Base of the AI tables (AI/*Data.cs): AtkData lists the actions to draw from, HurtUpData the
/// reactions after standing up, and CaseType makes the role carry out one step. A timed step
/// (Stay, Back, Forward) ends through the role's OnRandomTimeEnd, which asks the manager for
/// the next step; a step that acts at once reports itself complete.
/// </summary>
public class BaseCommon : AI.IAIData
{
	public virtual AIVo AtkData()
	{
		AIVo vo = new AIVo();
		vo.data = new System.Collections.Generic.List<AIActionVo>();
		return vo;
	}

	public virtual AIVo HurtUpData()
	{
		return null;
	}

	public virtual void CaseType(AIChangeVo vo, RoleBase role)
	{
		switch (vo.type)
		{
			case AIChangeType.Attack:
				Attack(vo, role);
				break;
			case AIChangeType.AttackCur:
				AttackCur(vo, role);
				break;
			case AIChangeType.Combo:
				Combo(vo, role);
				break;
			case AIChangeType.ToNear:
				ToNear(vo, role);
				break;
			case AIChangeType.Wait:
				Wait(vo, role);
				break;
			case AIChangeType.Stay:
				Stay(vo, role);
				break;
			case AIChangeType.Back:
				Back(vo, role);
				break;
			case AIChangeType.Forward:
				Forward(vo, role);
				break;
			case AIChangeType.Sprint:
				Sprint(vo, role);
				break;
			case AIChangeType.ChangeFace:
				ChangeFace(vo, role);
				break;
			default:
				Complete(vo, role);
				break;
		}
	}

	/// <summary>Seconds of a timed step: a fresh draw from its RandomFloat range (or ForwardVo time), else fallback.</summary>
	protected float StepTime(AIChangeVo vo, float fallback)
	{
		RandomFloat range = vo.data as RandomFloat;
		ForwardVo forwardVo = vo.data as ForwardVo;
		if (range == null && forwardVo != null)
		{
			range = forwardVo.time;
		}
		return range != null ? new RandomFloat(range.min, range.max).data : fallback;
	}

	protected void Complete(AIChangeVo vo, RoleBase role)
	{
		if (role.aiM != null)
		{
			role.aiM.OnCompleteChange(vo);
		}
	}

	/// <summary>Uses the named attack or skill (the step's data), else the normal attack.</summary>
	protected virtual void Attack(AIChangeVo vo, RoleBase role)
	{
		string type = vo.data as string;
		if (role.pAarm != null)
		{
			role.FaceArm();
		}
		if (string.IsNullOrEmpty(type) || GameInfo.IsAttack(type))
		{
			role.ControllerNormalAttack();
		}
		else if (role.GetCanSkill(type))
		{
			role.ClickButtonSkill(type);
		}
		else
		{
			role.ChangeAI();
		}
	}

	/// <summary>Uses the role's current attack: a normal attack, or its skill when it may.</summary>
	protected virtual void AttackCur(AIChangeVo vo, RoleBase role)
	{
		if (role.curAtk == null || string.IsNullOrEmpty(role.curAtk.state))
		{
			role.ChangeAI();
			return;
		}
		string type = role.curAtk.state;
		role.FaceArm();
		if (GameInfo.IsAttack(type))
		{
			role.ControllerNormalAttack();
		}
		else if ((GameInfo.IsSkill(type) || type.Equals("Aoyi")) && role.GetCanSkill(type))
		{
			if (M.BaseISingleton<PublicCdManager>.IsValid() && !M.BaseISingleton<PublicCdManager>.I.IsCanUseSkill(role))
			{
				role.ChangeAI();
			}
			else
			{
				role.ClickButtonSkill(type);
			}
		}
		else
		{
			role.ChangeAI();
		}
	}

	protected virtual void Combo(AIChangeVo vo, RoleBase role)
	{
		role.isToComb = true;
		role.FaceArm();
		role.ControllerNormalAttack();
	}

	/// <summary>Walks (or, by sprintRate, sprints) toward the target; waits without one.</summary>
	protected virtual void ToNear(AIChangeVo vo, RoleBase role)
	{
		ToNearVo toNearVo = vo.data as ToNearVo;
		if (toNearVo == null)
		{
			toNearVo = new ToNearVo();
		}
		if (role.pAarm == null)
		{
			Wait(vo, role);
			return;
		}
		role.CancelInvoke("ChangeAI");
		// Already in range: by backToMaxAtkDisRate it steps back to the longest distance its
		// attack reaches; the role ends the step once it has moved that far.
		if (toNearVo.backToMaxAtkDisRate > 0 && role.curAtk != null && role.FlagAttack(role.pAarm)
			&& Random.value < toNearVo.backToMaxAtkDisRate)
		{
			float dis = role.curAtk.distance - Mathf.Abs(role.pAarm.transform.position.x - role.m_transform.position.x);
			if (dis > 0)
			{
				role.disNeedBack = dis;
				role.xForNeedBack = role.m_transform.position.x;
				role.Back();
				return;
			}
		}
		if (toNearVo.sprintRate > 0 && Random.value < toNearVo.sprintRate && role.IsExistStatus("Rush"))
		{
			role.FaceArm();
			role.Sprint(role.Face);
			return;
		}
		role.ToNear();
	}

	/// <summary>Stands until the target is in attack range (the role then reports the step done).</summary>
	protected virtual void Wait(AIChangeVo vo, RoleBase role)
	{
		role.Stay();
	}

	protected virtual void Stay(AIChangeVo vo, RoleBase role)
	{
		role.Stay();
		role.Invoke("OnRandomTimeEnd", StepTime(vo, 1f));
	}

	protected virtual void Back(AIChangeVo vo, RoleBase role)
	{
		if (role.pAarm == null)
		{
			Stay(vo, role);
			return;
		}
		role.Back();
		role.Invoke("OnRandomTimeEnd", StepTime(vo, 1f));
	}

	protected virtual void Forward(AIChangeVo vo, RoleBase role)
	{
		role.Forward();
		role.Invoke("OnRandomTimeEnd", StepTime(vo, 1f));
	}

	protected virtual void Sprint(AIChangeVo vo, RoleBase role)
	{
		if (role.pAarm != null)
		{
			role.FaceArm();
		}
		if (role.IsExistStatus("Rush"))
		{
			role.Sprint(role.Face);
		}
		else
		{
			Complete(vo, role);
		}
	}

	protected virtual void ChangeFace(AIChangeVo vo, RoleBase role)
	{
		role.SetFace(role.Face == "right" ? "left" : "right");
		Complete(vo, role);
	}
}
