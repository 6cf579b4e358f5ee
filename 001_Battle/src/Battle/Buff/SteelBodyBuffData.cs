/*
 * Steel-body entry with no behavior of its own beyond the base resolve.
 */
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class SteelBodyBuffData : BaseBuff.BaseBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
    }
}
