/*
 * Freeze-type buff for sleep whose entries are SleepingBuffData, with its effect placed at
 * TypyOfPosBuffEff.Top.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class SleepingBuff : BaseFreezeBuff
    {
        protected override BaseBuff.TypyOfPosBuffEff typyOfPosBuffEff { get { return TypyOfPosBuffEff.Top; } }
        protected override BaseBuffData CreateBuffData()
        {
            return new SleepingBuffData();
        }
    }
}
