/*
 * Builds one tutorial step sequence for changing scene. Which steps it opens with depends on the
 * scene when the object is created. In scene_2 with its flag set, it opens with two proceeding
 * steps. Otherwise it opens with a middle button step and a proceeding step. In both cases the
 * proceeding step just before the accept-task step is marked end, and the accept-task step is
 * added last. getData ignores its argument.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_ChangeScene : Teach_Step
    {
        public Teach_ChangeScene()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> tempList = new List<SLGTutorialStep>();
            SLGTutorialStep tempStep = new SLGTutorialStep();
            // Checked once, in the constructor, so a later scene change does not rebuild the
            // steps.
            if (ControllerScene.curSceneType == "scene_2" && DORVILIO.Walk.LocalRoleCreater.isActiveSceneTwo)
            {
                //当在scene_2的时候，就直接显示前往按钮
                tempStep = new SLGTutorialStep();
                tempStep.name = "前往过程";
                tempStep.mask = false;
                tempStep.end = false;
                tempList.Add(tempStep);
                tempStep = new SLGTutorialStep();
                tempStep.name = "前往过程";
                tempStep.mask = false;
                tempStep.end = true;
                tempList.Add(tempStep);
            }
            else
            {
                tempStep.name = "中间按钮";
                // Uses the same middle button position and sizes as the name change guide.
                tempStep.setFollow(new Vector3(-2.8f, -565f, 0f));
                tempStep.maskSize = new Vector2(100f, 100f);
                tempStep.touchSize = new Vector2(144f, 128f);
                tempStep.mask = false;
                tempStep.end = false;
                tempList.Add(tempStep);
                tempStep = new SLGTutorialStep();
                tempStep.name = "前往过程";
                tempStep.mask = false;
                tempStep.end = true;
                tempList.Add(tempStep);
            }

            // The accept-task step comes after the step marked end, so it is always the last of
            // the three steps.
            tempStep = new SLGTutorialStep();
            tempStep.name = "接受任务";
            tempStep.currBefor.Add(1);
            // The accept-task highlight uses identical touch and mask sizes (200 x 66), and
            // touches are not passed through.
            tempStep.setFollow(new Vector3(0, -560f, 0f));
            tempStep.touchSize = new Vector2(200f, 66f);
            tempStep.maskSize = new Vector2(200f, 66f);
            tempStep.touchPierced = false;
            tempStep.mask = false;
            tempStep.end = false;
            tempList.Add(tempStep);
            ListStep.Add(tempList);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
