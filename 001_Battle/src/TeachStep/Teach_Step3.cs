/*
 * Builds a fixed seven-entry tutorial sequence, and getData returns it for every mainAgain value.
 * Each entry adds 11 to currBefor. Each places its message at (0, -546), except the last, which
 * uses (0, -348). Three entries are marked end, and two of them choose their message from the
 * player's roleId, read from DataPort.user.data while the list is built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    public class Teach_Step3 : Teach_Step
    {
        public Teach_Step3()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> step1 = new List<SLGTutorialStep>();

            SLGTutorialStep item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "向右拖动";
            item.setFollow(new Vector3(0, -390, 0));
            item.maskSize = new Vector2(618, 260);
            item.touchSize = new Vector2(618, 260);
            item.touchPierced = false;
            item.mask = true;
            item.emptyType = EmptyType.Empty;
            item.end = false;
            item.soundKey = "102001";
            item.message = Language.Get(49510);
            item.msgConPos = new Vector2(0, -546);
            item.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 360), new Vector3(35, 35, 22));
            step1.Add(item);

            // This entry sets no maskSize or touchSize. It has touchPierced on and mask off, and
            // follows the same point as the entries around it.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "向右拖动持续";
            item.setFollow(new Vector3(0, -390, 0));
            item.touchPierced = true;
            item.mask = false;
            item.end = false;
            item.message = Language.Get(49511);
            item.msgConPos = new Vector2(0, -546);
            item.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 360), new Vector3(35, 35, 22));
            step1.Add(item);

            // Same area and mask settings as the first entry, but with end set to true, a
            // different sound key and message, and no arrow.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "攻击";
            item.setFollow(new Vector3(0, -390, 0));
            item.maskSize = new Vector2(618, 260);
            item.touchSize = new Vector2(618, 260);
            item.touchPierced = false;
            item.mask = true;
            item.emptyType = EmptyType.Empty;
            item.end = true;
            item.soundKey = "102003";
            item.message = Language.Get(49512);
            item.msgConPos = new Vector2(0, -546);
            step1.Add(item);

            // No follow position or sizes are set here, only the message, with touchPierced on.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "新一波";
            item.touchPierced = true;
            item.mask = false;
            item.end = false;
            item.message = Language.Get(49513);
            item.msgConPos = new Vector2(0, -546);
            step1.Add(item);

            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "技能2";
            item.emptyType = EmptyType.Circle;
            item.setFollow(new Vector3(-95, -181, 0));
            item.maskSize = new Vector2(100, 100);
            item.touchSize = new Vector2(100, 100);
            item.touchPierced = false;
            item.soundKey = "102006";
            item.mask = true;
            item.end = true;
            // Only roleId 1001 and 3000 get a message. For any other roleId this entry keeps the
            // default message of a new SLGTutorialStep, and the same check repeats for the next
            // entry.
            if (DataPort.user.data.roleId == 1001)
            {
                item.message = Language.Get(49514);
            }
            else if (DataPort.user.data.roleId == 3000)
            {
                item.message = Language.Get(49515);
            }
            item.msgConPos = new Vector2(0, -546);
            step1.Add(item);

            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "技能1";
            item.emptyType = EmptyType.Circle;
            // Both skill entries use Circle areas of 100 by 100: the previous one at (-95, -181)
            // and this one at (-244, -243).
            item.setFollow(new Vector3(-244, -243, 0));
            item.maskSize = new Vector2(100, 100);
            item.touchSize = new Vector2(100, 100);
            item.touchPierced = false;
            item.mask = true;
            item.soundKey = "102007";
            item.end = true;
            if (DataPort.user.data.roleId == 1001)
            {
                item.message = Language.Get(49516);
            }
            else if (DataPort.user.data.roleId == 3000)
            {
                item.message = Language.Get(49517);
            }
            item.msgConPos = new Vector2(0, -546);
            step1.Add(item);

            // The final entry switches to a Rect area of 173 by 70 near the bottom and is not
            // marked end.
            item = new SLGTutorialStep();
            item.currBefor.Add(11);
            item.name = "结束";
            item.setFollow(new Vector3(0, -575, 0));
            item.maskSize = new Vector2(173, 70);
            item.touchSize = new Vector2(173, 70);
            item.touchPierced = false;
            item.mask = false;
            item.end = false;
            item.emptyType = EmptyType.Rect;
            item.message = Language.Get(49518);
            item.msgConPos = new Vector2(0, -348);
            step1.Add(item);

            ListStep.Add(step1);
        }

        /// <summary>
        /// mainAgain is ignored because only one sequence exists.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
