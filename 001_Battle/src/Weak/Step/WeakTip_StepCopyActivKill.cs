/*
 * Builds a four-step guide into the kill activity dungeon: the main-screen icon, the CellResKill
 * cell, the first open level cell, then the go-fight button. Step three gets its target from
 * findOpenCell and its advance decision from listCandNext, in the same way as the gold guide. Step
 * two runs updataFunc to toggle its arrow by the on-canvas height of a cell. isCanStep always
 * returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M;

namespace Weak.Step
{
    public class WeakTip_StepCopyActivKill:WeakTip_Step
    {
        public WeakTip_StepCopyActivKill()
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
            vo.name = "活动副本按钮"; 
            vo.delayShow = 0.2f;
            vo.nextTypes.Add("ActivKill");
            vo.findContTrans = "CellResKill";
            vo.updataFunc = updataFunc;
            // The arrow offset, rotation and scale are the same values as in the gulf guide's
            // setArrow call.
            vo.setArrow(new Vector2(0, 44), new Vector3(0,0,90),new Vector3(40f, 40f, 22f));
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "剿灭余党按钮";
            vo.delayShow = 0.3f;
            vo.nextTypes.Add("f");
            vo.nextFunc = listCandNext;
            vo.findContFunc = findOpenCell;
            vo.findContTrans = "VerticalTableView/Content/CellRes(Clone)";
            vo.vectFinger = Vector2.zero;
            vo.msg = Language.Get(49004);
            vo.msgPos = new Vector2(0,-193);
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "准备战斗界面第一关";
            vo.nextTypes.Add("f");
            vo.delayShow = 0.2f;
            vo.findContTrans = "btnGoFight_Goto";
            list.Add(vo);
            ListStep.Add(list);
        }

        /// <summary>
        /// Reports 1 for an open cell and 2 for a closed one. If arg1 is not exactly a GameObject,
        /// or it has no Cell_CopyActivInfoItem, nothing is reported.
        /// </summary>
        private void listCandNext(object arg1, Action<int> arg2)
        {
            if (arg1.GetType() != typeof (GameObject))
            {
                return;
            }
            
            Cell_CopyActivInfoItem cell = (arg1 as GameObject).GetComponent<Cell_CopyActivInfoItem>();
            if (cell != null && cell.isOpen())
            {
                arg2.Invoke(1);//符合条件是否下一步
            }
            else if(cell != null)
            {
                arg2.Invoke(2);
            }
        }

        /// <summary>
        /// Searches CopyActivList/VerticalTableView/Content, a longer path than this step's
        /// findContTrans, and yields only the first open child in sibling order. If no child is
        /// open, there is no callback.
        /// </summary>
        private void findOpenCell(Action<GameObject> obj)
        {
            GameObject cont = GameObject.Find("CopyActivList/VerticalTableView/Content");
            if (cont)
            {
                for (int i = 0; i < cont.transform.childCount; i++)
                {
                    Transform tran = cont.transform.GetChild(i);
                    if (tran)
                    {
                        Cell_CopyActivInfoItem cell=tran.GetComponent<Cell_CopyActivInfoItem>();
                        if (cell != null && cell.isOpen())
                        {
                            obj.Invoke(cell.gameObject);//相应组件搜索到符合要求的目标
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the object at VerticalTableView/Content/CellResTower and converts its world
        /// position, via the UI camera, into main-canvas local space. If that object is absent, the
        /// arrow is left untouched.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            GameObject cont = GameObject.Find("VerticalTableView/Content/CellResTower");
            if (cont)
            {
                Vector2 vect;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint(cont.transform.position), UIController.instance.canvasMain.worldCamera, out vect);
                // Example: a local y of 300 shows the arrow, while exactly 442 or 500 hides it.
                obj.setArrowVisible(vect.y < 442);
            }
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            // Returns the single list built by addData; mainAgain is ignored.
            return ListStep[0];
        }

        /// <summary>
        /// Gives the same result as the base class, so the guide is offered unconditionally.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data=null)
        {
            return true;
        }
    }
}
