/*
 * A guided sequence of six steps leads from the hero screen to a card, then its rune panel, then
 * the sweep button of a get-way entry. Fixed paths cannot pick the right card or cell, so three
 * steps use findContFunc to choose a target at runtime and hand it to the guide. The find
 * functions disable the matching TableView so the list cannot scroll away from the finger, and the
 * paired destroyFunc turns it back on. findFinger also rewrites the nextTypes of the step named
 * "空" with the chosen pet's pid, which ties the later steps to that card. isCanStep gates the
 * whole sequence on DataPort.pet.HasGetWayRune().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// 扫荡中 进入符文界面
    /// </summary>
    public class WeakTip_StMisSweepRune : WeakTip_Step
    {
        private int pid;

        public WeakTip_StMisSweepRune()
        {
        }
        protected override void addData()
        {
            this.viewname = "HeroPet";
            List<WeakTip_Vo> data = new List<WeakTip_Vo>();

            WeakTip_Vo wVo = new WeakTip_Vo();
            wVo.name = "打开英雄界面";
            wVo.isOrderPass = true;
            wVo.nextTypes.Add("HeroPetAwake");
            wVo.findContTrans = "FloorBtns/BtnHero_Click";
            data.Add(wVo);

            // findFinger picks the card, destroyFunc restores scrolling on the card list, and
            // nextFunc reports whether the finger circle is present on it.
            wVo = new WeakTip_Vo();
            wVo.name = "点击可获取的卡牌";
            wVo.delayShow = 0.1f;
            wVo.nextTypes.Add("HeroPetAwake");
            wVo.findContTrans = "h";
            wVo.findContFunc = findFinger;
            wVo.destroyFunc = destroyFunc;
            wVo.nextFunc = nextFunc;
            data.Add(wVo);

            // This step starts waiting for "HeroPet1000", and findFinger overwrites that value
            // with the chosen pet's event. findFinger finds it by its name "空", so renaming the
            // step stops that rewrite.
            wVo = new WeakTip_Vo();
            wVo.name = "空";
            wVo.nextTypes.Add("HeroPet1000");
            wVo.isCricle = false;
            wVo.isFinger = false;
            data.Add(wVo);

            wVo = new WeakTip_Vo();
            wVo.name = "符文按钮";
            wVo.delayShow = 0.2f;
            wVo.nextTypes.Add("Rune");
            wVo.findContTrans = "f";
            wVo.findContFunc = findFingerEquip;
            data.Add(wVo);

            // findFingerGetWay chooses the get-way cell and destroyGetWayFunc re-enables its
            // TableView when the step ends.
            wVo = new WeakTip_Vo();
            wVo.name = "获取路径扫荡按钮";
            wVo.delayShow = 0.2f;
            wVo.nextTypes.Add("RaidsStart");
            wVo.findContTrans = "f";
            wVo.findContFunc = findFingerGetWay;
            wVo.destroyFunc = destroyGetWayFunc;
            wVo.msg = Language.Get(49048, null, '#');
            wVo.msgPos = new Vector2(12, -271);
            data.Add(wVo);

            wVo = new WeakTip_Vo();
            wVo.name = "扫荡按钮";
            wVo.delayShow = 0.3f;
            wVo.nextTypes.Add("f");
            wVo.findContTrans = "Raids/BtnRaids1";
            data.Add(wVo);

            this.ListStep.Add(data);
        }

        /// <summary>
        /// Collects the children of the get-way list content, sorts them top to bottom, and targets
        /// the first cell whose getIs3Star is true. If no cell qualifies or action is null, action
        /// is never called.
        /// </summary>
        private void findFingerGetWay(Action<GameObject> action)
        {
            var cont = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView/Content");
            if (cont)
            {
                var trans = cont.transform;
                var sortTrans = new List<Transform>();
                for (int j = 0; j < trans.childCount; j++)
                {
                    sortTrans.Add(trans.GetChild(j));
                }
                // Sorting by height means the topmost qualifying cell on screen wins, whatever its
                // index among the children.
                sortTrans.Sort(sort);
                for (var i = 0; i < sortTrans.Count; i++)
                {
                    var tbCell = sortTrans[i].GetComponent<GetWayCellToCopyBtn>();
                    if (tbCell != null && tbCell.getIs3Star)
                    {
                        if (action != null)
                        {
                            // tbCell's parent.parent is the VerticalTableView that
                            // destroyGetWayFunc looks up by path, so the two disable and re-enable
                            // the same component.
                            var t = tbCell.transform.parent.parent.GetComponent<TableView>();
                            if (t)
                            {
                                t.enabled = false;
                            }

                            //数据通过后执行教学指示
                            var btn = tbCell.transform.Find("btn_sweep");
                            // An empty RectTransform parented to btn_sweep with worldPositionStays
                            // false takes on the button's position, so action gets a marker placed
                            // exactly on the sweep button.
                            var gobj = new GameObject("fingerCont");
                            gobj.AddComponent<RectTransform>();
                            gobj.transform.SetParent(btn, false);
                            action(gobj.gameObject);
                            // The marker is reparented with world position kept, so it stays over
                            // the button but no longer lives inside the list content.
                            gobj.transform.SetParent(tbCell.transform.parent.parent.parent, true);
                            return;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comparator for higher local y first: with x.y = 100 and y.y = -50 it returns -1, so x is
        /// sorted before y, and equal heights return 0.
        /// </summary>
        private int sort(Transform x, Transform y)
        {
            if (x.localPosition.y > y.localPosition.y)
            {
                return -1;
            }
            else if (x.localPosition.y < y.localPosition.y)
            {
                return 1;
            }
            return 0;
        }

        private void destroyGetWayFunc()
        {
            var t_gobj = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView");
            if (t_gobj)
            {
                var t = t_gobj.GetComponent<TableView>();
                if (t)
                {
                    t.enabled = true;
                }
            }
        }/**数据表 查找路径*/

        /// <summary>
        /// Walks each row under Content and each card in that row, looking for a HeroPetCard whose
        /// pet has position &gt; 0 and can equip a rune at index 1. The first such card whose row
        /// is high enough is used: its pid is stored, the "空" step is retargeted, the card list is
        /// frozen and action receives the card.
        /// </summary>
        private void findFinger(Action<GameObject> action)
        {
            var gObj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (gObj)
            {
                var contentTrans = gObj.transform.Find("Content");
                if (contentTrans)
                {
                    var posIndex = 1;
                    bool isCheck = false;
                    var cLength = contentTrans.childCount;
                    for (var i = 0; i < cLength; i++)
                    {
                        var cTrans = contentTrans.GetChild(i);
                        for (int j = 0; j < cTrans.childCount; j++)
                        {
                            var cItem = cTrans.GetChild(j).GetComponent<HeroPetCard>();
                            if (cItem != null && cItem.UserPet != null && cItem.UserPet.position > 0 && cItem.CanEquipRuneIndex(posIndex))
                            {
                                isCheck = true;
                                // A row is accepted only if its canvas-local y is at least -380. A
                                // row at -400 is skipped and the search moves on to the next card.
                                if (cItem.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain).y >= -380)
                                {
                                    //数据通过后执行教学指示
                                    this.pid = cItem.UserPet.pid;
                                    for (int k = 0; k < this.ListStep[0].Count; k++)
                                    {
                                        if (this.ListStep[0][k].name.Equals("空"))
                                        {
                                            this.ListStep[0][k].nextTypes.Clear();
                                            // With pid 1023, the "空" step now waits only for
                                            // "HeroPet1023".
                                            this.ListStep[0][k].nextTypes.Add("HeroPet" + this.pid);
                                            // Setting k to 100 ends the scan after the first
                                            // match, because the step list holds only six entries.
                                            k = 100;
                                        }
                                    }
                                    var t = gObj.GetComponent<TableView>();
                                    if (t)
                                    {
                                        t.enabled = false;
                                    }
                                    if (action != null)
                                    {
                                        action(cItem.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }/**符文装备*/

        /// <summary>
        /// Makes two passes over the children of UpContent/Rune. The first prefers a cell that can
        /// get a rune and is3StarCopy. The second falls back to any cell that can get a rune.
        /// Because isCheck is set to false just before, the check around both passes always runs.
        /// </summary>
        private void findFingerEquip(Action<GameObject> action)
        {
            var gObj = GameObject.Find("UpContent/Rune");
            if (gObj)
            {
                bool isCheck = false;
                var contentTrans = gObj.transform;
                if (isCheck == false)
                {
                    for (var i = 0; i < contentTrans.childCount; i++)
                    {
                        var cItem = contentTrans.GetChild(i).GetComponent<RunePropertyCell>();
                        if (cItem != null && cItem.IsCanGetRune() && cItem.is3StarCopy() && action != null)
                        {
                            action(cItem.gameObject);
                            return;
                        }
                    }
                    for (var i = 0; i < contentTrans.childCount; i++)
                    {
                        var cItem = contentTrans.GetChild(i).GetComponent<RunePropertyCell>();
                        if (cItem != null && cItem.IsCanGetRune() && action != null)
                        {
                            action(cItem.gameObject);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables the card list TableView that findFinger disabled.
        /// </summary>
        private void destroyFunc()
        {
            var gObj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (gObj)
            {
                var t = gObj.GetComponent<TableView>();
                if (t)
                {
                    t.enabled = true;
                }
            }
        }

        /// <summary>
        /// Calls act(1) when the target GameObject has a "FingCircle(Clone)" child and act(0) when
        /// it does not. A non-GameObject argument returns without calling act.
        /// </summary>
        private void nextFunc(object gobj, Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            var pTrans = (gobj as GameObject).transform.Find("FingCircle(Clone)");
            if (pTrans)
            {
                if (act != null)
                {
                    act(1);/**找到 再执行act(1)*/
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


        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return this.ListStep[0];
        }

        /// <summary>
        /// _data is ignored, and availability depends only on the pet data.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            return DataPort.pet.HasGetWayRune();
        }
    }
}
