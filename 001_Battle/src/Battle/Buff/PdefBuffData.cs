/*
 * Adds the percentage value to PdefPercentage and the flat value to PdefAdd on the controller.
 * After base resolution, either value above zero shows the increase icon, so only both at or below
 * zero give the reduce icon.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class PdefBuffData : PropertyBuffData
    {
        public PdefBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PdefPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PdefAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Physical_defense";
            }
            else
            {
                buffIconPath = "Buff_Physical_defense_reduce";
            }
        }
    }
}
