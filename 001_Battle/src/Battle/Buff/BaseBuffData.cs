namespace Battle.Buff
{
    /// <summary>
    /// BaseBuff.BaseBuffData under its short name for data classes declared outside a buff
    /// (ChaosBuffData, PoisoningBuffData, ...); it adds nothing of its own.
    /// </summary>
    public class BaseBuffData : BaseBuff.BaseBuffData
    {
        public BaseBuffData() : base() { }
    }
}
