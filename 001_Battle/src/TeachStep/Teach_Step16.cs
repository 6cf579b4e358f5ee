/*
 * Builds a seven-entry tutorial sequence, plus a six-entry variant used when mainAgain is nonzero.
 * The full sequence starts at (156, -580), goes to the entry found under
 * "BaseListFrame/Btn.Equip", and then runs through five more entries, four of which carry
 * localized messages. The variant reuses entries 2 to 6 of the full sequence. In front of them it
 * puts a nameless entry with currBefor 0, in place of the equip-button entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 底部强化装备引导
    /// </summary>
    public class Teach_Step16 : Teach_Step
    {
        public Teach_Step16()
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
            item.setFollow(new Vector3(89, -6, 0));
            item.maskSize = new Vector2(122, 124);
            item.touchSize = new Vector2(122, 124);
            item.soundKey = "125003";
            item.message = Language.Get(49505);
            item.msgConPos = new Vector2(0, 164);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "强化分页按钮";
            item.setFollow(new Vector3(-223, -386, 0));
            item.maskSize = new Vector2(206, 72);
            item.touchSize = new Vector2(206, 72);
            item.message = Language.Get(49506);
            item.msgConPos = new Vector2(-81, -126);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            // The two material entries share the size 110 by 105 and y = 58, and sit 119 units
            // apart on x (-112 and 7).
            item.name = "选材料1";
            item.setFollow(new Vector3(-112, 58, 0));
            item.maskSize = new Vector2(110, 105);
            item.touchSize = new Vector2(110, 105);
            item.message = Language.Get(49507);
            item.msgConPos = new Vector2(-94, -136);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "选材料2";
            item.setFollow(new Vector3(7, 58, 0));
            item.maskSize = new Vector2(110, 105);
            item.touchSize = new Vector2(110, 105);
            item.soundKey = "125006";
            item.message = Language.Get(49508);
            item.msgConPos = new Vector2(-94, -136);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "强化按钮";
            item.setFollow(new Vector3(184, -298, 0));
            item.maskSize = new Vector2(256, 82);
            item.touchSize = new Vector2(256, 82);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            ListStep.Add(step1);

            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            // GetRange(1, Count - 1) copies entries from index 1 onward. With 7 entries that is
            // GetRange(1, 6), indices 1 to 6, giving six entries whose first is the equip-button
            // entry.
            step2.AddRange(step1.GetRange(1, step1.Count - 1));
            // This nameless entry overwrites step2[0], so the variant holds six entries: this one,
            // then the last five entries of step1. Writing to step2 leaves the step1 list
            // unchanged, because GetRange and AddRange build separate lists.
            item = new SLGTutorialStep();
            item.currBefor.Add(0);
            item.mask = false;
            item.end = false;
            step2[0] = item;

            ListStep.Add(step2);
        }

        /// <summary>
        /// 0 returns the seven-entry sequence; every other value returns the six-entry variant.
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
