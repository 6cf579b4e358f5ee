/*
 * Applies reflected-damage values by adding them to the controller's totals, so several active
 * entries sum rather than overwrite each other.
 */
namespace Battle.Buff
{
    public class ReflexHurtBuffData : PropertyBuffData
    {
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ReflexHurtPercentage += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ReflexHurtAdd += addValue;
        }
    }
}
