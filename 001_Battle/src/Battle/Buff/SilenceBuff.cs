/*
 * Silence buff whose entries are SilenceBuffData, with its effect placed at TypyOfPosBuffEff.Top.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class SilenceBuff : BaseBuff
    {

        protected override BaseBuff.TypyOfPosBuffEff typyOfPosBuffEff { get { return TypyOfPosBuffEff.Top; } }

        protected override BaseBuffData CreateBuffData()
        {
            return new SilenceBuffData();
        }
    }
}
