/*
 * Builds one three-step weak-tip chain that leads from the menu button into the dress-up view and
 * ends on a text-only hint. The menu and dress-up button names are suffixed with the inherited
 * lastName. The final step turns off both finger and circle and sets clickNext = 1, so it shows
 * only the message at its fixed position. addData appends the single list, and getData returns it
 * as ListStep[0].
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 前往时装功能的弱提引导
    /// </summary>
    public class WeakTip_StepDress : WeakTip_Step
    {
        public WeakTip_StepDress()
        {
        }

        protected override void addData()
        {
            List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
            WeakTip_Vo vo;
            vo = new WeakTip_Vo();
            vo.name = "功能按钮";
            vo.findContTrans = "BtnMenu" + lastName;
            vo.isOrderPass = true;
            vo.nextTypes.Add("Menu");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "进入时装";
            vo.vectFinger = new Vector3(69, 269, 0);
            vo.findContTrans = "btnDressup" + lastName;
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("DressUp");
            // Besides waiting for "DressUp", this step also filters "Menu", the same type the
            // first step advanced on.
            vo.nextTypesFilter.Add("Menu");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "提示功能";
            vo.delayShow = 0.2f;
            vo.isFinger = false;
            vo.isCricle = false;
            vo.clickNext = 1;
            vo.nextTypesFilter.Add("dressTab");
            vo.msg = Language.Get(49010, null, '#');
            vo.msgPos = new Vector2(0, -368);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Throws if addData has not appended the list yet.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
