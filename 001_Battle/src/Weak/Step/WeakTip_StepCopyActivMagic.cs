/*
 * Builds a single four-step guide sequence. The steps run from the main-screen activity-copy icon,
 * through the activity copy button, to the first open stage cell and then the go-fight button.
 * Steps three and later rely on two callbacks defined here: findOpenCell picks the target cell at
 * runtime, and listCandNext turns a clicked object into a numeric result. isCanStep gates the
 * whole guide on a chapter-1 count comparison. getData hands back the step list that addData
 * stored.
 */
using DB;
using M;
using SimpleSQL;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step {
    /// <summary>
    /// 主界面活动副本_点击
    /// 魔法森林第一关
    /// </summary>
    public class WeakTip_StepCopyActivMagic : WeakTip_Step {
        public WeakTip_StepCopyActivMagic() { }
        protected override void addData() {
            // Only ladder types A and B reset viewname; for any other type, viewname keeps its
            // earlier value and the names below are appended to it, separated by commas.
            switch (VersionInit.Instance.versionVo.ladderType) {
                case VersionEnum.LadderType.A:
                    viewname = "Ladder";
                    break;
                case VersionEnum.LadderType.B:
                    viewname = "LadderMonth";
                    break;
            }
            viewname += $",HeroPet";
            viewname += $",HeroUpgradeMainRole";
            viewname += $",SuperEquip";//超级装备
            viewname += $",RideDressUp";//坐骑换装
            viewname += $",DressUp";
            viewname += $",ActivityYY";
            viewname += $",ChouCardV2";

            //step1
            var stepList = new List<WeakTip_Vo>();
            var stepVo = new WeakTip_Vo();
            stepVo.name = $"主界面活动副本图标";
            stepVo.isOrderPass = true;
            stepVo.nextTypes.Add("MainCopyActiv");
            stepVo.findContTrans = "ActCopy_Click";
            stepList.Add(stepVo);

            //step2
            stepVo = new WeakTip_Vo();
            stepVo.name = $"活动副本按钮";
            stepVo.delayShow = 0.2f;
            stepVo.nextTypes.Add("ActivMagic");
            stepVo.findContTrans = "CellResMagic";
            stepVo.msg = Language.Get(49005);
            stepVo.msgPos = new Vector2(0, -113);
            stepList.Add(stepVo);

            //step3
            stepVo = new WeakTip_Vo();
            stepVo.name = $"魔法森林第一关";
            stepVo.delayShow = 0.1f;
            // This step supplies both a fixed path and a finder callback for its target, and
            // listCandNext reports the outcome of the click.
            stepVo.nextTypes.Add("f");
            stepVo.nextFunc = listCandNext;
            stepVo.findContFunc = findOpenCell;
            stepVo.findContTrans = "Content/CellRes(Clone)";
            stepList.Add(stepVo);

            //step4
            stepVo = new WeakTip_Vo();
            stepVo.name = $"准备战斗界面第一关";
            stepVo.nextTypes.Add("f");
            stepVo.delayShow = 0.2f;
            stepVo.findContTrans = "btnGoFight_Goto";
            stepList.Add(stepVo);
            ListStep.Add(stepList);
        }

        /// <summary>
        /// Reports 1 through the callback when the object carries an open Cell_CopyActivInfoItem,
        /// and 2 when the cell exists but is not open. Nothing is reported when the argument's
        /// exact type is not GameObject or when it has no such component.
        /// </summary>
        private void listCandNext(object arg1, Action<int> arg2) {
            if (arg1.GetType() != typeof(GameObject)) {
                return;
            }
            GameObject gameObject = arg1 as GameObject;
            var cell = gameObject.GetComponent<Cell_CopyActivInfoItem>();
            if (cell != null && cell.isOpen()) {
                arg2.Invoke(1);
            } else if (cell != null) {
                arg2.Invoke(2);
            }
        }

        /// <summary>
        /// Walks the list content in child order and hands the first open Cell_CopyActivInfoItem to
        /// the callback. If the container is missing or no cell is open, the callback is never
        /// invoked.
        /// </summary>
        private void findOpenCell(Action<GameObject> obj) {
            var transParent = GameObject.Find("CopyActivList/VerticalTableView/Content");
            if (transParent) {
                for (int i = 0; i < transParent.transform.childCount; i++) {
                    var child = transParent.transform.GetChild(i);
                    if (child) {
                        var cellCopyActiv = child.GetComponent<Cell_CopyActivInfoItem>();
                        if (cellCopyActiv != null) {
                            if (cellCopyActiv.isOpen()) {
                                obj.Invoke(cellCopyActiv.gameObject);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// mainAgain is ignored; the result is always the first list in ListStep, which is the list
        /// addData appends.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0) {
            return ListStep[0];
        }
        /// <summary>
        /// Returns true only when both chapter-1 rows exist and their num fields are equal. For
        /// example, 3 and 3 gives true, while 2 and 3 or a missing row gives false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null) {
            var userBuy = DataPort.copyAct.GetCopyNumBuyChapter(1);
            var baseCount = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copyActNum>("base_copyActNum", "chapter=" + 1);
            if (userBuy == null || baseCount == null) {
                return false;
            }
            if (userBuy.num == baseCount.num) {
                return true;
            }
            return false;
        }
    }
}
