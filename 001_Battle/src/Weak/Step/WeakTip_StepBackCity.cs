/*
 * Defines one tip step. addData stores a single item pointing at the level's back-to-city button
 * path. getData ignores its argument and returns that first step list, so addData must run first.
 */
using System.Collections.Generic;

namespace Weak.Step
{
    public class WeakTip_StepBackCity : WeakTip_Step
    {
          protected override void addData()
        {//默认0步

             List<WeakTip_Vo> steps = new List<WeakTip_Vo>();

            //回城
            WeakTip_Vo item = new WeakTip_Vo();
            item.name = "关卡回城按钮";
            item.nextTypes.Add("MainMission");
                            //副本界面的回城按钮
            item.findContTrans = "barBG/btnCity_Close";
            steps.Add(item);
     
            ListStep.Add(steps);

        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
