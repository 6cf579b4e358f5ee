/*
 * Builds a two-step tip that opens the copy screen and points at the formation button. It runs
 * only while fewer than two pets have a position above 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using static Language;

namespace Weak.Step
{
	/// <summary>
	/// 设定布阵数量
	/// </summary>
	public class WeakTip_StMisSetFromat:WeakTip_Step
	{
		public WeakTip_StMisSetFromat() : base()
        {
			
        }
		protected override void addData()
		{
			List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "打开副本界面";
				_vo.isOrderPass = true;
				_vo.nextTypes.Add("CopyOpen");
				_vo.findContTrans = "FloorBtns/Tab3_Click";
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "布阵按钮";
				_vo.delayShow = 0.1f;
				_vo.nextTypesFilter.Add("MainTopSpar");
				_vo.nextTypesFilter.Add("MainTopGold");
				_vo.nextTypesFilter.Add("MainTopAction");
				_vo.nextTypes.Add("f");
				_vo.findContTrans = "PanelInfo/btnFormat";
				steps.Add(_vo);
			}
			ListStep.Add (steps);
		}

		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
		/// <summary>
		/// Counts pets with position above 0. A count of 0 or 1, including an empty pet list,
		/// returns true; 2 or more returns false.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			List<User_pet> petList=DataPort.pet.GetAllUserPet();
			int formatPetCount = 0;
			for (int i = 0; i < petList.Count; i++) {
				if (petList [i].position > 0) {
					formatPetCount += 1;
				}
			}
			if (formatPetCount >= 2) {
				return false;
			}
			return true;
		}
	}
}
