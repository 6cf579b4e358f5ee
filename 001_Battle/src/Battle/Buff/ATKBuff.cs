namespace Battle.Buff
{
    /// <summary>
    /// Attack buff for every career; only supplies ATKBuffData.
    /// </summary>
    public class ATKBuff : PropertyBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new ATKBuffData();
        }
    }
}
