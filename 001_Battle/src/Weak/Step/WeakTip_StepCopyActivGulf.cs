/*
 * Builds a three-step guide into the gulf treasure activity: the main-screen activity dungeon
 * icon, the CellResGulf cell, then a message-only step advanced by clickNext. While the second
 * step shows, updataFunc keeps its arrow visible only when the cell sits low on the main canvas.
 * isCanStep is inherited, so the guide is always allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using M;

namespace Weak.Step
{
    public class WeakTip_StepCopyActivGulf:WeakTip_Step
    {
        public WeakTip_StepCopyActivGulf()
        {
        }

        protected override void addData()
        {
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.Hero: viewname = "Ladder"; break;
                case VersionEnum.LadderType.Card: viewname = "LadderMonth"; break;
            }
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";  
            viewname += ",DressUp";
            viewname +=  ",ActivityYY";
            viewname += ",ChouCardV2";

            List<WeakTip_Vo> list = new List<WeakTip_Vo>();

            WeakTip_Vo vo = new WeakTip_Vo();
            vo.name = "主界面活动副本图标";
            vo.isOrderPass = true;
            vo.nextTypes.Add("MainCopyActiv");
            vo.findContTrans = "ActCopy_Click";
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "海湾宝藏";
            vo.nextTypes.Add("Main");
            vo.isChangScene = true;
            vo.nextTypesFilter.Add("ActivGulf");
            vo.findContTrans = "CellResGulf";
            vo.updataFunc = updataFunc;
            vo.setArrow(new Vector2(0,44),new Vector3(0,0,90),new Vector3(40f, 40f, 22f));
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "海湾宝藏"; 
            vo.delayShow = 0.2f;
            vo.nextTypes.Add("f");
            vo.isFinger = false;
            vo.isCricle = false;
            vo.clickNext = 1;
            vo.msg=Language.Get(49003);
            vo.msgPos = new Vector2(0,-355);
            list.Add(vo);

            ListStep.Add(list);
        }

        /// <summary>
        /// Projects the cell's world position through the UI camera to a screen point, then into
        /// the main canvas's local space. If the cell is not found, the arrow state is left
        /// unchanged.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            GameObject cont = GameObject.Find("VerticalTableView/Content/CellResGulf");
            if (cont)
            {
                Vector2 vect;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint(cont.transform.position), UIController.instance.canvasMain.worldCamera, out vect);
                // Example: a local y of -250 shows the arrow, while -150 or exactly -203 hides it.
                obj.setArrowVisible(vect.y < -203);
            }
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
