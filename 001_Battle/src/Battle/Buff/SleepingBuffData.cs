/*
 * Sleep entry whose immediate step marks the role frozen and breaks its current skill and attack,
 * in place of the base immediate step.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class SleepingBuffData : BaseFreezeBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
        }
    }
}
