/*
 * Property buff whose entries are ShieldBuffData, which give the role a shield.
 */
namespace Battle.Buff
{

    public class ShieldBuff:PropertyBuff
    {

        protected override BaseBuffData CreateBuffData()
        {
            return new ShieldBuffData();
        }
    }

}
