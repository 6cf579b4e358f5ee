/*
 * Builds a JSON summary of a fight from the global fight state by string concatenation. The
 * summary holds the fight value, PvE id, run time, player level, win flag and one object per
 * friendly role and per selected enemy. DetectionVo turns a role into an object with its current
 * stats, its skills, and base stats taken from the pet or from the base_enemy table.
 * DetectionSkill and DetectionEachSkill render the skill array. GetString returns the text and
 * GetJsonData parses it with LitJson; both first insert listEnemy's first entry at the front of
 * listESafety.
 */
using System.Collections.Generic;
using System;
using LitJson;
using Battle;
using UnityEngine;

public class SafetyDetectionData
{
    /// <summary>
    /// Every friendly role is written, but of the enemies only index 0 and bosses. For example, for
    /// [A, B, C] with only C a boss, the enemy array holds A and C. Values are concatenated as
    /// their ToString output, without quoting.
    /// </summary>
    private string ConversionJsonString(FightStartType fs,
        List<FightRoleVo> _rlfVo, List<FightRoleVo> _elVo, bool _IsDetectoin = false)
    {
        var jsonStr = string.Empty;
        var mineStr = string.Empty;
        var eStr = string.Empty;

        for (var i = 0; i < _rlfVo.Count; i++)
        {
            var d1 = new DetectionVo(_rlfVo[i], _IsDetectoin);
            if (mineStr == string.Empty)
                mineStr = d1.DetectionStr;
            else
                mineStr = mineStr + "," + d1.DetectionStr;
        }

        for (var i = 0; i < _elVo.Count; i++)
        {
            if (_elVo[i].IsBoss || i == 0)
            {
                var d2 = new DetectionVo(_elVo[i], _IsDetectoin);
                if (eStr == string.Empty)
                    eStr = d2.DetectionStr;
                else
                    eStr = eStr + "," + d2.DetectionStr;
            }
        }

        jsonStr = "{";

        var fsvo = fs.fightStartType;
        // The fid key is present only for PvE fights.
        if (fs.isPve)
        {
            var FightStartPveVo = fsvo as FightStartPve;
            jsonStr += "\"fid\":" + FightStartPveVo.fightData.id + ",";
        }

        jsonStr += "\"fight\":" + fsvo.myFight + ",";
        jsonStr += "\"time\":" + FightPause.runTime + ",";
        jsonStr += "\"lv\":" + DataPort.user.data.lv + ",";
        jsonStr += "\"win\":" + (GameInfo.isWin ? 1 : 0) + ",";
        jsonStr += "\"mine\":[" + mineStr + "],\"enemy\":[" + eStr + "]}";
        Debug.Log(jsonStr + GameInfo.listESafety);
        return jsonStr;
    }

    public JsonData GetJsonData(bool IsDetectoin = false)
    {
        // Each call inserts another copy, so two calls leave two at the front;
        // ConversionJsonString always writes index 0.
        GameInfo.listESafety.Insert(0, GameInfo.listEnemy[0]);
        return JsonMapper.ToObject(ConversionJsonString(GameInfo.fightSType, GameInfo.listRole, GameInfo.listESafety, IsDetectoin));
    }

    public string GetString(bool IsDetectoin = false)
    {
        GameInfo.listESafety.Insert(0, GameInfo.listEnemy[0]);
        return ConversionJsonString(GameInfo.fightSType, GameInfo.listRole, GameInfo.listESafety, IsDetectoin);
    }
}

public class DetectionVo
{
    public string DetectionStr;
    public string basePetStr;
    public string baseEnemyStr;
    public DetectionSkill detectoinSkill;

    /// <summary>
    /// These are the skill slot names looked up, in this order, when the role has no pet.
    /// </summary>
    public string[] ss = new string[]
    {
        "Attack1",
        "Attack2",
        "Attack3",
        "Skill1",
        "Skill2",
        "Skill3"
    };

    public DetectionVo(FightRoleVo _fvo, bool _IsDetectoin = false)
    {
        var skills = new List<User_skill>();
        var skill = string.Empty;

        // A pet's skill list is used as it is; otherwise the slots in ss that exist in the skill
        // dictionary are collected.
        if (_fvo.userPet != null)
            skills = _fvo.userPet.Skills;
        else
        {
            for (var i = 0; i < ss.Length; i++)
            {
                if (_fvo.skills.Count >= 1)
                    if (DContainsKey(_fvo.skills, ss[i]))
                        skills.Add(_fvo.skills[ss[i]].us);
            }
        }

        // skill is either empty or a leading comma followed by the skill key, so it can be
        // appended directly.
        if (skills.Count >= 1)
        {
            detectoinSkill = new DetectionSkill(skills, _IsDetectoin);
            skill = "," + detectoinSkill.skillName;
        }

        // Role entries read base stats from the pet, and all other types query base_enemy by eid.
        // Any exception is swallowed and leaves that string null, which C# concatenation treats as
        // empty, so the object simply lacks base stats.
        if (_fvo.type == "Role")
        {
            try
            {
                var xe = _fvo.userPet.BasePet;
                basePetStr = ",\"b_hp\":" + xe.hp + ",\"b_a\":" + xe.attack + ",\"b_pd\":" + xe.pDef
                             + ",\"b_md\":" + xe.mDef + ",\"b_hpa\":" + xe.hpAdvanceRate + ",\"b_aa\":" +
                             xe.attackAdvanceRate
                             + ",\"b_pda\":" + xe.pDefAdvanceRate + ",\"b_mda\":" + xe.mDefAdvanceRate + ",\"b_ha\":" +
                             xe.hitAdvanceRate + ",\"b_ma\":" + xe.missAdvanceRate
                             + ",\"b_ca\":" + xe.critAdvanceRate + ",\"b_cda\":" + xe.critDamageAdvanceRate +
                             ",\"b_cra\":" + xe.critReductionAdvanceRate +
                             ",\"b_c\":" + xe.critRate + ",\"b_h\":" + xe.hitRate + ",\"b_m\":" + xe.missRate;
            }
            catch
            {
            }

        }
        else
        {
            try
            {
                var xe = DB.DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy",
                    "id=" + _fvo.eid, "");
                baseEnemyStr = ",\"b_hp\":" + xe.hp + ",\"b_a\":" + xe.attack + ",\"b_pd\":" + xe.pDef + ",\"b_md\":" +
                               xe.mDef
                               + ",\"b_hpa\":" + xe.hpAdvanceRate + ",\"b_aa\":" + xe.attackAdvanceRate + ",\"b_pda\":" +
                               xe.pDefAdvanceRate + ",\"b_mda\":" + xe.mDefAdvanceRate
                               + ",\"b_c\":" + xe.critRate + ",\"b_h\":" + xe.hitRate + ",\"b_m\":" + xe.missRate;
            }
            catch
            {
            }
        }

        // Only one of basePetStr and baseEnemyStr is set, so the base keys appear once.
        DetectionStr = "{\"id\":" + _fvo.eid +
                       ",\"hp\":" + _fvo.property.hp + ",\"atk\":" + _fvo.property.attack + ",\"pDef\":" +
                       _fvo.property.pDef + ",\"mDef\":" + _fvo.property.mDef
                       + ",\"atkMax\":" + _fvo.atkMax + ",\"hurtHp\":" + _fvo.hurtHp + skill + basePetStr + baseEnemyStr +
                       "}";
    }


    public bool DContainsKey(Dictionary<string, SkillData> _d, string _s)
    {
        return _d.ContainsKey(_s);
    }
}

public class DetectionSkill
{
    public DetectionEachSkill des;
    public string skillName = string.Empty;

    /// <summary>
    /// Without detection, one random skill is written; Random.Range with ints excludes the upper
    /// bound, so the roll runs from 0 to Count-1. A pick of type 3 falls back to the first skill,
    /// so with four skills a roll of 2 landing on a type-3 skill writes skills[0]. With detection,
    /// every skill is written in order.
    /// </summary>
    public DetectionSkill(List<User_skill> skills, bool _IsDetectoin = false)
    {
        if (!_IsDetectoin)
        {
            var ran = UnityEngine.Random.Range(0, skills.Count);
            if (skills[ran].BSkill.type == 3)
                ran = 0;
            des = new DetectionEachSkill(skills[ran]);
            skillName = "\"skill\":[" + des.EachName + "]";
        }
        else
        {
            for (var i = 0; i < skills.Count; i++)
            {
                des = new DetectionEachSkill(skills[i]);
                if (skillName == string.Empty)
                    skillName = des.EachName;
                else
                    skillName = skillName + "," + des.EachName;
            }

            skillName = "\"skill\":[" + skillName + "]";
        }
    }
}

public class DetectionEachSkill
{
    public string EachName;

    /// <summary>
    /// Writes one skill object with id, atk, cd, anger, type and hitRecover taken from the base
    /// skill.
    /// </summary>
    public DetectionEachSkill(User_skill _skill)
    {
        var tmp = _skill.BSkill.type;
        EachName = "{\"id\":" + _skill.BSkill.id + ",\"atk\":" +
                   _skill.BSkill.atk
                   + ",\"cd\":" + _skill.BSkill.cd + ",\"anger\":" + _skill.BSkill.anger + ",\"type\":" + tmp +
                   ",\"hitRecover\":" + _skill.BSkill.hitRecover + "}";
    }
}
