/*
 * Adds only the flat value to the controller's CritHurtAdd and leaves the percentage unused. After
 * base resolution it picks the increase icon when either value is positive, otherwise the reduce
 * icon, including when both values are zero.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class CritHurtBuffData : PropertyBuffData
    {
        public CritHurtBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CritHurtAdd += addValue;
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
