/*
 * Shield entry. On resolve, the shield is set to the percentage plus the flat value, so 0 and 200
 * give 200; on removal it is set back to 0.
 */
using LitJson;
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class ShieldBuffData : PropertyBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            float value = percentageValue + addValue;
            buff.buffController.roleBase.addShild(value);
        }

        public override void RemoveBuffData(BaseBuff buff)
        {
            buff.buffController.roleBase.addShild(0);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // Once the shield is empty, a full duration is added to currentTime before the base
            // timing step runs.
            if (baseBuff.buffController.roleBase.ShieldBlood <= 0.0f)
            {
                currentTime += duration;
            }
            return base.ProcessData(baseBuff, deltaTime);
        }
    }
}
