namespace Battle.Buff
{
    /// <summary>
    /// Being-cured buff: no modifier of its own; it shows its effect for its time.
    /// </summary>
    public class BecuredBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new BaseBuffData();
        }
    }
}
