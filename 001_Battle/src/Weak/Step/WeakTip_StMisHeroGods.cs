/*
 * Guides the player through raising a hero's god level: open the hero screen, pick a hero card,
 * pass a placeholder step keyed to that hero, open the god tab and press the level-up-all button.
 * findFinger chooses the card to point at and disables the card table's TableView, and destroyFunc
 * enables it again. When a card is clicked, nextFuncProperty records its pid and rewrites the
 * placeholder step's nextTypes to "HeroPet" plus that pid. nextF decides how the last step
 * continues, and isCanStep keeps the guide available until some god entry reaches 5.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Weak.Step
{
    /// <summary>
    /// 英雄神灵主线。
    /// </summary>
    [System.Serializable]
    public class WeakTip_StMisHeroGods : WeakTip_Step
    {
        /// <summary>
        /// Set from the clicked card in nextFuncProperty and used to build the placeholder step's
        /// "HeroPet" key.
        /// </summary>
        int pid;

        public WeakTip_StMisHeroGods()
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
            // Besides the path in findContTrans, this step sets findContFunc, destroyFunc and
            // nextFunc, which are the private methods below.
            step.findContFunc = findFinger;
            step.destroyFunc = destroyFunc;
            step.soundKey = "30004_02";
            step.nextFunc = nextFuncProperty;
            lstStep.Add(step);


            step = new WeakTip_Vo();
            // Placeholder step with no circle or finger. Its nextTypes starts as "HeroPet1005",
            // and nextFuncProperty finds the step by the name "空" and replaces that key.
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
            step.name = "神灵升级按钮";
            // This last step lists "H" and hands the decision on how to continue to nextF.
            step.nextTypes.Add("H");
            step.findContTrans = "UpLvObj/Right/BtnUpLvAll";
            step.vectFinger = new Vector3(-256, -330, 0);
            step.nextFunc = nextF;
            step.soundKey = "30004_05";
            step.msg = Language.Get(49037);
            step.msgPos = new Vector2(133, -239);
            lstStep.Add(step);
            ListStep.Add(lstStep);
        }

        /// <summary>
        /// Returns without calling arg2 for anything that is not a GameObject, or for a GameObject
        /// not named BtnUpLv, BtnUpLvAll, HeroUp.God(Clone) or HeroUp.God. Otherwise it parses
        /// every god entry of every user pet as an integer: it calls arg2 with 0 as soon as one
        /// entry is 4 or more, and with 2 if none is. Example: entries "3" and "4" give 0, while
        /// entries all below 4 give 2.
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
        /// Collects the rows under Content and sorts them top-down with sort, then searches twice.
        /// The first pass looks at cards whose pet has position above 0 and level above 0; the
        /// second accepts any pet above level 0. The first card that orderNext accepts ends the
        /// search, and if none is accepted, action is not called.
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
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0)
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
        /// Orders rows by localPosition.y, highest first. Rows at y 120 and y -60 come out as 120,
        /// then -60; rows at equal heights compare as 0.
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
        /// Accepts a card only if its row (the card's parent) sits at canvas y -380 or higher, so a
        /// row at -400 is rejected. On acceptance it disables the TableView on b, which destroyFunc
        /// re-enables, and passes the card to action.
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
        /// Re-enables the TableView that orderNext disabled, if the object and component can still
        /// be found.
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
        /// Non-GameObjects return with no callback. A HeroPetCard whose pet is above level 0 sets
        /// pid and rewrites the "空" step's nextTypes, so pid 1007 gives "HeroPet1007". Setting i to
        /// 100 ends the loop after the first match. It then calls act with 1; any other GameObject
        /// gets 0.
        /// </summary>
        private void nextFuncProperty(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            var heroPetCard = (gobj as GameObject).GetComponent<HeroPetCard>();
            if (heroPetCard != null && heroPetCard.UserPet != null && heroPetCard.UserPet.lv > 0)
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

        /// <summary>
        /// Returns false once any god entry of any user pet parses to 5 or more, and true
        /// otherwise, including when there are no pets.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            var lstPet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < lstPet.Count; i++)
            {
                for (int j = 0; j < lstPet[i].god.Length; j++)
                {
                    if (int.Parse(lstPet[i].god[j]) >= 5)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
