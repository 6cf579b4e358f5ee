/*
 * Buff whose entries are PoisoningBuffData; its per-tick step adds nothing of its own and passes
 * on the base result.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class PoisoningBuff : BaseBuff
    {

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                return true;
            }
            return false;
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new PoisoningBuffData();
        }
    }
}
