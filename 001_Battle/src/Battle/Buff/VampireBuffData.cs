/*
 * Heals on each hit that is not a miss by the damage times the percentage plus the flat value; for
 * example, 200 times 0.1 plus 5 gives 25.
 */
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class VampireBuffData : PropertyBuffData
    {
        public override void OnHitData(BaseBuff baseBuff, HurtVo hurt)
        {
            base.OnHitData(baseBuff, hurt);
            if (!hurt.miss)
            {
                float value = hurt.hurt * percentageValue + addValue;
                baseBuff.buffController.roleBase.AddHp(value);
            }

        }
    }
}
