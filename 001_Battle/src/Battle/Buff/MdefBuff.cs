/*
 * Property buff whose factory returns MdefBuffData, which feeds MdefPercentage and MdefAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 魔防力波动
    /// </summary>
    public class MdefBuff : PropertyBuff
    {
        public MdefBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new MdefBuffData();
        }
    }
}
