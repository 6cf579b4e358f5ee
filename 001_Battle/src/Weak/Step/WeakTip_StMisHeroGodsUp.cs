/*
 * Guides the player to a god breakthrough: open the hero screen, pick a hero card, pass a
 * placeholder step keyed to that hero, open the god tab and press the breakthrough button. A card
 * qualifies only when its pet's god data passes StringExtensions.Contains with "10". That check
 * applies both when findFinger picks the card to point at and when nextFuncProperty accepts a
 * click. findFinger disables the card table's TableView and destroyFunc enables it again.
 * isCanStep offers the guide only while some god entry equals 10.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Weak.Step
{
    /// <summary>
    /// 主线英雄神灵突破。
    /// </summary>
    [System.Serializable]
    public class WeakTip_StMisHeroGodsUp : WeakTip_Step
    {
        /// <summary>
        /// Set in nextFuncProperty from the accepted card and used to build the placeholder step's
        /// "HeroPet" key.
        /// </summary>
        int pid;

        public WeakTip_StMisHeroGodsUp()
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
            step.soundKey = "30015_02";
            // This step relies on findContFunc, destroyFunc and nextFunc, which are the private
            // methods below.
            step.findContFunc = findFinger;
            step.destroyFunc = destroyFunc;
            step.nextFunc = nextFuncProperty;
            lstStep.Add(step);


            step = new WeakTip_Vo();
            // Placeholder step without circle or finger. nextFuncProperty finds it by the name "空"
            // and swaps "HeroPet1005" for the chosen hero's key.
            step.name = "空";
            step.nextTypes.Add("HeroPet1005");
            step.isCricle = false;
            step.isFinger = false;
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "神灵按钮";
            step.nextTypes.Add("HeroPetGod");
            step.findContTrans = "BaseListFrame/BtnGod";
            step.vectFinger = new Vector3(-99, 255, 0);
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "神灵突破按钮";
            // The breakthrough step lists "H" and leaves the decision on how to continue to nextF.
            step.nextTypes.Add("H");
            step.findContTrans = "UpGradeObj/Right/BtnUpGrade";
            step.vectFinger = new Vector3(0, -311, 0);
            step.nextFunc = nextF;
            step.soundKey = "30015_05";
            step.msg = Language.Get(49038);
            step.msgPos = new Vector2(54, -310);
            lstStep.Add(step);

            ListStep.Add(lstStep);
        }

        /// <summary>
        /// Only a GameObject named BtnUpLv, BtnUpLvAll, HeroUp.God(Clone) or HeroUp.God gets a
        /// callback. arg2 receives 0 if any god entry of any user pet parses to 4 or more, and 2
        /// otherwise. Example: entries "10" and "2" give 0.
        /// </summary>
        private void nextF(object arg1, Action<int> arg2)
        {
            if (arg1.GetType() != typeof(GameObject))
            {
                return;
            }
            var name = (arg1 as GameObject).name;
            if (name != "BtnUpLv" && name != "BtnUpLvAll" && name != "HeroUp.God(Clone)" && name != "HeroUp.God")
                return;
            var lstpet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < lstpet.Count; i++)
            {
                for (int j = 0; j < lstpet[i].god.Length; j++)
                {
                    if (int.Parse(lstpet[i].god[j]) >= 4)
                    {
                        arg2.Invoke(0);
                        return;
                    }
                }
            }
            arg2.Invoke(2);
        }

        /// <summary>
        /// Collects the Content rows and sorts them top-down, then makes two passes: the first over
        /// pets with position above 0, the second over any pet above level 0. Both passes also need
        /// the "10" check, and the search stops at the first card orderNext accepts.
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
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0)
                            {
                                // Because && short-circuits, orderNext runs only for cards that
                                // pass the "10" check, so the TableView is disabled only when a
                                // qualifying card is found high enough.
                                if (StringExtensions.Contains(cell.UserPet.god, "10") && orderNext(cell, gobj, action))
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
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0)
                            {
                                if (StringExtensions.Contains(cell.UserPet.god, "10") && orderNext(cell, gobj, action))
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
        /// Sorts rows by localPosition.y in descending order, so the top row is searched first;
        /// equal heights return 0.
        /// </summary>
        private int sort(Transform a, Transform b)
        {
            if (a.localPosition.y > b.localPosition.y)
            {
                return -1;
            }
            else if (a.localPosition.y < b.localPosition.y)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Accepts a card only when its row is at canvas y -380 or above, so a row at -381 is
        /// skipped. It then disables the TableView on b and hands the card to action.
        /// </summary>
        private bool orderNext(HeroPetCard cell, GameObject b, Action<GameObject> action)
        {
           if (cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain).y >= -380)
               {
               var scrv = b.GetComponent<TableView>();
               if (scrv)
                   scrv.enabled = false;
               action?.Invoke(cell.gameObject);
               return true;
        }
            return false;
    }

        /// <summary>
        /// Turns the card table's TableView back on after orderNext has switched it off, if it can
        /// still be found.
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
        /// Non-GameObjects get no callback. A card is accepted only if its pet is above level 0 and
        /// its god data passes the "10" check. An accepted card stores its pid, rewrites the "空"
        /// step's key to "HeroPet" plus that pid (i = 100 stops the loop) and calls act with 1; any
        /// other GameObject gets 0.
        /// </summary>
        private void nextFuncProperty(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            var heroPetCard = (gobj as GameObject).GetComponent<HeroPetCard>();
            if (heroPetCard != null && heroPetCard.UserPet != null && heroPetCard.UserPet.lv > 0 && StringExtensions.Contains(heroPetCard.UserPet.god, "10"))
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
            //显示副本界面;
            MainController.OpenUI("CopySelect", null, null);
            //关闭任务面板
            MissionListController.closeOtherPanel();
        }

        /// <summary>
        /// Ignores mainAgain and returns the single list from addData.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
        /// <summary>
        /// Returns true as soon as any god entry of any user pet parses to exactly 10, and false
        /// otherwise, including with no pets. Example: entries "9" and "10" give true, while "11"
        /// alone gives false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            var lstPet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < lstPet.Count; i++)
            {
                for (int j = 0; j < lstPet[i].god.Length; j++)
                {
                    if (int.Parse(lstPet[i].god[j]) == 10)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
