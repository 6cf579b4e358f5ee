/*
 * Adds only the percentage value to the controller's CritRatePercentage and ignores the flat
 * value. The icon test still checks both, so a positive flat value alone shows the increase icon;
 * zero or negative values give the reduce icon.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class CritRateBuffData : PropertyBuffData
    {
        public CritRateBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CritRatePercentage += percentageValue;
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
