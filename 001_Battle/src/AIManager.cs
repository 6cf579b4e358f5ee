using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI of one role. It holds the table of its AIAtkType, draws an action by weight, and hands
/// its steps one by one to the role (onChangeStatus); the role reports a finished step through
/// OnCompleteChange or asks for a new choice through Change. Nothing is chosen while the AI is
/// closed or the role is in an attack.
/// </summary>
public class AIManager : MonoBehaviour
{
	public Action<AIChangeVo> onChangeStatus;
	public Func<bool> isAttacking;
	public Action<IAIRole> onChangeArm;
	/// <summary>False stops the AI (start animation, a player's manual control); the auto button opens it again.</summary>
	public bool isOpen = true;
	/// <summary>True when the last HoldOn stopped an action that was running.</summary>
	public bool isHandleHold;
	public AIAtkType atkType;
	public AIIdleType idleType;

	private RoleBase role;
	private AI.IAIData aiData;
	private AIVo atkVo;
	private AIVo hurtVo;
	private AIActionVo curAction;
	private int curIndex;
	private IAIRole lastArm;

	/// <summary>The AI plays by itself.</summary>
	public bool isAuto
	{
		get { return isOpen; }
	}

	/// <summary>The target: the one the role's arm finder holds, found when none is held yet.</summary>
	public IAIRole curArm
	{
		get
		{
			FindAtkArm finder = Role != null ? Role.findAtkArm : null;
			if (finder == null)
			{
				return null;
			}
			if (finder.curArm == null || finder.curArm.IsDie)
			{
				finder.FindSelectForAtkValid();
			}
			IAIRole arm = finder.curArm;
			if (arm != lastArm)
			{
				lastArm = arm;
				if (onChangeArm != null)
				{
					onChangeArm(arm);
				}
			}
			return arm;
		}
	}

	RoleBase Role
	{
		get
		{
			if (role == null)
			{
				role = GetComponent<RoleBase>();
			}
			return role;
		}
	}

	public void SetData(AIAtkType type, AIIdleType idle)
	{
		atkType = type;
		idleType = idle;
		aiData = CreateData(type);
		atkVo = aiData.AtkData();
		hurtVo = aiData.HurtUpData();
		curAction = null;
	}

	static AI.IAIData CreateData(AIAtkType type)
	{
		switch (type)
		{
			case AIAtkType.None: return new AI.NoneData();
			case AIAtkType.Test: return new AI.TestData();
			case AIAtkType.BravenElite: return new AI.BravenEliteData();
			case AIAtkType.Clever: return new AI.CleverData();
			case AIAtkType.CleverElite: return new AI.CleverEliteData();
			case AIAtkType.Hero: return new AI.HeroData();
			case AIAtkType.HeroHand: return new AI.HeroHandData();
			case AIAtkType.Dragon: return new AI.DragonData();
			case AIAtkType.Pharaoh: return new AI.PHaraohData();
			case AIAtkType.BoarForward: return new AI.Forward();
			case AIAtkType.Vampire: return new AI.VampireData();
			case AIAtkType.TowerRune: return new AI.TowerRuneData();
			default: return new AI.CommonData();
		}
	}

	/// <summary>Starts (or stops) the AI as the role's data says: a player's role in a fight not on auto starts
	/// without it, until the auto button opens it. A start draws a new action (not the next step of one drawn before).</summary>
	public void StartAI(bool start)
	{
		isOpen = start;
		if (start)
		{
			curAction = null;
			Change();
		}
	}

	bool CanChange
	{
		get { return isOpen && onChangeStatus != null && (isAttacking == null || !isAttacking()); }
	}

	/// <summary>Goes on with the next step of the running action, or draws a new action.</summary>
	public void Change()
	{
		if (!CanChange)
		{
			return;
		}
		if (curAction != null && curAction.list != null && curIndex + 1 < curAction.list.Count)
		{
			curIndex++;
			Emit();
			return;
		}
		if (atkVo == null)
		{
			return;
		}
		Run(atkVo.Random(Role));
	}

	/// <summary>Runs the given action from its first step.</summary>
	public void Change(AIActionVo vo)
	{
		if (!isOpen || onChangeStatus == null)
		{
			return;
		}
		Run(vo);
	}

	void Run(AIActionVo vo)
	{
		curAction = vo;
		curIndex = 0;
		isHandleHold = false;
		Emit();
	}

	void Emit()
	{
		if (curAction == null || curAction.list == null || curIndex >= curAction.list.Count)
		{
			curAction = null;
			return;
		}
		onChangeStatus(curAction.list[curIndex]);
	}

	/// <summary>The role finished the step; the AI goes on.</summary>
	public void OnCompleteChange(AIChangeVo vo)
	{
		Change();
	}

	/// <summary>After standing up the role reacts from its HurtUp table when it has one.</summary>
	public void OnEndStandUp()
	{
		if (!CanChange)
		{
			return;
		}
		AIActionVo reaction = hurtVo != null ? hurtVo.Random(Role) : null;
		if (reaction != null)
		{
			Run(reaction);
		}
		else
		{
			curAction = null;
			Change();
		}
	}

	/// <summary>Stops the running action; the next Change draws a new one.</summary>
	public void HoldOn()
	{
		isHandleHold = curAction != null;
		curAction = null;
		if (Role != null)
		{
			Role.CancelAIInvoke();
		}
	}

	/// <summary>Runs one step of the given kind alone.</summary>
	public void SetSingleAI(AIChangeType type)
	{
		AIActionVo vo = new AIActionVo();
		vo.weight = 1;
		vo.list = new List<AIChangeVo>();
		AIChangeVo change = new AIChangeVo();
		change.type = type;
		vo.list.Add(change);
		Change(vo);
	}

	/// <summary>An action of count Forward steps.</summary>
	public AIActionVo forward(int count)
	{
		AIActionVo vo = new AIActionVo();
		vo.weight = 1;
		vo.list = new List<AIChangeVo>();
		for (int i = 0; i < count; i++)
		{
			AIChangeVo change = new AIChangeVo();
			change.type = AIChangeType.Forward;
			vo.list.Add(change);
		}
		return vo;
	}

	/// <summary>The role carries out the step through its table.</summary>
	public void CaseType(AIChangeVo vo)
	{
		if (vo == null || Role == null)
		{
			return;
		}
		if (aiData == null)
		{
			SetData(atkType, idleType);
		}
		aiData.CaseType(vo, Role);
	}
}
