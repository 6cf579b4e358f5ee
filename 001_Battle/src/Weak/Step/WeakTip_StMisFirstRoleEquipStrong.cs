/*
 * Defines a guide that takes the player from the main role button through the equipment tab to
 * strengthening an item with a chosen material. addData builds the comma-separated viewname list
 * and a five-step list, which it stores as ListStep[0]; getData returns that list. The material
 * step hooks filterFunc and destroyFunc as callbacks. isCanStep keeps the guide available only
 * while no equipped item has reached level 3.
 */
using UnityEngine;


namespace Weak.Step
{
    [System.Serializable]
    public class WeakTip_StMisFirstRoleEquipStrong : WeakTip_Step
    {
        public WeakTip_StMisFirstRoleEquipStrong()
        {
        }

        protected override void addData()
        {
            // viewname is a comma-joined list of view names, and at most one ladder view is
            // appended, chosen by ladderType. With OriginalLadder the result begins
            // "HeroUpgradeMainRole,HeroPet,Ladder,SuperEquip". A ladder type that matches neither
            // case adds no ladder entry.
            viewname = "HeroUpgradeMainRole";
            viewname += ",HeroPet";
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.OriginalLadder:
                    {
                        viewname += ",Ladder";
                    }
                    break;
                case VersionEnum.LadderType.MonthLadder:
                    {
                        viewname += ",LadderMonth";
                    }
                    break;
            }
            
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            // The five steps go into lstStep in the order they are shown, and the finished list
            // becomes ListStep[0], the only entry getData reads.
            var lstStep = new System.Collections.Generic.List<WeakTip_Vo>();
            var step = new WeakTip_Vo();
            step.name = "打开主角面板";
            // Only the first step sets isOrderPass.
            step.isOrderPass = true;
            step.nextTypes.Add("MainRole");
            step.findContTrans = "BtnRole_Click";
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "装备分页按钮";
            // Each later step sets its own delayShow before it appears: 0.1, 0.3, 0.1 and 0.2 in
            // order.
            step.delayShow = 0.1f;
            step.nextTypes.Add("RoleEquip");
            step.findContTrans = "BaseListFrame/Btn.Equip";
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "装备按钮";
            step.delayShow = 0.3f;
            step.nextTypes.Add("RoleStrong");
            step.findContTrans = "HeroUpEquipMainRole(Clone)/BtnStrengthen";
            // This is the only step here with a message and a sound key; the text comes from
            // Language id 49036.
            step.msg = Language.Get(49036);
            step.soundKey = "30022_03";
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "强化界面选材料";
            step.delayShow = 0.1f;
            // This step alone fills nextTypesFilter (with "equipSelect") and sets filterFunc and
            // destroyFunc, both of which are private methods further down.
            step.nextTypesFilter.Add("equipSelect");
            step.nextTypes.Add("equipMaterial");
            step.filterFunc = filterFunc;
            step.findContTrans = "Content/Cell/EquipMaterialCell(Clone)";
            step.destroyFunc = destroyFunc;
            lstStep.Add(step);

            step = new WeakTip_Vo();
            step.name = "强化按钮";
            step.delayShow = 0.2f;
            step.nextTypes.Add("f");
            step.findContTrans = "txt_matrial/BtnLevelUp";
            lstStep.Add(step);

            ListStep.Add(lstStep);
        }

        /// <summary>
        /// Hooked as the material step's filterFunc; all it does is ask the shared WeakTip instance
        /// to remove its cloned finger.
        /// </summary>
        private void filterFunc()
        {
            WeakTip.instances.removeCloneFinger();
        }

        private void findFinger(System.Action<GameObject> action)
        {
            var gobj = GameObject.Find("EquipSelect/tableView/Content");
            if (gobj)
            {
                User_equip user_equip = null;
                if (EquipsStrengthenController.Instance && EquipsStrengthenController.Instance.equipDataListController)
                {
                    user_equip = EquipsStrengthenController.Instance.equipDataListController.CurUserEquip();
                }
                for (int i = 0; i < gobj.transform.childCount; i++)
                {
                    var child = gobj.transform.GetChild(i);
                    for (int j = 0; j < child.childCount; j++)
                    {
                        var cell = child.GetChild(j).GetComponent<EquipMaterialCell>();
                        if (cell != null && user_equip != null && cell.GetData() != null && cell.GetData().GetType() == typeof(User_equip))
                        {
                            User_equip tmpEquip = (User_equip)cell.GetData();
                            if (user_equip.BaseEquip.type == tmpEquip.BaseEquip.type)
                            {
                                if (cell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain).y >= 0)
                                {
                                    var scrv = gobj.transform.parent.GetComponent<TableView>();
                                    if (scrv)
                                        scrv.enabled = false;
                                    if (action != null)
                                    {
                                        action(cell.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < gobj.transform.childCount; i++)
                {
                    var child = gobj.transform.GetChild(i);
                    for (int j = 0; j < child.childCount; j++)
                    {
                        var cell = child.GetChild(j).GetComponent<EquipMaterialCell>();
                        if (cell != null)
                        {
                            Vector2 vect=cell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                            if (vect.y >= 0 && vect.x< -20f)
                            {
                                var scrv = gobj.transform.parent.GetComponent<TableView>();
                                if (scrv)
                                    scrv.enabled = false;
                                if (action != null)
                                {
                                    action(cell.gameObject);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hooked as the material step's destroyFunc. It finds the TableView on
        /// EquipSelect/tableView and enables it, and does nothing if either the object or the
        /// component is absent.
        /// </summary>
        private void destroyFunc()
        {
            var gobj = GameObject.Find("EquipSelect/tableView");
            if (gobj)
            {
                var scrv = gobj.GetComponent<TableView>();
                if (scrv)
                    scrv.enabled = true;
            }
        }

        /// <summary>
        /// Ignores mainAgain and returns the single list built in addData.
        /// </summary>
        public override System.Collections.Generic.List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Returns false as soon as any user equipment has position above 0 and level 3 or more;
        /// otherwise it returns true, including for an empty list. Example: items at (position 0,
        /// lv 5) and (position 2, lv 2) give true, and adding one at (position 1, lv 3) gives
        /// false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            var lstEquip = DataPort.equip.GetAllUserEquip();
            for (int i = 0; i < lstEquip.Count; i++)
            {
                if (lstEquip[i].position > 0 && lstEquip[i].lv >= 3)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
