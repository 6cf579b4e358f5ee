/*
 * Property buff whose factory returns HpMaxBuffData, which feeds HPMaxPercentage and HPMaxAdd on
 * the controller.
 */
using LitJson;
using M.Effect;
using UnityEngine;
namespace Battle.Buff
{
    /// <summary>
    /// 最大血量增加
    /// </summary>
    public class HpMaxBuff : PropertyBuff
    {
        public HpMaxBuff() : base() { }
        protected override BaseBuffData CreateBuffData()
        {
            return new HpMaxBuffData();
        }
    }
}
