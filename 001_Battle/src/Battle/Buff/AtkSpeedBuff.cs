namespace Battle.Buff
{
    /// <summary>
    /// Attack speed buff; only supplies AtkSpeedBuffData.
    /// </summary>
    public class AtkSpeedBuff : PropertyBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new AtkSpeedBuffData();
        }
    }
}
