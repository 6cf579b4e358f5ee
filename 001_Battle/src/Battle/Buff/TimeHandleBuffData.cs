/*
 * Entry whose per-tick and removal behavior come from callbacks that other code assigns.
 * processBuff gets each deltaTime before the base timing step, and removeBuff runs on removal.
 */
using LitJson;
using System;
using UnityEngine;

namespace Battle.Buff
{
    public class TimeHandleBuffData : BaseBuff.BaseBuffData
    {
        public Action<float> processBuff;
        public Action removeBuff;
        public override void ResolveData(BaseBuff buff)
        {
           
            buff.CreateEffect(this);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
          
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            if (processBuff != null)
            {
                processBuff(deltaTime);
            }
            return base.ProcessData(baseBuff, deltaTime);
        }

        public override void RemoveBuffData(BaseBuff buff)
        {
            if (removeBuff!=null)
            {
                removeBuff();
            }
            // Both callbacks are cleared after use, so a second removal or a later tick invokes
            // nothing.
            processBuff = null;
            removeBuff = null;
            base.RemoveBuffData(buff);
        }
    }
}
