/*
 * Property buff whose factory returns PdefBuffData, which feeds PdefPercentage and PdefAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 物理防御力波动
    /// </summary>
    public class PdefBuff : PropertyBuff
    {
        public PdefBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new PdefBuffData();
        }
    }
}
