/*
 * Static helpers for recommending equipment, holding a pending callback, and parsing currency
 * names. GetRecommonBaseEquip reads the player level from DataPort and picks the first
 * equipment-level band that contains it. It proposes a base equip only when no owned piece of that
 * career and type with the band's quality or better is at the given position or at position 0, and
 * only when a Copy get-way entry for it is open. IsHas stores a callback and its argument in
 * shared static fields, and clesrCB clears them.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CommonAPI
{
	public static Action<object> saveCallBack;
	public static object saveCallBackObj;
	/// <summary>
	/// Gets the base equip.
	/// </summary>
	/// <returns>The base equip.</returns>
	/// <param name="userEquips">List.批量装备</param>
	/// <param name="career">Career 英雄的职业类型</param>
	/// <param name="type">Type 对应装备的类型</param>
	public static Base_equip GetRecommonBaseEquip(List<User_equip> userEquips, int career, int type, int position)
	{
		Base_equip ret = null;
		Base_equip recommond = null;
		var lst = userEquips;

		var level = DataPort.user.GetUser().lv;

		// Takes the first band with levelDown <= level <= levelMax; for example, level 35 matches
		// a band from 30 to 39. When no band matches, the method returns null.
		var equipLv = DataPort.equip.ListBaseEquipLv.Find(d => d.levelDown <= level && !(d.levelMax < level));

		if (equipLv != null)
		{
			int index = lst.FindIndex(d => d.BaseEquip.career == career && d.BaseEquip.type == type &&
										   d.BaseEquip.quality >= equipLv.quality &&  d.position == position);

			// -1 means nothing of this career and type at the given position reaches the band's
			// quality.
			if (index == -1)
			{
				//发现已经当前位置上的装备品质小於或相等可显示的品质上限
				int previewIndex = lst.FindIndex(d=>d.BaseEquip.career == career && d.BaseEquip.type == type &&
										   d.BaseEquip.quality >= equipLv.quality &&  d.position == 0);
				var listE = lst.FindAll(d => d.BaseEquip.career == career && d.BaseEquip.type == type);
				if (previewIndex == -1)
				{
					//推荐一件当前等级品质的装备
					recommond = DataPort.equip.ListBaseEquip.Find(
						d=>(d.type == type && d.career == career && d.quality == (listE.Count==0 ? 1 : equipLv.quality))
				                                           );
				}
			}
		}
		if (recommond != null)
		{
			int vip = 1;
			bool isOpen = false;
			// Get-way data is looked up by the first ':'-separated part of the recommended equip's
			// compose string. A null result returns null at once.
			Dictionary<GetWayTo.GoToType , List<GetWayTo.GetWayToVo>> dateList = DataPort.getWay.GetData(StringExtensions.ToArray(recommond.compose, ':', true, true)[0]);
			if(dateList == null)
				return null;

			foreach (GetWayTo.GoToType onekey in dateList.Keys)
			{
				var gwtVo = dateList[onekey];
				// Only Copy entries are checked. If none of them is open, isOpen stays false and
				// the method returns null.
				if (onekey == GetWayTo.GoToType.Copy)//副本
				{
					foreach(var vo in gwtVo)
					{
						if(vo.isOpen)
						{
							isOpen = true;
							break;
						}
					}
				}
			}
			if(isOpen)
			{
				ret = recommond;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// 是否有弹出装备界面
	/// </summary>
	public static bool IsHas(Action<object> value,object _saveCallBackObj=null)
	{
		// The callback and its argument are stored before either check. RideUpController is tested
		// first, so at most one controller is closed per call. When neither is open, both fields
		// are cleared again and false is returned.
		saveCallBackObj = _saveCallBackObj;
		saveCallBack = value;
		if (RideUpController.Instance)
		{
			RideUpController.Instance.OnClose();
			return true;
		}
		else if (DressUpController.Instance)
		{
			DressUpController.Instance.OnClose();
			return true;
		}

		clesrCB();
		return false;
	}

	public static void clesrCB()
	{
		saveCallBack = null;
		saveCallBackObj = null;
	}
	
	public static Currency Str2CurrencyType(string value)
	{
		Currency currency = Currency.Gold;
		// Text that matches no case keeps Currency.Gold. ToLower lets "SPAR" match "spar". A null
		// value throws NullReferenceException.
		switch (value.ToLower())
		{
			case "gold":
				currency = Currency.Gold;
				break;
			case "spar":
				currency = Currency.Spar;
				break;
			case "point":
				currency = Currency.Point;
				break;
			case "pump":
				currency = Currency.Pump;
				break;
		}

		return currency;
	}
}
