/*
 * Buff whose factory returns ParalysisBuffData for each piece of data it adds.
 */
namespace Battle.Buff
{
    public class ParalysisBuffBuff : BaseBuff
    {
        public ParalysisBuffBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new ParalysisBuffData();
        }
    }
}
