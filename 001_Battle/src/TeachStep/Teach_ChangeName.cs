/*
 * Defines two tutorial step sequences for the name change guide, built once in the constructor.
 * Sequence 0 has three steps: tap the middle button at a fixed position, a proceeding step, and
 * opening the task dialog. Sequence 1 reuses the same first step object, followed by a separate
 * dialog step. getData returns sequence 0 for mainAgain 0 and sequence 1 for any other value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_ChangeName : Teach_Step
    {
        public Teach_ChangeName()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> tempList = new List<SLGTutorialStep>();
            SLGTutorialStep tempStep = new SLGTutorialStep();
            tempStep.name = "点击中间按钮";
            tempStep.currBefor.Add(0);
            // Fixed position for the middle button highlight. The touch area (144 x 128) is larger
            // than the mask (100 x 100).
            tempStep.setFollow(new Vector3(-2.8f, -565f, 0f));
            tempStep.maskSize = new Vector2(100f, 100f);
            tempStep.touchSize = new Vector2(144f, 128f);
            tempStep.mask = false;
            tempStep.end = false;
            tempList.Add(tempStep);
            tempStep = new SLGTutorialStep();
            tempStep.name = "前往过程";
            tempStep.currBefor.Add(0);
            tempStep.mask = false;
            tempStep.end = false;
            tempList.Add(tempStep);
            tempStep = new SLGTutorialStep();
            tempStep.name = "打开任务对话框";
            tempStep.currBefor.Add(5);
            // This dialog step sets touchPierced to true, unlike the button step.
            tempStep.touchPierced = true;
            tempStep.mask = false;
            tempStep.end = false;
            tempList.Add(tempStep);

            ListStep.Add(tempList);

            List<SLGTutorialStep> tempList1 = new List<SLGTutorialStep>();
            // This is the same step object as in sequence 0, so changing it affects both
            // sequences.
            tempList1.Add(tempList[0]);
            tempStep = new SLGTutorialStep();
            tempStep.name = "打开任务对话框";
            tempStep.touchPierced = true;
            tempStep.mask = false;
            tempStep.end = false;
            tempList1.Add(tempStep);
            ListStep.Add(tempList1);
        }
        /// <summary>
        /// Any non-zero value selects the second sequence.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            if (mainAgain == 0)
            {
                return ListStep[0];
            }
            else
            {
                return ListStep[1];
            }
        }
    }
}
