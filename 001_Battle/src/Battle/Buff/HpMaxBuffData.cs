/*
 * Adds the percentage value to the controller's HPMaxPercentage and the flat value to HPMaxAdd;
 * its immediate step only defers to the base. After base resolution, it chooses the increase icon
 * when either value is positive, otherwise the reduce icon, so both values at or below zero give
 * the reduce icon.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class HpMaxBuffData : PropertyBuffData
    {
        public HpMaxBuffData() : base() { }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            base.ImmediatelyProcessData(baseBuff, deltaTime);
        }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.HPMaxPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.HPMaxAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Life";
            }
            else
            {
                buffIconPath = "Buff_Life_reduce";
            }
        }
    }
}
