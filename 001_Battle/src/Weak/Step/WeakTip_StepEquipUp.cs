/*
 * Builds one four-step weak-tip chain through the hero screen. It goes to the first equipment
 * slot, then to the refine button in the list frame, and ends on the one-key button with a
 * message. The first step sets isMask to false, and each later step waits a little longer before
 * showing (0.2, 0.2, then 0.3 seconds). The last step sets clickNext = 1 and a message instead of
 * a next type. addData appends the list to ListStep, and getData returns it at index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 装备升级与精炼功能的弱提引导
    /// </summary>
    public class WeakTip_StepEquipUp : WeakTip_Step
    {
        public WeakTip_StepEquipUp()
        {

        }

        protected override void addData()
        {
            List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
            WeakTip_Vo vo;
            vo = new WeakTip_Vo();
            vo.name = "主界面主角按钮";
            // The hero button name is suffixed with the inherited lastName, so "BtnHero" plus that
            // suffix must match the scene object.
            vo.findContTrans = "BtnHero" + lastName;
            vo.isOrderPass = true;
            vo.nextTypes.Add("Hero");
            vo.isMask = false;
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "equipUpGrade";
            vo.vectFinger = new Vector3(-43, 437, 0);
            vo.delayShow = 0.2f;
            vo.findContTrans = "EquipItem1";
            vo.nextTypes.Add("EquipUpgrade");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "装备精炼按钮";
            vo.vectFinger = new Vector3(-43, 437, 0);
            vo.delayShow = 0.2f;
            vo.findContTrans = "BaseFullListFrame/BtnFatBlue";
            vo.nextTypes.Add("TEquipUp");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "提示功能";
            vo.delayShow = 0.3f;
            vo.findContTrans = "BtnOneKey";
            vo.clickNext = 1;
            vo.msg = Language.Get(49013, null, '#');
            vo.msgPos = new Vector2(0, -54);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Throws if ListStep has not received the list from addData.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
