/*
 * Property buff whose factory returns CritRateBuffData, which feeds the controller's
 * CritRatePercentage.
 */
using M.Effect;
namespace Battle.Buff
{    
    /// <summary>
    /// 暴击率波动
    /// </summary>
    public class CritRateBuff : PropertyBuff
    {
        public CritRateBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new CritRateBuffData();
        }
    }
}
