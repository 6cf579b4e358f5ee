/*
 * Silence entry that sets isSilence on every tick before the base timing step. It overrides the
 * immediate step with nothing, so the base one never runs.
 */
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class SilenceBuffData : BaseBuff.BaseBuffData
    {
        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isSilence = true;
            return base.ProcessData(baseBuff, deltaTime);

        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            
        }
    }
}
