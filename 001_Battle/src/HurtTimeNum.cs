/*
 * Heals a role by a fraction of its max HP each time it is triggered, but only a limited number of
 * times within a time window measured on FightPause.runTime. For example, hp 0.1 on a role with
 * maxHp 5000 heals 500.
 */
using System;
using Battle;
using Battle.Buff;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class HurtTimeNum
{

    /// <summary>
    /// hp : 血量         
    /// num : 次数/时间内
    /// time : 时间/上边次数
    /// </summary>

    public HurtTimeNum(JsonData hpt, User_skill_special uss = null)
    {
        if (hpt.Contains("hp"))
        {
            if (uss != null)
            {
                hp = uss.GetFloatData(0);
            }
            else
            {
                hp = float.Parse(hpt["hp"].ToString());
            }
        }

        if (hpt.Contains("num"))
        {
            num = int.Parse(hpt["num"].ToString());
        }

        if (hpt.Contains("time"))
        {
            time = float.Parse(hpt["time"].ToString());
        }
        IsLock = false;
    }
    #region RHurt

    public float time;
    public float num;
    public float hp;
    public bool IsLock;
    int cnum;
    float MaxTime;
    bool IsMaxTime;

    public void Hurt_TimeNum(RoleBase _hrole)
    {
        EableTime(_hrole);
        if (!IsLock)
        {
            _hrole.AddHp(hp * _hrole.Data.maxHp);
            Debug.Log("AddHP:" + (hp * _hrole.Data.maxHp));
        }
    }

    #endregion

    /// <summary>
    /// A window opens at the first call after the previous window has passed, and it lasts time
    /// seconds. Every call adds to the count, and the call that pushes the count above num locks
    /// healing until the window ends. With num 2, the first two calls in a window heal and the
    /// third does not.
    /// </summary>
    public void EableTime(RoleBase _b)
    {
        if (FightPause.runTime > MaxTime)
        {
            cnum = 0;
            IsMaxTime = false;
            IsLock = false;
        }

        if (!IsMaxTime)
        {
            MaxTime = FightPause.runTime + time;
            IsMaxTime = true;
        }

        if (!IsLock)
        {
            cnum++;
            if (cnum > num)
            {
                IsLock = true;
            }

        }

    }
}
