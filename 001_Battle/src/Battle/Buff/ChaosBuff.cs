/*
 * Whenever base ProcessBuff returns true, this buff sets the controller's isChaos flag and returns
 * true; otherwise it returns false. Its effect sits at the Top position, and its data comes from
 * ChaosBuffData.
 */
using LitJson;
using M.Effect;
using UnityEngine;
using DG.Tweening;
namespace Battle.Buff
{
    /// <summary>
    /// 混乱状态
    /// </summary>
    public class ChaosBuff : BaseBuff
    {
        public ChaosBuff() : base() { }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isChaos = true;
                return true;
            }
            return false;
        }

        protected override BaseBuff.TypyOfPosBuffEff typyOfPosBuffEff
        {
            get { return TypyOfPosBuffEff.Top; }
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new ChaosBuffData();
        }
    }
}
