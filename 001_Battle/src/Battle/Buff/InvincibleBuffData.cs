/*
 * Data for InvincibleBuff; ResolveData only defers to the base resolution.
 */
using LitJson;
namespace Battle.Buff
{
    public class InvincibleBuffData : BaseBuffData
    {
        public InvincibleBuffData() : base() { }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }
}
