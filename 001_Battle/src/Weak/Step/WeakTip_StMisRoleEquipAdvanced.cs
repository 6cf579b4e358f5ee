/*
 * Builds a seven-step tip that leads from the main role panel through the equipment tab to an
 * equipment item that can be advanced, the tip for its material, and the advance button.
 * findFinger picks the first active equipment cell holding a User_equip of level 10 or more that
 * DataPort.equip reports as able to rise. selectEquipNext answers 1 or 2 for a tapped item.
 * isCanStep allows the tip only while no worn item has quality 1 or higher and some worn item of
 * level 10 or more can rise.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using System;
using static Language;

namespace Weak.Step
{
	/// <summary>
	/// 装备进阶
	/// </summary>
	public class WeakTip_StMisRoleEquipAdvanced:WeakTip_Step
	{
		public WeakTip_StMisRoleEquipAdvanced() : base()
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
				_vo.name = "选装备";
				_vo.delayShow = 0.1f;
				_vo.soundKey = "30007_04";
				_vo.nextTypes.Add("e");
				_vo.nextFunc = selectEquipNext;
				_vo.findContTrans = "Cell/EquipMaterialCell(Clone)";
				_vo.findContFunc = findFinger;
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "材料获取按钮";
				_vo.delayShow = 0.2f;
				_vo.nextTypes.Add("TipEquipMaterial");
				_vo.findContTrans = "EquipRiseStoneCell(Clone)/TransCommonCell";
				_vo.msg =  Language.Get("WEAKTIP_MSG5");
				_vo.msgPos = new Vector2(12f,-271);
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "关闭获取路径按钮";
				_vo.delayShow = 0.2f;
				_vo.soundKey = "30007_06";
				_vo.nextTypes.Add("CloseTipItem");
				_vo.nextTypesFilter.Add("TipItemPanel");
				_vo.findContTrans = "Frame/TopBg/Btn_Close";
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "进阶按钮";
				_vo.nextTypes.Add("f");
				_vo.findContTrans = "Content/EquipRisePanel/btn";
				_vo.msg = Language.Get("WEAKTIP_MSG6");
				_vo.msgPos = new Vector2(16f,-395);
				steps.Add(_vo);
			}
			ListStep.Add (steps);
		}
		#region 选择装备,也就是切换至强化面板上
		/// <summary>
		/// Replies 1 for a User_equip that can rise and 2 for one that cannot. Any other argument
		/// type returns without a reply.
		/// </summary>
		void selectEquipNext(object arg1,Action<int> arg2){
			if (arg1.GetType () != typeof(User_equip)) {
				return;
			}
			User_equip user_equip = arg1 as User_equip;
					if (DataPort.equip.IsCanRiseEquip(user_equip)) {
						if (arg2 != null) {
							arg2 (1);
						}
					} else {
						if (arg2 != null) {
							arg2 (2);
						}
					}
		}
		/// <summary>
		/// Scans the direct children of EquipsDataList, each expected to hold a child named
		/// CommonCell(Clone). The callback receives the row t rather than the cell, and only the
		/// first match is used. If action is null, the loop goes on without returning.
		/// </summary>
		void findFinger(Action<GameObject> action){
			GameObject go = GameObject.Find ("Main/EquipsDataList");
			if (go) {
				for (int i = 0; i < go.transform.childCount; i++) {
					Transform t = go.transform.GetChild (i);
					Transform cell = t.Find ("CommonCell(Clone)");
					if (cell) {
						CommonCell equipSelectCell = cell.GetComponent<CommonCell> ();
						if (equipSelectCell && equipSelectCell.gameObject.activeSelf && equipSelectCell.Data != null && equipSelectCell.Data.originData != null && equipSelectCell.Data.originData.GetType () == typeof(User_equip)) {
							User_equip user_equip = equipSelectCell.Data.originData as User_equip;
							// Only items at level 10 or above are pointed at, to match the level
							// threshold used in isCanStep.
							if (user_equip.lv >= 10) {
								if (DataPort.equip.IsCanRiseEquip(user_equip)) {
									if (action != null) {
										action (t.gameObject);
										return;
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
		/// <summary>
		/// The first loop acts as a veto: any worn item (position &gt; 0) with quality 1 or more
		/// disables the tip, whatever its level. Otherwise the tip runs only if a worn item of lv
		/// &gt;= 10 can rise. For example, all worn items at quality 0 with one at lv 12 that can
		/// rise gives true; an empty list gives false.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			List<User_equip> equipList = DataPort.equip.GetAllUserEquip ();
			for (int i = 0; i < equipList.Count; i++) {
				if (equipList [i].position > 0 && equipList [i].BaseEquip.quality >= 1) {
					return false;
				}
			}
			for (int i = 0; i < equipList.Count; i++) {
				if (equipList[i].position>0 && equipList [i].lv >= 10 && DataPort.equip.IsCanRiseEquip(equipList[i])) {
					return true;
				}
			}
			return false;
		}
	}
}
