/*
 * Builds a five-step tip that leads from the main role panel to the equipment strengthen screen, a
 * material cell, and the level-up button. The material step uses filterFunc to clear cloned
 * fingers and destroyFunc to re-enable the selection table. findFinger looks for a material cell:
 * first by a fixed baseId and screen position, then by an equipment type matching the item being
 * strengthened. It disables the scrolling table before pointing. isCanStep stops the tip once any
 * worn item reaches level 10.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using System;
using static Language;

namespace Weak.Step
{
    /// <summary>
    /// 装备强化
    /// </summary>
    public class WeakTip_StMisRoleEquipStrong : WeakTip_Step
    {
        public WeakTip_StMisRoleEquipStrong()
            : base()
        {

        }
        protected override void addData()
        {
            viewname = "HeroUpgradeMainRole";
            List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
            {
                WeakTip_Vo _vo = new WeakTip_Vo();
                _vo.name = "打开主角面板";
                _vo.isOrderPass = true;
                _vo.nextTypes.Add("MainRole");
                _vo.findContTrans = "BtnRole_Click";
                steps.Add(_vo);
            }
            {
                WeakTip_Vo _vo = new WeakTip_Vo();
                _vo.name = "装备分页按钮";
                _vo.delayShow = 0.1f;
                _vo.nextTypes.Add("RoleEquip");
                _vo.findContTrans = "BaseListFrame/Btn.Equip";
                steps.Add(_vo);
            }
            {
                WeakTip_Vo _vo = new WeakTip_Vo();
                _vo.name = "装备按钮";
                _vo.delayShow = 0.3f;
                _vo.nextTypes.Add("RoleStrong");
                _vo.findContTrans = "HeroUpEquipMainRole(Clone)/BtnStrengthen";
                steps.Add(_vo);
            }
            {
                WeakTip_Vo _vo = new WeakTip_Vo();
                _vo.name = "强化界面选材料";
                _vo.delayShow = 0.1f;
                _vo.nextTypesFilter.Add("equipSelect");
                _vo.nextTypes.Add("equipMaterial");
                _vo.filterFunc = filterFunc;
                _vo.findContTrans = "Content/Cell/EquipMaterialCell(Clone)";
                _vo.destroyFunc = destroyFunc;
                steps.Add(_vo);
            }
            {
                WeakTip_Vo _vo = new WeakTip_Vo();
                _vo.name = "强化按钮";
                _vo.delayShow = 0.2f;
                _vo.nextTypes.Add("f");
				_vo.soundKey = "30006_05";
                _vo.findContTrans = "txt_matrial/BtnLevelUp";
                _vo.msg = Language.Get("WEAKTIP_MSG7");
                _vo.msgPos = new Vector2(0, -112);
                steps.Add(_vo);
            }
            ListStep.Add(steps);
        }
        /// <summary>
        /// Used as the material step's filterFunc; all it does is ask WeakTip to remove its cloned
        /// finger.
        /// </summary>
        void filterFunc()
        {
            WeakTip.instances.removeCloneFinger();
        }
        void findFinger(Action<GameObject> action)
        {
            GameObject go = GameObject.Find("EquipSelect/tableView/Content");
            if (go)
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    Transform t = go.transform.GetChild(i);
                    for (int j = 0; j < t.childCount; j++)
                    {
                        EquipMaterialCell cell = t.GetChild(j).GetComponent<EquipMaterialCell>();
                        // First pass: a cell whose commonCellData.baseId is 1217, placed at canvas
                        // y >= 0 and x < -20. For example, (-40, 15) qualifies and (10, 15) does
                        // not.
                        if (cell != null && cell.Data != null && cell.Data.commonCellData != null && cell.Data.commonCellData.baseId == 1217)
                        {
                            Vector2 point = cell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                            if (point.y >= 0f && point.x < -20f)
                            {
                                // The TableView sits on Content's parent; destroyFunc finds that
                                // same object by the path EquipSelect/tableView to enable it
                                // again.
                                TableView tableView = go.transform.parent.GetComponent<TableView>();
                                if (tableView)
                                {
                                    tableView.enabled = false;
                                }
                                if (action != null)
                                {
                                    action(cell.gameObject);
                                    // The return sits inside the action null check, so with a null
                                    // action the search keeps going.
                                    return;
                                }
                            }
                        }
                    }
                }
                //				查找同部位的强化材料(不如强化装备)
                User_equip user=null;
                // user stays null if the controller or its list controller is missing, and then
                // the second pass matches nothing.
                if (EquipsStrengthenController.Instance && EquipsStrengthenController.Instance.equipDataListController)
                {
                    user = EquipsStrengthenController.Instance.equipDataListController.CurUserEquip();
                }
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    Transform t = go.transform.GetChild(i);
                    for (int j = 0; j < t.childCount; j++)
                    {
                        EquipMaterialCell cell = t.GetChild (j).GetComponent<EquipMaterialCell> ();
                        if (cell != null&&user!=null) {
                            object u = cell.GetData ();
                            if (u != null) {
                                bool isSameEuipType = false;
                                // A User_equip is compared by BaseEquip.type directly. A User_item
                                // is compared by parsing propertyData["type"] as an int, and items
                                // without propertyData never match. Other data types stay
                                // unmatched.
                                if (u.GetType () == typeof(User_equip)) {
                                    User_equip userEquip = (User_equip)u;
                                    isSameEuipType = user.BaseEquip.type == userEquip.BaseEquip.type;
                                } else if (u.GetType () == typeof(User_item)) {
                                    User_item userItem = (User_item)u;
                                    if (userItem.BaseItem.propertyData != null) {
                                        isSameEuipType = user.BaseEquip.type == int.Parse (userItem.BaseItem.propertyData ["type"].ToString ());
                                    }
                                }
                                if (cell.Data!=null&&cell.Data.commonCellData != null&& isSameEuipType) {
                                    Vector2 point = cell.transform.TransformToCanvasLocalPosition (UIController.instance.canvasMain);
                                    // The second pass only requires canvas y >= 0, with no x
                                    // limit, and takes the first same-type cell it meets.
                                    if (point.y >= 0f) {
                                        TableView tableView = go.transform.parent.GetComponent<TableView> ();
                                        if (tableView) {
                                            tableView.enabled = false;
                                        }
                                        if (action != null) {
                                            action (cell.gameObject);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables the selection table that findFinger disabled.
        /// </summary>
        void destroyFunc()
        {
            GameObject go = GameObject.Find("EquipSelect/tableView");
            if (go)
            {
                TableView tableView = go.GetComponent<TableView>();
                if (tableView)
                {
                    tableView.enabled = true;
                }
            }
        }
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
        public override bool isCanStep(Base_openFunc _data = null)
        {
			//判断是否已有10级及以上的已穿戴装备
			List<User_equip> equipList=DataPort.equip.GetAllUserEquip();
			for (int i = 0; i < equipList.Count; i++) {
				if (equipList [i].position>0&&equipList [i].lv >= 10) {
					return false;
				}
			}
			// Also reached when the player owns no equipment, so an empty list lets the tip run.
			return true;
        }
    }
}
