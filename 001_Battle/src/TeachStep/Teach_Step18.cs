/*
 * Builds a tutorial sequence of two common entries plus one entry that depends on teachType, and a
 * second sequence holding only its last entry. pureFistBlood and pureSecondRush each add an entry
 * with the same sizes, sound key and message, but a different follow position and arrow offset.
 * Any other teachType adds nothing. getData returns the full sequence for mainAgain 0 and the
 * one-entry sequence otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 技能装配引导
    /// </summary>
    public class Teach_Step18 : Teach_Step
    {
        public Teach_Step18()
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
            item.name = "技能按钮";
            item.delayShow = .1f;
            item.findContTrans = "BaseListFrame/Btn.Skill";
            item.setFollow(new Vector3(108, 425, 0));
            item.maskSize = new Vector2(160, 76);
            item.touchSize = new Vector2(160, 76);
            item.mask = false;
            item.end = false;
            step1.Add(item);
            
            if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureFistBlood)
            {
                item = new SLGTutorialStep();
                item.name = "拖动技能到指定框";
                // The two-argument Vector3 constructor sets z to 0, matching the three-argument
                // positions used elsewhere.
                item.setFollow(new Vector3(203, 110));
                item.maskSize = new Vector2(111, 117);
                item.touchSize = new Vector2(111, 117);
                item.soundKey = "106003";
                // The arrow offset is (9, 78) here and (5.8, 62.7) in the other branch; the
                // rotation and scale arguments are identical.
                item.setShowJianTou(new Vector2(9, 78), new Vector3(0, 0, 83), new Vector3(28, 28, 22));
                item.message = Language.Get(49509);
                item.msgConPos = new Vector2(-63, 217);
                item.mask = false;
                item.end = false;
                step1.Add(item);
            }
            else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureSecondRush)
            {
                item = new SLGTutorialStep();
                item.name = "拖动技能到指定框";
                item.setFollow(new Vector3(208, 165));
                item.maskSize = new Vector2(111, 117);
                item.touchSize = new Vector2(111, 117);
                item.soundKey = "106003";
                item.setShowJianTou(new Vector2(5.8f, 62.7f), new Vector3(0, 0, 83), new Vector3(28, 28, 22));
                item.message = Language.Get(49509);
                item.msgConPos = new Vector2(-63, 217);
                item.mask = false;
                item.end = false;
                step1.Add(item);
            }

            ListStep.Add(step1);

            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            // For pureFistBlood or pureSecondRush this picks the drag entry. For any other
            // teachType step1 has only two entries, so step2 ends up holding the skill-button
            // entry instead.
            step2.Add(step1[step1.Count-1]);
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
