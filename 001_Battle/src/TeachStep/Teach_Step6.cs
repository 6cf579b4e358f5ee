/*
 * Builds a fixed five-entry tutorial sequence, returned for every mainAgain value. Four entries
 * each add a different value to currBefor, 7 to 10 in list order. The third entry is bare: it sets
 * only mask and end, and has no name, position or sizes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step6 : Teach_Step
    {
        public Teach_Step6()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> step1 = new List<SLGTutorialStep>();

            // Only the first entry sets findContTrans and a sound key; its target is looked up
            // under "Card_Click".
            SLGTutorialStep item = new SLGTutorialStep();
            item.name = "主界面召唤按钮";
            item.currBefor.Add(7);
            item.setFollow(new Vector3(133, 446, 0));
            item.findContTrans = "Card_Click";
            item.soundKey = "132001";
            item.maskSize = new Vector2(103, 95);
            item.touchSize = new Vector2(103, 95);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.currBefor.Add(8);
            item.delayShow = .1f;
            item.name = "抽英雄按钮";
            item.setFollow(new Vector3(-185, -380, 0));
            item.maskSize = new Vector2(299, 133);
            item.touchSize = new Vector2(299, 133);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            // This entry has no currBefor value. Removing it would shorten the sequence to four
            // entries and move the last two forward one slot.
            item = new SLGTutorialStep();
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "返回";
            item.currBefor.Add(9);
            item.setFollow(new Vector3(-170, -471, 0));
            item.maskSize = new Vector2(272, 109);
            item.touchSize = new Vector2(272, 109);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "关闭抽卡";
            item.currBefor.Add(10);
            item.setFollow(new Vector3(306, 498, 0));
            item.maskSize = new Vector2(123, 115);
            item.touchSize = new Vector2(123, 115);
            item.mask = false;
            item.end = false;
            step1.Add(item);
            
            ListStep.Add(step1);
        }

        /// <summary>
        /// Returns the same list instance on every call.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
