/*
 * Parses passive-skill settings from LitJson objects into small rule holders and applies some of
 * them during combat. Each constructor copies only the keys present in the JSON. When a
 * User_skill_special is passed, the numbers come from its GetFloatData slots instead of the JSON
 * text, so the JSON key only decides whether the field is set. HpAtk raises a role's attack as its
 * HP falls past thresholds, AtkHurt and Buff scale a hit's damage by the buffs on a
 * BuffController, and RoleHp groups the HP-based rules. Atktype, Seff, PSkill and Buffer only hold
 * the parsed values.
 */
using System;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class HpAtk
{
    /// <summary>
    /// The role's attack at construction time becomes the base for every later bonus. hp and atk
    /// are comma-separated lists read pairwise by index, and each hp threshold starts unlocked.
    /// float.Parse uses the current culture and throws on a malformed entry.
    /// </summary>
    public HpAtk(JsonData hpt, RoleBase r, User_skill_special uss = null)
    {
        targetAtk = r.Data.property.attack;
        if (hpt.Contains("hp"))
        {
            string[] arr = hpt["hp"].ToString().Split(',');
            hp = new List<float>();
            lockAtk = new List<bool>();
            for (int i = 0; i < arr.Length; i++)
            {
                hp.Add(float.Parse(arr[i].ToString()));
                bool islock = false;
                lockAtk.Add(islock);
            }
        }


        if (hpt.Contains("atk"))
        {
            atk = new List<float>();
            string[] arr = hpt["atk"].ToString().Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                if (uss != null)
                {
                    // With a User_skill_special, the i-th bonus comes from GetFloatData(i), and
                    // the JSON text only fixes how many bonuses there are.
                    atk.Add(uss.GetFloatData(i));
                }
                else
                {
                    atk.Add(float.Parse(arr[i].ToString()));
                }
            }
        }
        if (hpt.Contains("bid"))
        {
            bid = int.Parse(hpt["bid"].ToString());
        }
    }
    /// <summary>
    /// These are the HP thresholds compared against the value given to hpAtk; hp[i] pairs with
    /// atk[i] and lockAtk[i].
    /// </summary>
    public List<float> hp;
    public List<float> atk;
    /// <summary>
    /// lockAtk[i] is true once threshold i has fired, and it stays true until a later call passes
    /// an HP above that threshold, so each threshold fires once per drop.
    /// </summary>
    public List<bool> lockAtk;
    public int bid;
    public float targetAtk;
    public Atktype atktype;
    private User_skill_buff e_sbuff;
    /// <summary>
    /// Walks every threshold in order. When _hp is below hp[i] and that threshold is unlocked,
    /// attack is reset to targetAtk and then raised by targetAtk * atk[i], so bonuses replace one
    /// another instead of stacking. For example, with targetAtk 100, hp 0.5,0.3, atk 0.2,0.4 and
    /// _hp 0.25, attack is set first to 120 and then to 140. Equal values neither lock nor unlock a
    /// threshold. Firing the last threshold also builds a User_skill_buff from the passive level
    /// and bid. If the lists differ in length, only a message is logged.
    /// </summary>
    public void hpAtk(RoleBase role, float _hp)
    {
        if (hp.Count == atk.Count)
        {
            float at = 0;
            for (int i = 0; i < hp.Count; i++)
            {
                if (_hp > hp[i] && lockAtk[i])
                {
                    lockAtk[i] = false;
                }
                if (_hp < hp[i] && !lockAtk[i])
                {
                    at = atk[i];
                    role.Data.property.attack = targetAtk;
                    role.Data.property.attack += targetAtk * at;
                    lockAtk[i] = true;
                    if (i == atk.Count - 1)
                    {
                        e_sbuff = new User_skill_buff(role.Data.passvieVo.lv, bid);
                    }

                }
            }
        }
        else
        {
            Debug.Log("血量段和攻击段长度不一样");
        }
    }
}

public class Atktype
{
    /// <summary>
    /// 
    /// name : 技能名称用来判断是否有该技能
    /// atkname : 技能属性名称
    /// state : 技能属性状态
    /// bid ：对自己产生的BUFFID
    /// ebid：对敌人产生的BUFFID
    /// target = 目标判断：1：全体怪物，2：单体怪物，3：自己，4：自己阵营几个，5：全体角色
    /// total：生效次数
    /// </summary>
    public Atktype(JsonData jd, RoleBase r, User_skill_special uss = null)
    {
        // Keys missing from the JSON leave a field at its default, which is an empty string or 0.
        if (jd.Contains("name"))
        {
            Name = jd["name"].ToString();
        }
        if (jd.Contains("atkname"))
        {
            atkname = jd["atkname"].ToString();
        }
        if (jd.Contains("state"))
        {
            state = jd["state"].ToString();
        }
        if (jd.Contains("bid"))
        {
            bid = int.Parse(jd["bid"].ToString());
        }
        if (jd.Contains("ebid"))
        {
            ebid = int.Parse(jd["ebid"].ToString());
        }
        if (jd.Contains("target"))
        {
            target = int.Parse(jd["target"].ToString());
        }
        if (jd.Contains("total"))
        {
            total = int.Parse(jd["total"].ToString());
        }
    }
    public string Name = string.Empty;
    public string atkname = string.Empty;
    public string state = string.Empty;
    public float time;
    public float mDef;
    public int bid;
    public int ebid;
    public int target;
    public int total;
}

public class AtkHurt
{
    /// <summary>
    /// The bufftype key also sets isbtpye, without which Atk_Hurt never looks at buffs. With a
    /// User_skill_special, hurt comes from slot 0.
    /// </summary>
    public AtkHurt(JsonData jd, RoleBase r, User_skill_special uss = null)
    {
        if (jd.Contains("name"))
        {
            Name = jd["name"].ToString();
        }
        if (jd.Contains("hurt"))
        {
            if (uss != null)
            {
                atk = uss.GetFloatData(0);
            }
            else
            {
                atk = float.Parse(jd["hurt"].ToString());
            }
        }

        if (jd.Contains("bufftype"))
        {
            isbtpye = true;
            bufftpye = int.Parse(jd["bufftype"].ToString());
        }
        if (jd.Contains("datk"))
        {
            datk = float.Parse(jd["datk"].ToString());
        }
    }
    public string Name = string.Empty;
    private float atk;
    public int bufftpye;
    private float datk;
    bool isbtpye;
    /// <summary>
    /// Returns 0 unless hvo.name contains Name, compared in lower case; an empty Name matches every
    /// name. Otherwise the result is the whole scaled damage _hurt * atk, with no buff multipliers
    /// applied when no bufftype was given. For example, _hurt 100 and atk 1.2 give 120.
    /// </summary>
    public float Atk_Hurt(RoleBase _arole, Battle.Buff.BuffController _bc, float _hurt, HurtVo hvo)
    {
        float hurt = 0f;
        if (hvo.name.ToLower().Contains(Name.ToLower()))
        {
            float curAtk = atk;
            for (int i = 0; i < _bc.buffs.Count; i++)
            {
                if (!isbtpye)
                {
                    break;
                }
                for (int j = 0; j < _bc.buffs[i].buffs.Count; j++)
                {
                    // Enum.Parse on the numeric string yields the BuffType with that underlying
                    // value.
                    BaseBuff.BuffType bt = (BaseBuff.BuffType)Enum.Parse(typeof(BaseBuff.BuffType), bufftpye.ToString());
                    if (_bc.buffs[i].buffs[j].buffType == bt)
                    {
                        // Every matching buff multiplies the value again within this call: atk 1.2,
                        // datk 1.5 and two matching buffs give 2.7.
                        curAtk = curAtk * datk;
                    }
                }

            }
            hurt = _hurt * curAtk;
            Debug.Log("PassiveHurt:" + hurt);
        }
        return hurt;
    }
}

public class Seff
{
    public string effname;

    /// <summary>
    /// pDef, atk and crit all read slot 0 of a User_skill_special, so when more than one of those
    /// keys is present they all get the same value.
    /// </summary>
    public Seff(JsonData jd, RoleBase r, User_skill_special uss = null)
    {
        if (jd.Contains("pDef"))
        {
            if (uss != null)
            {
                pDef = uss.GetFloatData(0);
            }
            else
            {
                pDef = float.Parse(jd["pDef"].ToString());
            }
        }
        if (jd.Contains("atk"))
        {
            if (uss != null)
            {
                atk = uss.GetFloatData(0);
            }
            else
            {
                atk = float.Parse(jd["atk"].ToString());
            }
        }
        if (jd.Contains("crit"))
        {
            if (uss != null)
            {
                crit = uss.GetFloatData(0);
            }
            else
            {
                crit = float.Parse(jd["crit"].ToString());
            }
        }
        if (jd.Contains("target"))
        {
            target = int.Parse(jd["target"].ToString());
        }

        if (jd.Contains("IsSeff"))
        {
            IsSeff = int.Parse(jd["IsSeff"].ToString());
        }

        if (jd.Contains("eff"))
        {
            effname = jd["eff"].ToString();
        }
    }
    public float pDef;
    public float atk;
    public float crit;
    public int target;
    public SeffBuff sbuff;
    /// <summary>
    /// IsSeff stays 1 when the JSON has no IsSeff key.
    /// </summary>
    public int IsSeff = 1;

}

public class PSkill
{
    /// <summary>
    /// Reads only name, cd, once and eff; current, isCd, ccd and the effect dictionary are not set
    /// here.
    /// </summary>
    public PSkill(JsonData jd, RoleBase r)
    {
        if (jd.Contains("name"))
        {
            Name = jd["name"].ToString();
        }
        if (jd.Contains("cd"))
        {
            cd = float.Parse(jd["cd"].ToString());
        }
        if (jd.Contains("once"))
        {
            Once = int.Parse(jd["once"].ToString());
        }
        if (jd.Contains("eff"))
        {
            effName = jd["eff"].ToString();
        }

    }
    public string Name = string.Empty;
    public int Once;
    public int current;
    public bool isCd;
    public float cd;
    public float ccd;
    private Dictionary<string, GameObject> effDictionary = new Dictionary<string, GameObject>();
    public string effName;
    public Dictionary<string, GameObject> Listeff
    {
        get
        {
            return effDictionary;
        }

        set
        {
            effDictionary = value;
        }
    }
}
public class Buff
{

    /// <summary>
    /// state stays 10 when the key is absent. hurt and atk both take slot 0 of a User_skill_special
    /// when one is given.
    /// </summary>
    public Buff(JsonData jd, RoleBase r, User_skill_special uss = null)
    {
        if (jd.Contains("state"))
        {
            state = int.Parse(jd["state"].ToString());
        }
        if (jd.Contains("type"))
        {
            type = int.Parse(jd["type"].ToString());
        }
        if (jd.Contains("hurt"))
        {
            if (uss != null)
            {
                hurt = uss.GetFloatData(0);
            }
            else
            {
                hurt = float.Parse(jd["hurt"].ToString());
            }
        }
        if (jd.Contains("atk"))
        {
            if (uss != null)
            {
                atk = uss.GetFloatData(0);
            }
            else
            {
                atk = float.Parse(jd["atk"].ToString());
            }
        }
        if (jd.Contains("target"))
        {
            target = int.Parse(jd["target"].ToString());
        }
        if (jd.Contains("total"))
        {
            total = int.Parse(jd["total"].ToString());
        }
        if (jd.Contains("bid"))
        {
            bid = int.Parse(jd["bid"].ToString());
        }
        if (jd.Contains("name"))
        {
            name = jd["name"].ToString();
        }
    }
    public int bid;
    public int state = 10;
    public int type;
    private string name = string.Empty;
    public float atk;
    public float hurt;
    public int target;
    public int total;
    public bool isatk;
    /// <summary>
    /// Returns 0 unless the lowercase _name contains name and the controller holds at least one
    /// buff group. The numbers come from pv.pBuff and not from this object's own hurt, atk, state
    /// or type; this object supplies only name, isatk, bid and target.
    /// </summary>
    public float AtkHurtBuff(RoleBase _arole, Battle.Buff.BuffController _bc, PassiveVo pv, float _hurt, string _name)
    {
        float hurt = 0f;
        for (int i = 0; i < _bc.buffs.Count; i++)
        {
            if (!_name.ToLower().Contains(name))
            {
                break;
            }
            for (int j = 0; j < _bc.buffs[i].buffs.Count; j++)
            {
                BaseBuff.BuffType bt = (BaseBuff.BuffType)Enum.Parse(typeof(BaseBuff.BuffType), pv.pBuff.type.ToString());
                // Each matching buff overwrites hurt instead of adding to it, so the last match
                // decides. A state match gives pBuff.hurt * _hurt. A type match with a non-zero
                // pBuff.atk gives pBuff.atk times the attacker's attack when isatk is set, or
                // otherwise the extra part (pBuff.atk - 1) * _hurt; for example, atk 1.5 and _hurt
                // 200 give 100.
                if (_bc.buffs[i].buffs[j].state == pv.pBuff.state)
                {
                    hurt = pv.pBuff.hurt * _hurt;
                }
                if (_bc.buffs[i].buffs[j].buffType == bt)
                {
                    if (pv.pBuff.atk != 0)
                    {
                        if (isatk)
                        {
                            hurt = pv.pBuff.atk * _arole.Data.userPet.Property.attack;
                        }
                        else
                        {
                            hurt = (pv.pBuff.atk - 1) * _hurt;
                        }

                    }
                }
            }

        }
        // This runs whether or not the name matched. Only target 4 acts: buff bid is applied to
        // each role in GameInfo.SelfSideStageObjects.RoleList at the attacker's passive level,
        // while targets 1 to 3 have no effect.
        if (bid != 0 && target != 0)
        {
            switch (target)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
                    {
                        RoleBase r = GameInfo.SelfSideStageObjects.RoleList[i];
                        _arole.PassiveManger.P_BuffHandle(r, bid, _arole.Data.passvieVo.lv);
                    }
                    break;
            }
        }
        Debug.Log("PassiveHurt:" + hurt);
        return hurt;
    }

}
public class Buffer
{
    /// <summary>
    /// pro takes slot 0 and add takes slot 1 of a User_skill_special when one is given.
    /// </summary>
    public Buffer(JsonData jd, RoleBase r, User_skill_special uss = null)
    {
        if (jd.Contains("pro"))
        {
            if (uss != null)
            {
                pro = uss.GetFloatData(0);
            }
            else
            {
                pro = float.Parse(jd["pro"].ToString());
            }
        }
        if (jd.Contains("add"))
        {
            if (uss != null)
            {
                add = uss.GetFloatData(1);
            }
            else
            {
                add = float.Parse(jd["add"].ToString());
            }
        }
        if (jd.Contains("name"))
        {
            name = jd["name"].ToString();
        }
    }
    public float pro;
    public float add;
    private string name = string.Empty;

}
/// <summary>
/// Groups the HP-driven rules a passive may carry; each field stays null until it is assigned.
/// </summary>
public class RoleHp
{
    public HpHurt hphurt;
    public HpKill hpkill;
    public HpAtk hpAtk;
    public HurtTimeNum timenum;

}
