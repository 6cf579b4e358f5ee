/*
 * Adds only the percentage value to the controller's MoveSpd; the flat value is ignored, and no
 * icon path is set here.
 */
using Battle.Buff;
namespace Battle.Buff
{
    public class MoveSpdBuffData : PropertyBuffData
    {
        public MoveSpdBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.MoveSpd += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
        }
    }
}
