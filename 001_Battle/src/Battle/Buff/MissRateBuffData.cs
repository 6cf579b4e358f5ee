/*
 * Adds only the percentage value to the controller's MissRate and ignores the flat value. It
 * reuses the icon names of CritRateBuffData: increase when either value is positive, reduce
 * otherwise.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class MissRateBuffData : PropertyBuffData
    {
        public MissRateBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MissRate += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Crit";
            }
            else
            {
                buffIconPath = "Buff_Crit_reduce";
            }
        }
    }
}
