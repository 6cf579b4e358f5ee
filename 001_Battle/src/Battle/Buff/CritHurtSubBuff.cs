/*
 * Property buff whose factory returns CritHurtSubBuffData, which feeds the controller's
 * CritHurtSub total.
 */
using M.Effect;
namespace Battle.Buff
{
    /// <summary>
    /// 暴击伤害减免
    /// </summary>
    public class CritHurtSubBuff : PropertyBuff
    {
        public CritHurtSubBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new CritHurtSubBuffData();
        }
    }
}
