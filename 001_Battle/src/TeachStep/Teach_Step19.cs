/*
 * Builds a fixed four-entry tutorial sequence and a second sequence holding only the last of them;
 * getData chooses between the two through mainAgain. Every entry uses equal mask and touch sizes,
 * leaves mask and end false, and sets no message or sound key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 技能打开框引导
    /// </summary>
    public class Teach_Step19 : Teach_Step
    {
        public Teach_Step19()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> step1 = new List<SLGTutorialStep>();

            SLGTutorialStep item = new SLGTutorialStep();
            item.name = "主界面英雄按钮";
            item.setFollow(new Vector3(156, -580, 0));
            item.maskSize = new Vector2(120, 120);
            item.touchSize = new Vector2(120, 120);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            // Unlike the skill-button entries in Teach_Step17 and Teach_Step18, this one sets
            // neither delayShow nor findContTrans and relies only on its follow position.
            item = new SLGTutorialStep();
            item.name = "技能按钮";
            item.setFollow(new Vector3(108, 425, 0));
            item.maskSize = new Vector2(160, 76);
            item.touchSize = new Vector2(160, 76);
            item.mask = false;
            item.end = false;
            step1.Add(item);
            
            // This tall 273 by 469 area, with an arrow rotated 90 degrees, is the only entry here
            // that shows an arrow.
            item = new SLGTutorialStep();
            item.name = "滑动技能列表";
            item.setFollow(new Vector3(-17, -40, 0));
            item.maskSize = new Vector2(273, 469);
            item.touchSize = new Vector2(273, 469);
            item.setShowJianTou(new Vector2(0, -43), new Vector3(0, 0, 90), new Vector3(30, 30, 22));
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "升级技能";
            item.setFollow(new Vector3(220, -159, 0));
            item.maskSize = new Vector2(160, 70);
            item.touchSize = new Vector2(160, 70);
            item.mask = false;
            item.end = false;
            step1.Add(item);


            ListStep.Add(step1);

            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            // step2 takes step1[3], the entry at (220, -159), so a nonzero mainAgain starts the
            // tutorial at that entry.
            step2.Add(step1[step1.Count - 1]);
            ListStep.Add(step2);
        }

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
