/*
 * Property buff whose factory returns MissRateBuffData, which feeds the controller's MissRate.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 闪避率波动
    /// </summary>
    public class MissRateBuff : PropertyBuff
    {
        public MissRateBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new MissRateBuffData();
        }
    }
}
