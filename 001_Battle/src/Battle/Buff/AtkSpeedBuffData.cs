namespace Battle.Buff
{
    /// <summary>
    /// Attack speed: the percentage and the flat value go to the controller's attack speed modifiers.
    /// </summary>
    public class AtkSpeedBuffData : PropertyBuffData
    {
        public AtkSpeedBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ATKSpeedPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ATKSpeedAdd += addValue;
        }
    }
}
