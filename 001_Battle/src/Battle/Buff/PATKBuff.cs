/*
 * Property buff whose factory returns PATKBuffData, which feeds PATKPercentage and PATKAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 物理攻击力波动
    /// </summary>
    public class PATKBuff : PropertyBuff
    {
        public PATKBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new PATKBuffData();
        }
    }
}
