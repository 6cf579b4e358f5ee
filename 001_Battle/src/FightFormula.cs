/*
 * Works out skill attack values and the damage of one hit. SkillAtk divides one chosen stat by a
 * configured divisor. GetHurt rolls a miss, then computes base damage from attack and defence. It
 * applies crit, skill multipliers, the attack type ratio, a random spread and the PVP bonus. The
 * result is at least 1, unless a test switch zeroes damage to enemies.
 */
using UnityEngine;
using Battle;
using M;

/// <summary>
/// 所有几率判断
/// </summary>
public class FightFormula
{
    /// <summary>
    /// DESTROY_R and DESTROY2_R shape the damage curve used when attack is below 1.2 times defence.
    /// </summary>
    public const float DESTROY_R = 0.2f;
    public const float DESTROY2_R = 4;


    /// <summary>
    /// 技能攻击值
    /// </summary>
    /// <param name="skillAtkType">攻击类型</param>
    /// <param name="pro">属性</param>
    /// <param name="hpMax">血量上限</param>
    /// <returns></returns>
    public static float SkillAtk( int skillAtkType, Property pro, float hpMax)
    {
        // Types 0 to 3 divide attack, max hp, pDef or mDef by the divisor configured for that
        // type. Any other type returns 0.
        float skillAtk =0;
        float atkDivisor = 0;
        switch (skillAtkType)
        {
            case 0:

                atkDivisor = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_ATK_TYPE, 0);
                skillAtk = pro.attack / atkDivisor;
                break;
            case 1:

                atkDivisor = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_ATK_TYPE, 1);
                skillAtk = hpMax / atkDivisor;
                break;
            case 2:

                atkDivisor = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_ATK_TYPE, 2);
                skillAtk = pro.pDef / atkDivisor;
                break;
            case 3:

                atkDivisor = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_ATK_TYPE, 3);
                skillAtk = pro.mDef / atkDivisor;
                break;
        }
        return skillAtk;
    }

    /// <summary>
    /// 根据连击数确定伤害比例
    /// </summary>
    /// <param name="roleType"></param>
    /// <param name="atk">攻击值</param>
    /// <param name="hitRate">命中率</param>
    /// <param name="skillHurt">技能伤害</param>
    /// <param name="skillHurt2">技能伤害2，固定值</param>
    /// <param name="critRate">致命值</param>
    /// <param name="additionalDamage">附加伤害率</param>
    /// <param name="critDamageRate">暴击伤害率</param>
    /// <param name="atkR">攻击类型比例</param>
    /// <param name="def">防御</param>
    /// <param name="missRate">闪避率</param>
    /// <param name="critReductionRate">暴击减免率</param>
    /// <param name="damageReduction">伤害减免率</param>
    /// <param name="IsMiss">是否有闪避</param>
    /// <returns></returns>
    public static HurtVo GetHurt(string roleType, float atk, float hitRate, float skillHurt, float skillHurt2, float critRate, float additionalDamage, float critDamageRate,
        float atkR, float def, float missRate, float critReductionRate, float damageReduction, int anger, int hitRecover, string keyName = "", bool IsMiss = true)
    {

        HurtVo hurtVo = new HurtVo();
        float hurt = 0;
        hurtVo.name = keyName;
        //闪避
        if (IsMiss)
        {
            switch (VersionInit.Instance.versionVo.roleFormulaType)//先根据平台全局设置公式 而不是 set是按照规则分类
            {
               case VersionEnum.RoleFormulaType.Type1:
                   float missRateVar = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_HIT_RATE, 0);
                   // Type1 uses only the configured rate. A roll from 0 to 9999 at or below
                   // rate*10000 misses.
                   hurtVo.miss = UnityEngine.Random.Range(0, 10000) <= missRateVar * 10000;
                   if (hurtVo.miss == true)
                   {
                       return hurtVo;
                   }
                   break;
               case VersionEnum.RoleFormulaType.Type2:
                   missRateVar = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_HIT_RATE, 0);
                   // Type2 hit chance is hitRate minus missRate, but never below the configured
                   // floor. For hitRate 1, missRate 0.3 and floor 0.5, the chance is 0.7, so rolls
                   // of 7000 to 9999 miss, which is 30%.
                   missRateVar = Mathf.Max(hitRate - missRate, missRateVar);
                   hurtVo.miss = UnityEngine.Random.Range(0, 10000) >= missRateVar * 10000;
                   if (hurtVo.miss == true)
                   {
                       // A miss returns at once with hurt, anger and hitRecover left at their
                       // defaults.
                       return hurtVo;
                   }
                   break;
            }
        }
        else
        {
            hurtVo.miss = false;
        }
        //是否摧毁
         if (InGameManager.I.atkTest != 0)
        {
            // A nonzero test attack replaces the real attack.
            atk = InGameManager.I.atkTest;
        }
        // Attack of at least 1.2 times defence deals plain atk minus def. For atk 120 and def 100,
        // that is 20.
        hurtVo.destroy = (atk - def * 1.2f) >= 0;
        if (hurtVo.destroy)
        {
            hurt = (int)Mathf.Max((atk - def), 0);

        }
        else
        {//试验公式
            // Below the threshold, damage falls off as a power of 4. For atk 100 and def 100, this
            // gives 100*0.2/1.2*4^(100/120-1), about 13.2, truncated to 13. For atk 119 it gives
            // about 19.6, so the curve nearly meets the 20 of the other branch.
            hurt = (int)(atk * FightFormula.DESTROY_R / 1.2f * Mathf.Pow(FightFormula.DESTROY2_R, atk / (def * 1.2f) - 1));
        }
        //是否爆击
        hurtVo.crit = UnityEngine.Random.Range(0, 10000) < critRate * 10000;
        if (hurtVo.crit)
        {
            // Crit multiplies by critDamageRate reduced by the target's critReductionRate. In both
            // branches, skillHurt2 is a flat amount added after the multipliers.
            hurt = (int)((hurt * skillHurt) * critDamageRate * (1 - critReductionRate) * (1 + additionalDamage - damageReduction) + skillHurt2);
        }
        else
        {
            hurt = (int)((hurt * skillHurt) * (1 + additionalDamage - damageReduction) + skillHurt2);
        }
        //攻击类型比例比如物理 法术
        hurt = hurt * atkR;
        //公式计算的伤害随机0.9-1.1倍
        hurt *= UnityEngine.Random.Range(0.9f, 1.1f);
        //pvp额外增加一点伤害提高对战zhiz
        if (GameInfo.fightSType.isPvp)
        {
            hurt *= 1 + DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_ADD_PVP, 0);
        }

        // Any hit that lands deals at least 1, after all multipliers and the random spread.
        hurt = Mathf.Max(hurt, 1);
        hurtVo.hurt = (int)hurt;
        hurtVo.anger = anger;
        hurtVo.hitRecover = hitRecover;
        // The test switch zeroes damage only for the enemy role type, after the floor of 1.
        if (InGameManager.I.isHurt0 && roleType == RoleType.enemy.ToString())
        {
            hurtVo.hurt = 0;
        }
        return hurtVo;
    }
}
