/*
 * Property buff whose entries are VampireBuffData, which heal the role on hits.
 */
namespace Battle.Buff
{
    public class VampireBuff:PropertyBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new VampireBuffData();
        }
    }
}
