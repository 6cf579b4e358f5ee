/*
 * Property buff whose factory method supplies CDBuffData as the data for each added buff.
 */
using UnityEngine;
using M.Effect;
namespace Battle.Buff
{
    public class CDBuff : PropertyBuff
    {
        public CDBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new CDBuffData();
        }
    }
}
