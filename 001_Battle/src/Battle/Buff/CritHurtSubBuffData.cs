/*
 * Adds only the flat value to the controller's CritHurtSub and leaves the percentage unused. It
 * picks the same icons as CritHurtBuffData: increase when either value is above zero, reduce
 * otherwise, including when both are zero.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class CritHurtSubBuffData : PropertyBuffData
    {
        public CritHurtSubBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CritHurtSub += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Crit_damage";
            }
            else
            {
                buffIconPath = "Buff_Crit_damage_reduce";
            }
        }
    }
}
