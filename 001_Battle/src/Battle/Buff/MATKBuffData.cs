/*
 * Adds the percentage value to MATKPercentage and the flat value to MATKAdd on the controller.
 * After base resolution, either value above zero shows the increase icon, so only both at or below
 * zero give the reduce icon.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class MATKBuffData : PropertyBuffData
    {
        public MATKBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MATKPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MATKAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Magic";
            }
            else
            {
                buffIconPath = "Buff_Magic_reduce";
            }
        }
    }
}
