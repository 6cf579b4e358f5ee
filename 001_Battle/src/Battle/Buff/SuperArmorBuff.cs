/*
 * Sets the controller's isSuperArmor flag on each tick the base step reports the buff active; new
 * entries are SuperArmorBuffData.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class SuperArmorBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isSuperArmor = true;
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new SuperArmorBuffData();
        }
    }
}
