/*
 * Builds one guide sequence for the monster card screen inside the activity copy. The opening
 * steps depend on the version's teach type: type A goes through the activity-copy icon and a
 * CellResMonster button, type B goes through the main menu. Both paths then share an activation
 * step and a fight step. During the activation step, findBtn locates the target and disables the
 * list's TableView, and destroyNext turns it back on afterwards. updataFunc shows the step-two
 * arrow only when the button sits low enough on the canvas.
 */
using DB;
using M;
using MonsterCard;
using SimpleSQL;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step {
    /// <summary>
    /// 活动副本魔物图鉴激活与挑战引导
    /// </summary>
    public class WeakTip_StepCopyActivMonster : WeakTip_Step {
        public WeakTip_StepCopyActivMonster() { }
        protected override void addData() {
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

            var stepList = new List<WeakTip_Vo>();
            WeakTip_Vo stepVo;
            // When the teach type is neither A nor B, no opening steps are added and the sequence
            // starts directly at the activation step.
            if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.A) {
                //step1
                stepVo = new WeakTip_Vo();
                stepVo.name = $"主界面活动副本图标";
                stepVo.isOrderPass = true;
                stepVo.nextTypes.Add("MainCopyActiv");
                stepVo.findContTrans = "ActCopy_Click";
                stepList.Add(stepVo);

                //step2
                stepVo = new WeakTip_Vo();
                stepVo.name = $"魔物图鉴按钮";
                stepVo.delayShow = 0.5f;
                stepVo.nextTypes.Add("ActivMonster");
                stepVo.findContTrans = "CellResMonster";
                stepVo.updataFunc = updataFunc;
                stepVo.setArrow(new Vector2(0, 44), new Vector3(0, 0, 90), new Vector3(40, 40, 22));
                stepList.Add(stepVo);
            } else if (VersionInit.Instance.versionVo.teachType == VersionEnum.TeachType.B) {
                stepVo = new WeakTip_Vo();
                stepVo.name = $"功能按钮";
                stepVo.isOrderPass = true;
                stepVo.nextTypes.Add("MainMenu");
                stepVo.findContTrans = "Left/Cont1";
                stepList.Add(stepVo);

                stepVo = new WeakTip_Vo();
                stepVo.name = $"点击";
                stepVo.isOrderPass = true;
                stepVo.nextTypes.Add("ActivMonster");
                stepVo.findContTrans = "btnMonsterCard_Click";
                stepList.Add(stepVo);
            }

            //step3
            stepVo = new WeakTip_Vo();
            stepVo.name = $"魔物图鉴激活按钮";
            stepVo.delayShow = 0.5f;
            stepVo.nextTypes.Add("MonsterActiv");
            stepVo.findContFunc = findBtn;
            // Paired with findBtn, which disables this same TableView when it locks onto a button.
            stepVo.destroyFunc = destroyNext;
            stepVo.soundKey = "3101_03";
            stepVo.findContTrans = "Cell_Card(Clone)/btn_manito";
            stepVo.msg = Language.Get(49006);
            stepVo.msgPos = new Vector2(0, -355);
            stepList.Add(stepVo);

            //step4
            stepVo = new WeakTip_Vo();
            stepVo.name = $"魔物挑战按钮";
            stepVo.nextTypes.Add("f");
            stepVo.nextTypesFilter.Add("MonsterActiv");
            stepVo.findContTrans = "topCellCont/contOpen/btnFight";
            stepVo.msg = Language.Get(49007);
            stepVo.msgPos = new Vector2(0, -75);
            stepList.Add(stepVo);
            ListStep.Add(stepList);
        }

        /// <summary>
        /// Re-enables the TableView that findBtn disabled, so the list responds again after the
        /// activation step ends. Nothing happens if the panel is gone.
        /// </summary>
        private void destroyNext() {
            var go = GameObject.Find("PanelInfo/VerticalTableView");
            if (go) {
                go.GetComponent<TableView>().enabled = true;
            }
        }

        /// <summary>
        /// Scans the list cells in order and hands the btn_manito child of the first matching cell
        /// to the callback.
        /// </summary>
        private void findBtn(Action<GameObject> obj) {
            var transParent = GameObject.Find("PanelInfo/VerticalTableView/Content");
            if (transParent) {
                for (int i = 0; i < transParent.transform.childCount; i++) {
                    var child = transParent.transform.GetChild(i);
                    var cell = child.GetComponent<MonsterCard_Cell>();
                    //需要解锁 && 章节一 && 第2状态  
                    if ((cell.getVo().dataVoCurr.lv == 1 && cell.getVo().dataVoCurr.type == 1 && cell.getVo().statusBtn() == 2) && (obj != null)) {
                        obj.Invoke(cell.transform.Find("btn_manito").gameObject);
                        // The table view is switched off while the guide points at the button;
                        // destroyNext switches it back on.
                        transParent.transform.parent.GetComponent<TableView>().enabled = false;
                        return;
                    }
                }
                // When no visible cell matches, the step is advanced by sending the MonsterActiv
                // type itself, which is the type this step waits for. This happens only if some
                // copy's first ActivNumAndMax value is above zero; otherwise the step is left
                // waiting.
                var tabelGroup = DataPort.monsterC.GetCopyAll();
                for (int i = 0; i < tabelGroup.Count; i++) {
                    //有活动的
                    if (tabelGroup[i].ActivNumAndMax()[0] > 0) {
                        WeakTip.onClickBtnNext(null, "MonsterActiv");
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the button's world position through the UI camera to screen space, then into
        /// canvasMain local coordinates. The arrow shows only below y = -190: a point at y = -200
        /// shows it and one at y = -150 hides it. If the button is not found, the visibility is
        /// left unchanged.
        /// </summary>
        private void updataFunc(WeakTip obj) {
            var goBtnCards = GameObject.Find("VerticalTableView/Content/CellResMonster");
            if (goBtnCards) {
                Vector2 point;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(UIController.instance.canvasMain.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint(goBtnCards.transform.position), UIController.instance.canvasMain.worldCamera, out point);

                obj.setArrowVisible(point.y < -190);
            }
        }

        /// <summary>
        /// mainAgain is ignored; the result is the first list in ListStep, the one addData appends.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0) {
            return ListStep[0];
        }
    }
}
