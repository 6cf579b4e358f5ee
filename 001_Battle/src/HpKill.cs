/*
 * Gives a chance to finish off a non-boss defender whose HP would fall below a threshold.
 */
using System;
using Battle;
using Battle.Buff;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class HpKill
{
    public string name = string.Empty;

    public HpKill(JsonData hpt, User_skill_special uss = null)
    {
        if (hpt.Contains("hpmin"))
        {
            if (uss != null)
            {
                hpmin = uss.GetFloatData(0);
            }
            else
            {
                hpmin = float.Parse(hpt["hpmin"].ToString());
            }
        }
        if (hpt.Contains("kill"))
        {
            if (uss != null)
            {
                kill = uss.GetFloatData(1);
            }
            else
            {
                kill = float.Parse(hpt["kill"].ToString());
            }
        }
        if (hpt.Contains("name"))
        {
            name = hpt["name"].ToString();
        }
    }
    public float kill;
    public float hpmin;

    /// <summary>
    /// Acts only when the HP fraction after the hit is below hpmin, _name is not null, kill is
    /// positive and the lowercase _name contains name; an empty name matches any skill. Then, with
    /// probability kill, it returns the defender's current HP plus 1, which exceeds what is left.
    /// Bosses and failed rolls return 0.
    /// </summary>
    public float Hp_Kill(RoleBase _hrole, RoleBase _arole, float _hurt, string _name)
    {
        float hurt = 0f;
        float HP = (_hrole.Data.hp - _hurt) / _hrole.Data.maxHp;
        bool getkill = false;

        if (HP < hpmin && _name!=null)
        {
            if (kill > 0 && _name.ToLower().Contains(name))
            {
                getkill = UnityEngine.Random.value < kill;
                if (getkill)
                {
                    if (!_hrole.Data.IsBoss)
                    {
                        hurt = _hrole.Data.hp + 1;

                    }
                }
            }

        }
        return hurt;
    }

}
