namespace Battle.Buff
{
    /// <summary>
    /// Attack buff for every career: the percentage goes to ATKPercentage and the flat value to
    /// both the physical and the magic attack.
    /// </summary>
    public class ATKBuffData : PropertyBuffData
    {
        public ATKBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.ATKPercentage += percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.PATKAdd += addValue;
            buff.buffController.MATKAdd += addValue;
        }
    }
}
