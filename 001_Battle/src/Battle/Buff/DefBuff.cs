/*
 * Property buff whose factory returns DefBuffData, which feeds DefPercentage and DefAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 防御力波动
    /// </summary>
    public class DefBuff : PropertyBuff
    {
        public DefBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new DefBuffData();
        }
    }
}
