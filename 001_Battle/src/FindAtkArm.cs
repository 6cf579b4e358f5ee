using UnityEngine;

/// <summary>
/// Chooses the target of a role among the fighters of the other side: the nearest one in view,
/// the taunter, or the target of the leader it follows.
/// </summary>
public class FindAtkArm : MonoBehaviour
{
	public RoleBase curArm;
	public FindAtkArmType curFindType = FindAtkArmType.Common;
	/// <summary>The side this role fights against.</summary>
	public SideStageObject listEnemySide;
	private RoleBase role;

	public void Init()
	{
		role = GetComponent<RoleBase>();
		listEnemySide = EnemySide();
		curArm = null;
		curFindType = FindAtkArmType.Common;
	}

	/// <summary>The other side, as the role's tag says (the sides are made anew for each fight).</summary>
	SideStageObject EnemySide()
	{
		return role != null && role.m_tag == "Enemy" ? GameInfo.SelfSideStageObjects : GameInfo.OpponentStageObjects;
	}

	/// <summary>A taunt: the taunter becomes the target.</summary>
	public void FindSelectForRidicule(RoleBase taunter)
	{
		if (taunter == null || taunter.IsDie)
		{
			return;
		}
		curArm = taunter;
		curFindType = FindAtkArmType.Ridicule;
	}

	public void FindSelectForRidicule2(RoleBase taunter)
	{
		FindSelectForRidicule(taunter);
	}

	/// <summary>Following the leader: no target of its own.</summary>
	public void FindSelectForFollow()
	{
		curArm = null;
		curFindType = FindAtkArmType.Follow;
	}

	/// <summary>Takes the target of the leader.</summary>
	public void FindSelectForFollowAtk(RoleBase leader)
	{
		RoleBase target = leader != null && leader.findAtkArm != null ? leader.findAtkArm.curArm : null;
		if (target != null && !target.IsDie)
		{
			curArm = target;
			curFindType = FindAtkArmType.FollowAtk;
		}
	}

	/// <summary>The nearest living opponent within view distance (null when none).</summary>
	public void FindSelectForAtkValid()
	{
		if (role == null)
		{
			role = GetComponent<RoleBase>();
		}
		listEnemySide = EnemySide();
		curFindType = FindAtkArmType.AtkValidTimeEnd;
		curArm = null;
		if (role == null || !role.m_transform || listEnemySide == null)
		{
			return;
		}
		float best = role.viewDis > 0 ? role.viewDis : float.MaxValue;
		float x = role.m_transform.position.x;
		for (int i = 0; i < listEnemySide.All.Count; i++)
		{
			RoleBase r = listEnemySide.All[i];
			if (r == null || r.IsDie || r.IsInDie || !r.canSelected || !r.m_transform)
			{
				continue;
			}
			float d = Mathf.Abs(r.m_transform.position.x - x);
			if (d <= best)
			{
				best = d;
				curArm = r;
			}
		}
	}
}
