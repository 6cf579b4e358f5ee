/*
 * Property buff whose factory returns MATKBuffData, which feeds MATKPercentage and MATKAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 魔法攻击力波动
    /// </summary>
    public class MATKBuff : PropertyBuff
    {
        public MATKBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new MATKBuffData();
        }
    }
}
