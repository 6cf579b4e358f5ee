/*
 * Decides whether equipment mastery applies and computes the bonus Property it grants. Mastery
 * applies once at least NEED_EQUIP_NUM equips are passed and the role level reaches OPEN_LV. The
 * lowest strengthen level and lowest refine rank across the list come from
 * DataPort.equip.GetLowLevelEquip. GetProperty rounds each of them down to a step read from game
 * config and passes it to Formula, then sums the strengthen and refine bonuses. The
 * base_equip_master table is loaded lazily and dropped by Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 描述：装备大师端口
/// </summary>
public class Port_EquipMaster : IPort
{
	public const int NEED_EQUIP_NUM = 6;
	public const int OPEN_LV = 7;

	private List<Base_equip_master> _listBaseEquipMaster;

	public Port_EquipMaster()
	{
	}

	/// <summary>
	/// Returns true when both the equip count and role level conditions are met.
	/// </summary>
	public bool IsOpen(List<User_equip> list, int roleLv)
	{
		// Both conditions must hold; if the equip count is too low, the level check is skipped
		// because || short-circuits.
		if (!IsEquipsEnough(list) || !IsLvOpen(roleLv))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 是否满足穿戴的所有装备的条件
	/// </summary>
	/// <param name="list">所有的装备</param>
	public bool IsEquipsEnough(List<User_equip> list)
	{
		return list.Count >= NEED_EQUIP_NUM;
	}

	public bool IsLvOpen(int roleLv)
	{
		return roleLv >= OPEN_LV;
	}

	/// <summary>
	/// Returns -1 when mastery is not open, otherwise falls through to the list overload.
	/// </summary>
	public int GetLowStrengthenEquipLv(List<User_equip> list, int roleLv)
	{
		if (!IsOpen(list, roleLv))
		{
			return -1;
		}

		return GetLowStrengthenEquipLv(list);
	}

	/// <summary>
	/// 获取强化的等级
	/// </summary>
	/// <returns>没有小于0，其他对应的值</returns>
	public int GetLowStrengthenEquipLv(List<User_equip> list)
	{
		// The QH selector asks for the equip lowest in strengthen level; a null result means none
		// was found and is reported as -1.
		User_equip data = DataPort.equip.GetLowLevelEquip(list, (int)EquipEnum.QH);
		if (data != null)
		{
			return data.lv;
		}

		return -1;
	}

	public int GetLowRefineEquipRank(List<User_equip> list, int roleLv)
	{
		if (!IsOpen(list, roleLv))
		{
			return -1;
		}

		return GetLowRefineEquipRank(list);
	}

	/// <summary>
	/// 获取洗練的最低等级
	/// </summary>
	public int GetLowRefineEquipRank(List<User_equip> list)
	{
		// The same lookup with the XL selector, but the rank field is returned instead of lv.
		User_equip data = DataPort.equip.GetLowLevelEquip(list, (int)EquipEnum.XL);
		if (data != null)
		{
			return data.rank;
		}

		return -1;
	}

	public Property GetCurrentProperty(List<User_equip> list)
	{
		return new Property();
	}

	/// <summary>
    /// 获得基础表
    /// </summary>
    public List<Base_equip_master> ListBaseEquipMaster
    {
        get
        {
            if (_listBaseEquipMaster == null)
            {
                // Queried once on first access and cached in the field until Destroy clears it.
                _listBaseEquipMaster = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_master>("base_equip_master", string.Empty, string.Empty);
            }
            return _listBaseEquipMaster;
        }
    }

    /// <summary>
    /// A lv of -1 means use the current user's level from DataPort.user.
    /// </summary>
    public Property GetProperty(List<User_equip> listEquips, int lv = -1)
    {
	    Property property = new Property();
	    Property pStrengthen = new Property();
	 
		Property pRefine = new Property();
	    
	    int userLv = (lv == -1) ? DataPort.user.GetUser().lv : lv;
		if (IsEquipsEnough(listEquips) && IsLvOpen(userLv))
		{
			// Integer division then multiplication rounds down to a multiple of the config step,
			// e.g. a lowest level of 37 with step 5 gives 35. A not-found -1 divided by 5
			// truncates to 0, so no bonus applies. A step of 0 throws DivideByZeroException.
			int lowLvStrengthenEquip = (GetLowStrengthenEquipLv(listEquips)
												     / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,1))
												     * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,1);
			int lowLvRefineEquip = (GetLowRefineEquipRank(listEquips)
				                            / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,3))
				                            * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA,3);
			// Indexing [0] is in range here because IsEquipsEnough has already required at least
			// six entries.
			int position = listEquips[0].position;
			int career = listEquips[0].BaseEquip.career;//職業
			// A rounded value of 0 or below means the first step has not been reached, so
			// pStrengthen stays an empty Property.
			if (lowLvStrengthenEquip > 0)
			{
				pStrengthen = Formula.Formula_equipMasterStrengthenProperty(lowLvStrengthenEquip);
			}

			if (lowLvRefineEquip > 0)
			{
				pRefine = Formula.Formula_equipMasterRefineProperty(lowLvRefineEquip);
			}
		}

		// When mastery does not apply, both parts are still empty, so the result is an empty
		// Property.
		property += pStrengthen + pRefine;
	    return property;
    }

    public void Destroy()
    {
	    _listBaseEquipMaster = null;
    }
}
