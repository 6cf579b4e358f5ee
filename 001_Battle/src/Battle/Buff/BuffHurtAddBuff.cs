/*
 * Property buff whose per-entry data is BuffHurtAddData, created through CreateBuffData.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BuffHurtAddBuff : PropertyBuff
    {
        protected override BaseBuff.BaseBuffData CreateBuffData()
        {
            return new BuffHurtAddData();
        }
    }

}
