/*
 * Property buff whose factory returns CritHurtBuffData, which feeds the controller's CritHurtAdd.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 暴击伤害
    /// </summary>
    public class CritHurtBuff : PropertyBuff
    {
        public CritHurtBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new CritHurtBuffData();
        }
    }
}
