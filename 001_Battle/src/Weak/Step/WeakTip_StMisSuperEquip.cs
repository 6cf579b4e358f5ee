/*
 * Two guide step sequences for the SuperEquip view are defined here, each built by addData as a
 * list of WeakTip_Vo steps and appended to the inherited ListStep. The first class chains four
 * steps, from opening the view to a closing message. The second holds a single opening step. Each
 * getData returns ListStep[0] and ignores mainAgain, so addData must have run before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    public class WeakTip_StMisSuperEquip : WeakTip_Step
    {
        private int pid;

        public WeakTip_StMisSuperEquip()
        {
        }

        protected override void addData()
        {
            // Only the first class sets viewname; the shorter sequence below leaves it untouched.
            this.viewname = "SuperEquip";
            List<WeakTip_Vo> data = new List<WeakTip_Vo>();

            WeakTip_Vo wVo = new WeakTip_Vo();
            wVo.name = "打开神器界面";
            // isOrderPass is true here and false on the same opening step of
            // WeakTip_StMisSuperEquip234, which is the only field besides viewname that sets the
            // two openings apart.
            wVo.isOrderPass = true;
            wVo.soundKey = "30016_01";
            wVo.nextTypes.Add("MainSuperEquip");
            wVo.findContTrans = "FloorBtns/BtnEquip_Click";
            data.Add(wVo);


            wVo = new WeakTip_Vo();
            wVo.name = "点击激活按钮";
            wVo.soundKey = "30016_02";
            wVo.nextTypes.Add("SuperEquipActivBtn");
            wVo.findContTrans = "Bottom/BtnActivity";
            data.Add(wVo);


            wVo = new WeakTip_Vo();
            wVo.name = "点击注灵分页";
            wVo.soundKey = "30016_03";
            wVo.nextTypes.Add("SuperEquipTabAdd");
            wVo.findContTrans = "HideTab/BtnSoul/Text";
            // The text comes from Language.Get with a key and '#', and msgPos places it relative
            // to the highlighted target.
            wVo.msg = Language.Get(49046, null, '#');
            wVo.msgPos = new Vector2(0, -256);
            data.Add(wVo);

            // The final step has no findContTrans and no nextTypes, with finger and circle turned
            // off; it only shows a message and advances through clickNext = 1.
            wVo = new WeakTip_Vo();
            wVo.name = "最后解说";
            wVo.isFinger = false;
            wVo.isCricle = false;
            wVo.clickNext = 1;
            wVo.soundKey = "30016_04";
            wVo.msg = Language.Get(49047, null, '#');
            wVo.msgPos = new Vector2(0, -162);
            data.Add(wVo);

            this.ListStep.Add(data);
        }

        /// <summary>
        /// mainAgain is unused, and if ListStep is empty, indexing it throws.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }

    /// <summary>
    /// 开启神器不含分页教学
    /// </summary>
    public class WeakTip_StMisSuperEquip234 : WeakTip_Step
    {
        private int pid;

        public WeakTip_StMisSuperEquip234()
        {
        }

        protected override void addData()
        {
            List<WeakTip_Vo> data = new List<WeakTip_Vo>();

            WeakTip_Vo wVo = new WeakTip_Vo();
            wVo.name = "打开神器界面";
            wVo.soundKey = "30016_01";
            wVo.isOrderPass = false;
            wVo.nextTypes.Add("MainSuperEquip");
            wVo.findContTrans = "FloorBtns/BtnEquip_Click";
            data.Add(wVo);


            this.ListStep.Add(data);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
