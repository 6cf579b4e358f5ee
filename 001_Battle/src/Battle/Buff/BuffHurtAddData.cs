/*
 * Buff data that adds its percentage value to the controller's BuffAddHurt each time it is
 * processed and ignores flat values. When resolved, it parses a buff type from the JSON key "type"
 * and stores it as the controller's buffaddhurtTpye, which HurtBuffAddPro then checks against
 * another role's buffs.
 */
using LitJson;

namespace Battle.Buff
{
    public class BuffHurtAddData : PropertyBuffData
    {
        private BaseBuff.BuffType type;

        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.BuffAddHurt += percentageValue;
        }

        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {

        }

        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
            if (!string.IsNullOrEmpty(buffData))
            {
                JsonData d = JsonMapper.ToObject(buffData);
                if (d.Keys.Contains("type"))
                {
                    // Each ':'-separated part is parsed in turn and the last one wins, so
                    // "Burning:Poisoning" leaves Poisoning; a name that is not a BuffType makes
                    // Enum.Parse throw.
                    string[] values2 = d["type"].ToString().Split(':');
                    for (int k = 0; k < values2.Length; k++)
                    {
                        type = (BaseBuff.BuffType)System.Enum.Parse(typeof(BaseBuff.BuffType), values2[k]);
                    }
                }

                // Written whenever buffData is non-empty, even without a "type" key, in which case
                // the field's earlier value is stored.
                buff.buffController.buffaddhurtTpye = type;
            }
        }

    }

}
