/*
 * Two static helpers for skill effects. PassiveBuffOnStart adds every buff of a role's passive
 * skills to its buff controller. ExtraHpOnSkill reads hp keys from a skill's JSON property2 and
 * returns the heal amount for one hit of that skill.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class BuffManager : MonoBehaviour {
	/// <summary>
	/// A null passive list adds nothing. Every buff is added with the role's eid.
	/// </summary>
	public static void PassiveBuffOnStart(RoleBase role)
	{
		if (role.Data.skillsPassive == null)
			return;
		int skillPassiveCount = role.Data.skillsPassive.Count;
		for (int i = 0; i < skillPassiveCount; i++) {
			List<User_skill_buff> buffs = role.Data.skillsPassive[i].UserSkillBuffs;
			int count = buffs.Count;
			for (int j = 0; j < count; j++) {
				role.m_buffController.AddBuff(role.Data.eid, role,
				                              buffs[j]);
			}
		}
	}
	/// <summary>
	/// Positive values of "hp", "hp%" and "curHp%" are scaled by skill level, with a flag set when
	/// the role name matches either checked substring. The total is (hp × curHp% + maxHp × hp% +
	/// hp) / totalHits. For example, maxHp 1000 with a scaled hp% of 0.1 and 4 hits gives 25.
	/// Missing keys, or any exception while parsing, give 0.
	/// </summary>
	public static float ExtraHpOnSkill(FightRoleVo data, User_skill us , Battle.Hit hit) {
		try {
			string skill_str = us.BSkill.property2;
			JsonData buffPerOptions = JsonMapper.ToObject(skill_str);
			bool isHp = false;
			bool isCurHp = false;
			bool isHpPct = false;
			if (((IDictionary)buffPerOptions).Contains("hp")) {
				isHp = true;
			}
			if (((IDictionary)buffPerOptions).Contains("hp%")) {
				isHpPct = true;
			} 
			if (((IDictionary)buffPerOptions).Contains("curHp%")) {
				isCurHp = true;
			} 
			bool komiBuff = data.name.Contains("Leon") || data.name.Contains("Elsa");
			if (isHpPct || isHp || isCurHp) {
				float curHpPct = 0f;
				float maxHpPct = 0f;
				float hpF = 0f;
				float hpTotal = 0f;
				if (isHpPct) {
					maxHpPct = float.Parse(buffPerOptions["hp%"].ToString ());
					if (maxHpPct > 0) {
						maxHpPct = Formula.Formula_Skill_HP(maxHpPct, us.lv, komiBuff);
					}
				}
				if (isHp) {
					hpF = float.Parse(buffPerOptions["hp"].ToString());
					if (hpF > 0) {
						hpF = Formula.Formula_Skill_HP(hpF, us.lv, komiBuff);
					}
				}
				if (isCurHp) {
					curHpPct = float.Parse(buffPerOptions["curHp%"].ToString());
					if (curHpPct > 0) {
						curHpPct = Formula.Formula_Skill_HP(curHpPct, us.lv, komiBuff);
					}
				}
				hpTotal = (data.hp * curHpPct + data.maxHp * maxHpPct + hpF) / hit.totalHits;
				return hpTotal;
			} 
		} catch {
		}
		return 0;
	} 
}
