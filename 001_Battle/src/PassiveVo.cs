/*
 * Carries one passive skill's parsed rule objects, effect prefabs and runtime state, such as
 * status, level and rage data, for a role. It holds no logic. atkEffClass and toAtkEffClass hold
 * the objects tied to the effects; PassvieKnockDown stores itself in toAtkEffClass. lv starts at
 * 1.
 */
using System;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PassiveVo
{
    public PassiveVo(string pid, PassiveType _type)
    {
        Name = pid;
        passiveType = _type;

    }
    public bool IsExclusive;
    public string Name;
    public string BuffId;
    public Dictionary<string, SkillData> skills = new Dictionary<string, SkillData>();
    public List<float> Data = new List<float>();
    public PassiveType passiveType;
    public PassiveStatus passiveStatus;
    public bool IsOnce;
    public GameObject AtkEff;
    public object atkEffClass;
    public GameObject ToAtkEff;
    public object toAtkEffClass;
    public List<RageData> RageHpVo;
    public float hurtNum;
    public int lv = 1;
    public bool IsRage;
    public float startTime;
    public SkillData skd;
    public List<Atktype> pAtktype = new List<Atktype>();
    public User_skill_special Uss;
    public Seff pSeff;
    public Buff pBuff;
    public Buffer pBuffer;
    public PSkill pSkill;
    public RoleHp pRoleHp;
    public AtkHurt pAtkHurt;
}
