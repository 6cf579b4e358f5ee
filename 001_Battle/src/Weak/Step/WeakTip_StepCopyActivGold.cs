/*
 * Builds a four-step guide into the gold activity dungeon: the main-screen icon, the gold cell,
 * the first open level cell, then the go-fight button. For the third step, findOpenCell supplies
 * the first open Cell_CopyActivInfoItem under the list content as the target, and listCandNext
 * reports through its callback whether a given cell object is open. isCanStep allows the guide
 * only when the user's count for activity chapter 3 equals the configured count in
 * base_copyActNum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M;

namespace Weak.Step
{
    public class WeakTip_StepCopyActivGold:WeakTip_Step
    {
        public WeakTip_StepCopyActivGold()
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
            vo.nextTypes.Add("ActivGold");
            vo.findContTrans = "CellResGold";
            vo.soundKey = "30009_02";
            vo.msg=Language.Get(49002);
            vo.msgPos = new Vector2(0,-104);
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "哥布林第一关";
            vo.nextTypes.Add("f");
            vo.delayShow = 0.1f;
            vo.nextFunc = listCandNext;
            vo.findContFunc = findOpenCell;
            vo.findContTrans = "Content/CellRes(Clone)";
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
        /// The callback receives 1 for an open cell and 2 for a cell that is not open. A
        /// non-GameObject argument, or an object without Cell_CopyActivInfoItem, gets no callback
        /// at all.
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
        /// Walks the children in sibling order and hands only the first open cell to the callback.
        /// If the container is missing or no cell is open, the callback is never called.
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

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        public override bool isCanStep(Base_openFunc _data=null)
        {
            User_copyActNum userActNum = DataPort.copyAct.GetCopyNumBuyChapter(3);
            // Reads the first base_copyActNum row whose chapter is 3, using the filter string
            // "chapter=3" built from the literal.
            Base_copyActNum baseActNum = BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copyActNum>("base_copyActNum", "chapter=" + 3);
            if(userActNum==null || baseActNum==null)
            {
                return false;
            }

            // Example: a configured num of 3 and a user num of 3 gives true. A user num of 2 gives
            // false, as does a missing row on either side.
            if (userActNum.num == baseActNum.num)
            {
                return true;
            }
        
            return false;
        }
    }
}
