/*
 * Adds the percentage value to the controller's DefPercentage and the flat value to DefAdd. After
 * base resolution, either value being positive shows the increase icon; for example, percentage
 * -0.1 with flat 5 still shows it.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class DefBuffData : PropertyBuffData
    {
        public DefBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.DefPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.DefAdd += addValue;
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (percentageValue > 0 || addValue > 0)
            {
                buffIconPath = "Buff_Defense";
            }
            else
            {
                buffIconPath = "Buff_Defense_reduce";
            }
        }
    }
}
