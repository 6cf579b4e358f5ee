/*
 * Holds an HP-threshold passive. When a hit would leave the defender below a fraction of its max
 * HP, it returns extra damage and grants the defender a buff once. It can also buff the attacker
 * on every hit. Values come from the JSON or, when a User_skill_special is given, from its
 * numbered slots.
 */
using System;
using Battle;
using Battle.Buff;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class HpHurt
{
    public HpHurt(JsonData hpt, User_skill_special uss = null)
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
            // index records that hpmin was present, so hurt then takes slot 1 of the
            // User_skill_special; without hpmin, hurt takes slot 0.
            index = 1;
        }

        if (hpt.Contains("hurt"))
        {
            if (uss != null)
            {
                if (index == 0)
                {
                    hurtPro = uss.GetFloatData(0);
                }
                else
                {
                    hurtPro = uss.GetFloatData(1);
                }
            }
            else
            {
                hurtPro = float.Parse(hpt["hurt"].ToString());
            }
        }
        if (hpt.Contains("bid"))
        {
            buffId = int.Parse(hpt["bid"].ToString());
        }
        if (hpt.Contains("ebid"))
        {
            ebuffId = int.Parse(hpt["ebid"].ToString());
        }
        if (hpt.Contains("time"))
        {
            time = float.Parse(hpt["time"].ToString());
        }
        if (hpt.Contains("Invincible"))
        {
            if (int.Parse(hpt["Invincible"].ToString()) >= 1)
            {
                Invincible = true;
            }
        }
        state = false;
    }
    public bool state;
    public float hpmin;
    public float hurtPro;
    public int buffId;
    public int ebuffId;
    public float time;
    public bool Invincible;//免疫遣返
    private int index;

    /// <summary>
    /// HP is the fraction left after this hit: with hp 400, maxHp 1000 and _hurt 150 it is 0.25, so
    /// an hpmin of 0.3 returns _hurt * hurtPro. The self buff fires at most once per instance
    /// because state stays true after it. The attacker buff ebuffId is applied on every call,
    /// whether or not the threshold was reached.
    /// </summary>
    public float Hp_Hurt(RoleBase _hrole, RoleBase _arole, float _hurt)
    {
        float hurt = 0f;
        float HP = (_hrole.Data.hp - _hurt) / _hrole.Data.maxHp;
        if (HP < hpmin)
        {
            hurt = _hurt * hurtPro;
            if (!state)
            {
                if (_hrole.PassiveManger != null)
                {
                    if (buffId != 0)
                    {
                        _hrole.PassiveManger.P_BuffHandle(_hrole, buffId, _hrole.Data.passvieVo.lv);
                        state = true;
                    }
                }
            }
            Debug.Log("PassiveHurt:" + hurt);
        }
        if (ebuffId != 0)
        {
            if (_arole.PassiveManger != null)
            {
                _arole.PassiveManger.P_BuffHandle(_arole, ebuffId, _arole.Data.passvieVo.lv);
            }
        }
        return hurt;
    }


}
