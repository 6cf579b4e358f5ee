/*
 * Buff whose factory returns HemorrhageBuffData, which calls HpWithoutStatus at intervals.
 */
namespace Battle.Buff
{
    public class HemorrhageBuff : BaseBuff
    {
        public HemorrhageBuff()
            : base()
        {
        }
        protected override BaseBuffData CreateBuffData()
        {
            return new HemorrhageBuffData();
        }
    }
}
