/*
 * Builds one tutorial sequence whose length and contents depend on
 * VersionInit.Instance.versionVo.teachType, read while the list is built in the constructor. The
 * first two entries are always added. pureFistBlood adds one more entry, pureSecondRush adds two,
 * and any other type leaves just the first two. getData returns that list whatever mainAgain is,
 * so a change to teachType after construction is not reflected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeachStep
{
    /// <summary>
    /// 底部技能提示引导
    /// </summary>
    public class Teach_Step17 : Teach_Step
    {
        public Teach_Step17()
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
            // For pureFistBlood the entry gets sound key "105002", and for pureSecondRush an empty
            // string. For any other type, soundKey keeps whatever value a new SLGTutorialStep
            // starts with.
            if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureFistBlood)
            {
                item.soundKey = "105002";
            }
            else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureSecondRush)
            {
                item.soundKey = "";
            }
            item.mask = false;
            item.end = false;
            step1.Add(item);

            // Both branches add a 122 by 125 entry, but at different positions: (204, 110) for
            // pureFistBlood and (177, 144) for pureSecondRush.
            if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureFistBlood)
            {
                item = new SLGTutorialStep();
                item.name = "学习新技能";
                item.setFollow(new Vector3(204, 110, 0));
                item.maskSize = new Vector2(122, 125);
                item.touchSize = new Vector2(122, 125);
                item.mask = false;
                item.end = false;
                step1.Add(item);
            }
            else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.pureSecondRush)
            {
                item = new SLGTutorialStep();
                item.name = "学习新技能";
                item.setFollow(new Vector3(177, 144, 0));
                item.maskSize = new Vector2(122, 125);
                item.touchSize = new Vector2(122, 125);
                item.mask = false;
                item.end = false;
                step1.Add(item);

                // Only the pureSecondRush path has this extra entry. It is found under
                // "Main/obj_upgrade/btnStudy" and uses fractional follow and size values.
                item = new SLGTutorialStep();
                item.name = "点击学习新技能";
                item.findContTrans = "Main/obj_upgrade/btnStudy";
                item.setFollow(new Vector3(-.5f, -179.8f, 0));
                item.maskSize = new Vector2(132.3f, 67.5f);
                item.touchSize = new Vector2(132.3f, 67.5f);
                item.mask = false;
                item.end = false;
                step1.Add(item);
            }

            ListStep.Add(step1);
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
