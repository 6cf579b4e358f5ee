/*
 * Groups several TrapBase children under one role. Initialisation passes the parent's data to each
 * child, death runs each child's death action, and removal removes the children before the parent.
 * Walking, shaking and AI reset do nothing here.
 */
using UnityEngine;
using Battle;

/// <summary>
/// 多Trap
/// </summary>
public class Trap2 : RoleBase
{
    public TrapBase[] listtrap;
    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        for (int i = 0; i < listtrap.Length; i++)
        {
            listtrap[i].InitData(Data);
        }
    }

    public override void ResetAI()
    {
    }

    public override void Walking()
    {
    }

    public override void Walking2()
    {
    }

    public override void Shake(float time = 1f)
    {
    }
    /// <summary>
    /// Runs only when the role is not already dead and hp is at or below zero, or when forced. It
    /// clamps hp to 0, removes buffs and passives, starts OnDie and calls DeathAction(true) on each
    /// child trap.
    /// </summary>
    public override  void HpZero(bool force = false)
    {
        if (!IsDie)
        {
            if (_data.hp <= 0 || force)
            {
                _data.hp = 0;
                IsDie = true;
                m_buffController.RemoveAllBuff();
                if (bloodTrack) {
                    bloodTrack.SetEnabled(true);
                }
                StartCoroutine(OnDie());
                if (PassiveManger != null)
                {
                    PassiveManger.P_Remove(PassiveManger);
                }

                for (int i = 0; i < listtrap.Length; i++)
                {
                    listtrap[i].DeathAction(true);
                }
            }
        }
    }

    public override void remove()
    {
        for (int i = 0; i < listtrap.Length; i++)
        {
            listtrap[i].remove();
        }
        base.remove();
    }
}
