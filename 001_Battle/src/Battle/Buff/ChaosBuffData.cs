/*
 * Data for ChaosBuff; its ResolveData override only defers to the base resolution.
 */
using LitJson;
namespace Battle.Buff
{
    public class ChaosBuffData : BaseBuffData
    {
        public ChaosBuffData() : base() { }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }
}
