/*
 * Builds one four-step weak-tip chain. It goes from the menu button into the forge view, then to
 * its compose tab, and ends on a text-only message. The first two targets are suffixed with the
 * inherited lastName. The compose tab is found by a fixed path under "Forge/BaseListFrame". The
 * final step hides finger and circle, sets clickNext = 1, and filters "dressTab". addData appends
 * the list, and getData returns it at index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 合成页签功能的弱提引导
    /// </summary>
    public class WeakTip_StepFurnace : WeakTip_Step
    {
        public WeakTip_StepFurnace()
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
            vo.name = "进入熔化炉";
            vo.vectFinger = new Vector3(69, 269, 0);
            vo.findContTrans = "btnForge" + lastName;
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("Forge");
            // Like the second step of the dress and friend guides, this step filters "Menu" while
            // waiting for its own type, "Forge".
            vo.nextTypesFilter.Add("Menu");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "魂石合成";
            vo.vectFinger = new Vector3(69, 269, 0);
            vo.findContTrans = "Forge/BaseListFrame/TabCompose";
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("ForgeCompose");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "提示功能";
            vo.delayShow = 0.2f;
            vo.isFinger = false;
            vo.isCricle = false;
            vo.clickNext = 1;
            vo.nextTypesFilter.Add("dressTab");
            vo.msg = Language.Get(49016, null, '#');
            vo.msgPos = new Vector2(0, -345);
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
