/*
 * Builds two tutorial sequences. The first is the full three-entry path: an entry at (156, -580),
 * one found under "BaseListFrame/Btn.Equip", and a final one carrying the message. The second
 * holds just that final entry. getData picks between them with mainAgain, so a nonzero value
 * starts the tutorial at the last step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 武器穿戴引导
    /// </summary>
    public class Teach_Step15 : Teach_Step
    {
        public Teach_Step15()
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

            item = new SLGTutorialStep();
            item.name = "装备按钮";
            item.delayShow = .1f;
            item.findContTrans = "BaseListFrame/Btn.Equip";
            item.setFollow(new Vector3(-55, 422, 0));
            item.maskSize = new Vector2(160, 76);
            item.touchSize = new Vector2(160, 76);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "武器按钮";
            item.setFollow(new Vector3(231, -6, 0));
            item.maskSize = new Vector2(122, 124);
            item.touchSize = new Vector2(122, 124);
            item.message = Language.Get(49504);
            item.msgConPos = new Vector2(0, 164);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            ListStep.Add(step1);

            // step2 takes the last entry of step1 (index 2 here), so adding or removing entries
            // above changes which step the second sequence shows.
            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            step2.Add(step1[step1.Count - 1]);
            ListStep.Add(step2);
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // Only 0 selects the full sequence. Any other value, negative ones included, selects
            // the one-entry sequence.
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
