/*
 * Builds a three-entry tutorial sequence in a fixed order. The first entry sits at (156, -580),
 * the second is looked up under "BaseListFrame/Btn.Equip" after a 0.1 delay, and the third carries
 * a localized message and a sound key. No entry sets mask or end to true, and getData returns this
 * one list whatever mainAgain is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 装备穿戴引导
    /// </summary>
    public class Teach_Step14 : Teach_Step
    {
        public Teach_Step14()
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
            // Of the three entries, only this one sets delayShow and findContTrans; the other two
            // rely on setFollow alone.
            item.delayShow = .1f;
            item.findContTrans = "BaseListFrame/Btn.Equip";
            item.setFollow(new Vector3(-55, 422, 0));
            item.maskSize = new Vector2(160, 76);
            item.touchSize = new Vector2(160, 76);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            item = new SLGTutorialStep();
            item.name = "衣服按钮";
            item.setFollow(new Vector3(95, -3, 0));
            item.maskSize = new Vector2(122, 124);
            item.touchSize = new Vector2(122, 124);
            item.message = Language.Get(49503);
            item.soundKey = "113003";
            item.msgConPos = new Vector2(0, 164);
            item.mask = false;
            item.end = false;
            step1.Add(item);

            ListStep.Add(step1);
        }

        /// <summary>
        /// Returns the same list instance each time, regardless of mainAgain.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
