/*
 * Buff component whose entries are BurningBuffData, which deals periodic damage.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class BurningBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new BurningBuffData();
        }
    }

}
