/*
 * Builds a fixed three-entry tutorial sequence once, at construction, and hands it out unchanged.
 * The first entry sets no follow position or sizes and turns touchPierced on. The next two entries
 * each add 11 to currBefor, give equal mask and touch sizes, a sound key and a localized message,
 * and set end to true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 变身说明
    /// </summary>
    public class Teach_Step13 : Teach_Step
    {
        public Teach_Step13()
        {
            currStep = 0;
            // ListStep has to exist before addData runs, because addData appends the single
            // sequence to it.
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> step1 = new List<SLGTutorialStep>();

            SLGTutorialStep item = new SLGTutorialStep();
            item.name = "空白";
            item.touchPierced = true;
            item.mask = false;
            item.end = false;
            step1.Add(item);

            // Second entry: an Empty-type area of 618 by 260 centred at (0, -390), with mask on,
            // touchPierced off and an arrow shown.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "滑动";
            item.setFollow(new Vector3(0, -390, 0));
            item.maskSize = new Vector2(618, 260);
            item.touchSize = new Vector2(618, 260);
            item.touchPierced = false;
            item.mask = true;
            item.emptyType = EmptyType.Empty;
            item.end = true;
            item.soundKey = "110002";
            item.message = Language.Get(49501);
            item.msgConPos = new Vector2(0, -546);
            item.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 180), new Vector3(35, 35, 22));
            step1.Add(item);

            // Third entry: a Circle area of 180 by 225 at (205, -231), with mask off and no arrow.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "奥义";
            item.emptyType = EmptyType.Circle;
            item.setFollow(new Vector3(205, -231, 0));
            item.maskSize = new Vector2(180, 225);
            item.touchSize = new Vector2(180, 225);
            item.touchPierced = false;
            item.mask = false;
            item.end = true;
            item.soundKey = "110003";
            item.message = Language.Get(49502);
            item.msgConPos = new Vector2(0, -546);
            step1.Add(item);


            ListStep.Add(step1);
        }

        /// <summary>
        /// mainAgain is ignored. Every call returns the same list instance, so a caller that edits
        /// it changes what later calls get.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
