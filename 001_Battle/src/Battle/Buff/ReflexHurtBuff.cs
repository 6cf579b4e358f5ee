/*
 * Property buff whose entries are ReflexHurtBuffData, which feed the reflected-damage totals.
 */
namespace Battle.Buff
{
    public class ReflexHurtBuff : PropertyBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new ReflexHurtBuffData();
        }
    }
}
