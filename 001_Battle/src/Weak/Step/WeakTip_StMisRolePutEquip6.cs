/*
 * Builds a five-step tip from the main role panel to the equipment screen. It ends with a
 * message-only step that has no finger or circle. isCanStep decides whether the tip runs from how
 * many items are worn and their quality.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using static Language;

namespace Weak.Step
{
	/// <summary>
	/// 优先穿戴绿色或者以上
	/// </summary>
	public class WeakTip_StMisRolePutEquip6:WeakTip_Step
	{
		public WeakTip_StMisRolePutEquip6() : base()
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
				// Placeholder step named 空 that waits for the equipSelect event with no highlight.
				// Unlike the hero tips, nothing in this class rewrites its event type.
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "空";
				_vo.nextTypes.Add("equipSelect");
				_vo.isFinger = false;
				_vo.isCricle = false;
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "强化按钮";
				_vo.delayShow = 0.2f;
				_vo.clickNext = 1;
				_vo.nextTypes.Add("f");
				_vo.isFinger = false;
				_vo.isCricle = false;
				_vo.soundKey = "30008_05";
				_vo.msg = Language.Get("WEAKTIP_MSG9");
				_vo.msgPos = new Vector2(66f,-167);
				steps.Add(_vo);
			}
			ListStep.Add (steps);
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
		public override bool isCanStep (Base_openFunc _data = null)
		{
			//判断6个装备是否已经穿戴齐,或者6个装备中有白色以下的品质
			List<User_equip> equipList=DataPort.equip.GetAllUserEquip();
			// Counts worn items (position > 0), and among them those with quality 0.
			int equipCount = 0;
			int whiteEquipCount = 0;
			for (int i = 0; i < equipList.Count; i++) {
				if (equipList [i].position > 0) {
					equipCount += 1;
					if (equipList [i].BaseEquip.quality == 0) {
						whiteEquipCount += 1;
					}
				}
			}
			// For example: 5 worn gives true; 6 worn with one at quality 0 gives true; 6 worn, all
			// of quality 1 or more, gives false; 7 worn gives false whatever their quality.
			if (equipCount < 6 || (equipCount==6&&whiteEquipCount>0)) {
				return true;
			}
			return false;
		}
	}
}
