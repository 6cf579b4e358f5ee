/*
 * Guides the player to level a hero to heroLv (7) with an experience bottle: open the hero screen,
 * pick a card, pass a placeholder step keyed to that hero, press the level-up button, then the
 * bottle. A card qualifies when its pet is above level 0 and below both heroLv and the user's
 * level. Both orderNext and nextFunc write the chosen pid into the placeholder step. updataFunc
 * and nextFuncExp compare HeroUpExpController's current level with heroLv, and isCanStep hides the
 * guide once any pet other than the main role reaches heroLv.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Weak.Step
{
    [System.Serializable]
    public class WeakTip_StMisHeroLvUp : WeakTip_Step
    {
        /// <summary>
        /// Written by orderNext when a card is pointed at, and again by nextFunc when a card is
        /// clicked.
        /// </summary>
        int pid;
        /// <summary>
        /// The target level used by the message text, both card filters, updataFunc, nextFuncExp
        /// and isCanStep, so changing it changes all of them together.
        /// </summary>
        int heroLv = 7;
        
        public WeakTip_StMisHeroLvUp()
        {
        }

        protected override void addData()
        {
            viewname = "HeroPet";
            var lstStep = new System.Collections.Generic.List<WeakTip_Vo>();
            var step = new WeakTip_Vo();
            step.name = "打开英雄界面";
            step.isOrderPass = true;
            step.nextTypes.Add("HeroPetAwake");
            step.findContTrans = "FloorBtns/BtnHero_Click";
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "点击柱男";
            step.delayShow = 0.1f;
            step.nextTypes.Add("HeroPetAwake");
            step.findContTrans = "h";
            step.findContFunc = findFinger;
            step.destroyFunc = destroyFunc;
            step.nextFunc = nextFunc;
            lstStep.Add(step);


            step = new WeakTip_Vo();
            // Placeholder step with no circle or finger; its "HeroPet1005" key is replaced with
            // the chosen hero's key, the step being found by the name "空".
            step.name = "空";
            step.nextTypes.Add("HeroPet1005");
            step.isCricle = false;
            step.isFinger = false;
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "吃经验升级按钮";
            step.nextTypes.Add("HeroPetUpLv");
            step.findContTrans = "UpContent/BtnUpLv";
            step.vectFinger = new Vector3(-99, 255, 0);
            lstStep.Add(step);


            step = new WeakTip_Vo();
            step.name = "经验药水按钮";
            step.delayShow = 0.5f;
            // The bottle step waits 0.5 before showing and lists "WeakNextBtn". nextFuncExp judges
            // clicks, and updataFunc can move on by itself once the level is reached.
            step.nextTypes.Add("WeakNextBtn");
            step.nextFunc = nextFuncExp;
            step.updataFunc = updataFunc;
            step.soundKey = "30005_05";
            step.findContTrans = "ItemContainer/HeroUpExpBottle";
            step.vectFinger = new Vector3(-256, -330, 0);
            // The message is Language id 49039 with heroLv as its only argument, here "7".
            step.msg = Language.Get(49039, new string[] { heroLv.ToString() });
            step.msgPos = new Vector2(0, -259);
            lstStep.Add(step);
            ListStep.Add(lstStep);
        }

        /// <summary>
        /// Acts only while HeroUpExpController exists and is active in the hierarchy. Once its
        /// current level is heroLv or more, it calls WeakTip.onClickBtnNext with null and "f";
        /// level 6 does nothing, while level 7 triggers the call.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            if (HeroUpExpController.Instance && HeroUpExpController.Instance.gameObject.activeInHierarchy)
            {
                if (HeroUpExpController.Instance.GetCurLv() >= heroLv)
                {
                    WeakTip.onClickBtnNext(null, "f");
                }
            }
        }

        /// <summary>
        /// Non-GameObjects, and objects whose parent is not named HeroUpExpBottle, get no callback.
        /// arg2 receives 1 for a CommonCell holding ITEM_EXP_BOTTLE[0] while the current level is
        /// at least heroLv. Any other click under that parent gets 2, for example the same bottle
        /// clicked at level 5.
        /// </summary>
        private void nextFuncExp(object arg1, Action<int> arg2)
        {
            if (arg1.GetType() != typeof(GameObject))
            {
                return;
            }
            if ((arg1 as GameObject).transform.parent.name != "HeroUpExpBottle")
            {
                return;
            }
            CommonCell commonCell = (arg1 as GameObject).GetComponent<CommonCell>();
            if (commonCell && commonCell.Data.baseId == BaseIDSet.ITEM_EXP_BOTTLE[0] && HeroUpExpController.Instance.GetCurLv() >= heroLv)
            {
                arg2?.Invoke(1);
            }
            else
            {
                arg2?.Invoke(2);
            }
        }
        /// <summary>
        /// Skips the main role returned by GetRoleMain (compared by reference) and returns false if
        /// any other pet is at heroLv or above. Otherwise it returns true. Example: a main role at
        /// level 20 with other pets at 6 gives true, while one other pet at 7 gives false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            var userMain = DataPort.pet.GetRoleMain();
            var lstPet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < lstPet.Count; i++)
            {
                if(userMain!= lstPet[i] && lstPet[i].lv >= heroLv)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same top-down two-pass search as the god guides, with a card filter of level
        /// above 0 and below both heroLv and DataPort.user.data.lv; the first pass also needs
        /// position above 0. Example with user level 5: a pet at level 4 qualifies, while pets at 5
        /// or 7 do not.
        /// </summary>
        private void findFinger(System.Action<GameObject> action)
        {
            var gobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (gobj)
            {
                var content = gobj.transform.Find("Content");
                if (content)
                {
                    var lstTran = new List<Transform>();
                    for (int i = 0; i < content.childCount; i++)
                    {
                        lstTran.Add(content.GetChild(i));
                    }
                    lstTran.Sort(sort);
                    for (int i = 0; i < lstTran.Count; i++)
                    {
                        var child = lstTran[i];
                        for (int j = 0; j < child.childCount; j++)
                        {
                            var cell = child.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0 && cell.UserPet.lv < heroLv && cell.UserPet.lv < DataPort.user.data.lv)
                            {
                                if (orderNext(cell, gobj, action))
                                {
                                    return;
                                }
                            }
                        }
                    }

                    for (int i = 0; i < lstTran.Count; i++)
                    {
                        var child = lstTran[i];
                        for (int j = 0; j < child.childCount; j++)
                        {
                            var cell = child.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && cell.UserPet.lv < heroLv && cell.UserPet.lv < DataPort.user.data.lv )
                            {
                                if (orderNext(cell, gobj, action))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts rows by localPosition.y, highest first, so cards near the top are tried first;
        /// equal heights return 0.
        /// </summary>
        private int sort(Transform a,Transform b)
        {
            if (a.localPosition.y>b.localPosition.y)
            {
                return -1;
            }
            else if(a.localPosition.y < b.localPosition.y)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Applies the same -380 canvas-y check to the card's row. Accepting a card also records
        /// its pid and rewrites the "空" step's key to "HeroPet" plus that pid, before disabling the
        /// TableView on b and passing the card to action. As a result, the placeholder already
        /// matches the pointed card before any click.
        /// </summary>
        private bool orderNext(HeroPetCard cell,GameObject b,Action<GameObject> action)
        {
            if (cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain).y >= -380)
            {
                pid = cell.UserPet.pid;
                for (int i = 0; i < ListStep[0].Count; i++)
                {
                    if (ListStep[0][i].name.Equals("空"))
                    {
                        ListStep[0][i].nextTypes.Clear();
                        ListStep[0][i].nextTypes.Add("HeroPet" + pid);
                        i = 100;
                    }
                }
                var scrv = b.GetComponent<TableView>();
                if (scrv)
                    scrv.enabled = false;
                action?.Invoke(cell.gameObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-enables the TableView that orderNext disabled, if the object and component are still
        /// present.
        /// </summary>
        private void destroyFunc()
        {
            var gobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (gobj)
            {
                var scrv = gobj.GetComponent<TableView>();
                if (scrv)
                    scrv.enabled = true;
            }
        }

        /// <summary>
        /// Applies findFinger's level filter to the clicked card. A match rewrites the placeholder
        /// key from the card's pid and calls act with 1; any other GameObject gets 0, and a
        /// non-GameObject gets no callback.
        /// </summary>
        private void nextFunc(object gobj,System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            var heroPetCard = (gobj as GameObject).GetComponent<HeroPetCard>();
            if (heroPetCard != null && heroPetCard.UserPet != null && heroPetCard.UserPet.lv > 0 && heroPetCard.UserPet.lv < heroLv && heroPetCard.UserPet.lv < DataPort.user.data.lv)
            {
                pid = heroPetCard.UserPet.pid;
                for (int i = 0; i < ListStep[0].Count; i++)
                {
                    if (ListStep[0][i].name.Equals("空"))
                    {
                        ListStep[0][i].nextTypes.Clear();
                        ListStep[0][i].nextTypes.Add("HeroPet" + pid);
                        i = 100;
                    }
                }
                act?.Invoke(1);
            }
            else
            {
                act?.Invoke(0);
            }
        }

        private void gotoCopy()
        {
            MainController.OpenUI("CopySelect", null, null);
            MissionListController.closeOtherPanel();
        }

        /// <summary>
        /// Ignores mainAgain and returns the one list built in addData.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
