/*
 * Builds a single-step weak-tip chain pointing at the fight result panel's "LayBtn/btnY2" button;
 * it waits for the "FightNextBtn" type. getData returns that one-element list from ListStep.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 战斗完成
    /// </summary>
    public class WeakTip_StepFightNext : WeakTip_Step
    {
        public WeakTip_StepFightNext()
        {
        }
        protected override void addData()
        {
            var steps = new List<WeakTip_Vo>();
            var vo = new WeakTip_Vo();
            vo.name = "战斗返回按钮";
            vo.isOrderPass = true;
            vo.nextTypes.Add("FightNextBtn");
            vo.findContTrans = "LayBtn/btnY2";
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Relies on addData having populated index 0.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
