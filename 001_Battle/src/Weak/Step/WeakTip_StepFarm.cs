/*
 * Builds one three-step weak-tip chain for the farm. It starts at the farm button, then the seed
 * button in the farm menu, and ends on an arrow with a message. The first step is flagged end =
 * true and has isMask turned off. The second and third steps both filter "Farm.Menu" and wait for
 * "Farm". The last step positions its arrow with setArrow offsets and rotation instead of pointing
 * at a named object. getData returns the single appended list.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 种植功能的弱提引导
    /// </summary>
    public class WeakTip_StepFarm : WeakTip_Step
    {
        public WeakTip_StepFarm()
        {

        }
        protected override void addData()
        {
            List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
            WeakTip_Vo vo;
            vo = new WeakTip_Vo();
            vo.name = "功能按钮";
            vo.findContTrans = "BtnFarm" + lastName;
            vo.isOrderPass = true;
            vo.nextTypes.Add("tofarm");
            vo.isMask = false;
            vo.end = true;
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "种植";
            vo.delayShow = 0.1f;
            // The menu path is built as "Farm.Menu/BtnSeed" followed by the inherited lastName.
            vo.findContTrans = "Farm.Menu/BtnSeed" + lastName;
            vo.nextTypes.Add("Farm");
            vo.nextTypesFilter.Add("Farm.Menu");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "箭头拖动种子";
            vo.delayShow = 0.5f;
            vo.nextTypesFilter.Add("Farm.Menu");
            vo.nextTypes.Add("Farm");
            vo.msg = Language.Get(49014, null, '#');
            vo.msgPos = new Vector2(-23, 384);
            vo.setArrow(new Vector2(-235, -34), new Vector3(0, 0, 91.6f), new Vector3(35, 35, 22));
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Throws if addData has not appended the list.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
