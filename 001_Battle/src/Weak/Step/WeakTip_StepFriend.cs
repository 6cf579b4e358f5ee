/*
 * Builds one four-step weak-tip chain. It goes from the menu button into the social view, then to
 * the add-friend entry, and ends on a text-only hint. The third step sets only vectFinger and no
 * findContTrans. The fourth turns off finger and circle and sets clickNext = 1, showing just the
 * message. The menu and social button names carry the inherited lastName suffix. getData returns
 * the list appended by addData.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 社交功能的弱提引导
    /// </summary>
    public class WeakTip_StepFriend : WeakTip_Step
    {
        public WeakTip_StepFriend()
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
            vo.name = "进入好友";
            vo.vectFinger = new Vector3(69, 269, 0);
            vo.findContTrans = "btnSocial" + lastName;
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("Social");
            // Filters "Menu" while waiting for "Social", the same pattern the dress and furnace
            // guides use.
            vo.nextTypesFilter.Add("Menu");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "添加好友按钮";
            vo.vectFinger = new Vector3(-30, 367, 0);
            vo.nextTypes.Add("addFriend");
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "提示功能";
            vo.delayShow = 0.1f;
            vo.isFinger = false;
            vo.isCricle = false;
            vo.clickNext = 1;
            vo.msg = Language.Get(49015, null, '#');
            vo.msgPos = new Vector2(0, -404);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Throws if ListStep is still empty.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
