/*
 * Builds one five-step weak-tip chain. It opens the hero view, points at one specific hero card,
 * and waits for that hero's panel. It then offers a message button that jumps to copy selection
 * and finally points at the elite button. Several callbacks are attached to the second step.
 * findFinger locates the card and freezes its scrolling TableView, and destroyFunc unfreezes it,
 * so the two must stay paired. nextFunc reports through a 0/1 callback whether the finger circle
 * is already attached. The fourth step's message button calls gotoCopy. getData returns the single
 * list stored in ListStep.
 */
using System.Collections.Generic;
using UnityEngine;
using Weak.Step;

namespace Weak.Step
{
    /// <summary>
    /// 前往精英功能的弱提引导
    /// </summary>
    public class WeakTip_StepElite : WeakTip_Step
    {
        public WeakTip_StepElite()
        {
        }
        protected override void addData()
        {
            List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
            WeakTip_Vo vo;
            vo = new WeakTip_Vo();
            vo.name = "打开英雄界面";
            vo.isOrderPass = true;
            vo.nextTypes.Add("HeroPetAwake");
            vo.findContTrans = "FloorBtns/BtnHero_Click";
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "点击柱男";
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("HeroPetAwake");
            // findContTrans is set to the placeholder "h" because the card is resolved through
            // findContFunc instead.
            vo.findContTrans = "h";
            vo.findContFunc = findFinger;
            vo.destroyFunc = destroyFunc;
            vo.nextFunc = nextFunc;
            vo.msg = Language.Get(49011, null, '#');
            vo.msgPos = new Vector2(0, -133);
            steps.Add(vo);
            // This step draws no finger and no circle; it only waits for the "HeroPet1005" type
            // before moving on.
            vo = new WeakTip_Vo();
            vo.name = "空";
            vo.nextTypes.Add("HeroPet1005");
            vo.isCricle = false;
            vo.isFinger = false;
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "点击前往副本";
            vo.nextTypes.Add("WeakTipMsgBtn");
            vo.findContTrans = "btnGirl/msgBtn";
            vo.vectFinger = new Vector3(-99, 255, 0);
            // The button is labelled "快速前往" and runs gotoCopy when pressed.
            vo.msgBtnShow("快速前往", gotoCopy);
            vo.msg = Language.Get(49012, null, '#');
            vo.msgPos = new Vector2(0, -61);
            steps.Add(vo);
            vo = new WeakTip_Vo();
            vo.name = "精英按钮";
            vo.delayShow = 0.1f;
            vo.nextTypes.Add("CopyBtnElite");
            vo.nextTypesFilter.Add("CopyOpen");
            vo.findContTrans = "Cont_Elite/btnElite";
            vo.vectFinger = new Vector3(-99, 255, 0);
            steps.Add(vo);
            ListStep.Add(steps);
        }
        /// <summary>
        /// Searches every grandchild of the card list's Content for a HeroPetCard whose basePet.id
        /// is 1005. The card is used only if its parent sits at canvas-local y of -380 or higher.
        /// For example, -300 qualifies and -450 is skipped. On a match it disables the TableView
        /// before handing the card to the callback, which keeps the list from scrolling under the
        /// finger. If action is null, the TableView is still disabled and the search continues.
        /// </summary>
        private void findFinger(System.Action<GameObject> action)
        {
            var go = GameObject.Find("HeroPet/card/VerticalTableView");
            if (go) {
                var tran = go.transform.Find("Content");
                if (tran)
                {
                    for (int i = 0; i < tran.childCount; i++)
                    {
                        var child = tran.GetChild(i);
                        for (int j = 0; j < child.childCount; j++)
                        {
                            var childChild = child.GetChild(j);
                            HeroPetCard pet = childChild.GetComponent<HeroPetCard>();
                            if (pet != null && pet.basePet.id == 1005)
                            {
                                if (pet.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain).y >= -380)
                                {
                                    var tableView = go.GetComponent<TableView>();
                                    if (tableView)
                                    {
                                        tableView.enabled = false;
                                    }
                                    if (action != null)
                                    {
                                        action(pet.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Re-enables the TableView that findFinger disabled. If the view is no longer in the
        /// scene, nothing is changed.
        /// </summary>
        private void destroyFunc()
        {
            var go = GameObject.Find("HeroPet/card/VerticalTableView");
            if (go)
            {
                var tableView = go.GetComponent<TableView>();
                if (tableView)
                {
                    tableView.enabled = true;
                }
            }
        }
        /// <summary>
        /// 判断框出现前的标识
        /// </summary>
        private void nextFunc(System.Object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject)) return;
            var tran = (gobj as GameObject).transform.Find("FingCircle(Clone)");
            if (tran)
            {
                if (act != null)
                {
                    act(1);
                }
            }
            else
            {
                if (act != null)
                {
                    act(0);
                }
            }
        }
        /// <summary>
        /// Opens CopySelect first and then calls closeOtherPanel.
        /// </summary>
        private void gotoCopy()
        {
            MainController.OpenUI("CopySelect");
            MissionListController.closeOtherPanel();
        }
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
