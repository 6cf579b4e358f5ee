/*
 * Tracks the player's equipment from server JSON and answers questions about it: filtered and
 * sorted lists, and whether rising, breaking through, strengthening or gem-slot upgrades are
 * possible. Load passes each entry to AddUserEquip, which adds, updates or removes items in two
 * collections kept in step, a dictionary by id and an insertion-ordered list. OnValueChange fires
 * once per Load. Rule tables for rise, level, exp, refine and base equipment are lazily loaded
 * from the local database on first property access. Destroy releases those caches so that later
 * access reloads them. Several checks reach other ports through DataPort for gold, bag items, gems
 * and user level.
 */
using System;
using LitJson;
using System.Collections.Generic;
using M;
using DB;
using UnityEngine;

public class EquipPort
{
    /// <summary>
    /// Invoked once at the end of every Load, after all entries have been applied, and cleared by
    /// Destroy.
    /// </summary>
    public System.Action OnValueChange;

    private List<Base_equip_rise>   listBaseEquipRise;

    private List<Base_equip_lv>     listBaseEquipLv;

	private List<Base_equip_exp>     listBaseEquipExp;

    private List<Base_equip_refine> listBaseEquipRefine;

	private List<Base_equip>         listBaseEquip;

    /// <summary>
    /// queueNotSort and queue hold the same User_equip objects. AddUserEquip adds to and removes
    /// from both, which keeps them in step.
    /// </summary>
    public List<User_equip> queueNotSort = new List<User_equip>();
    public Dictionary<int, User_equip> queue = new Dictionary<int, User_equip>();

    /// <summary>
    /// equipLvRange and equipNeedRange are parallel arrays. They give the level bands and the item
    /// counts used by IsEquipStrengthenMatEnough.
    /// </summary>
    private int[] equipLvRange = { 20, 30, 40, GameConfig.PET_LV_MAX };
    private int[] equipNeedRange = { 6, 12, 18, 24 };

    public EquipPort()
    {
		
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray == true)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserEquip(jsonData[i]);
            }
        }
        else
        {
            AddUserEquip(jsonData);
        }

        if (OnValueChange != null)
        {
            OnValueChange();
        }
    }

    private void AddUserEquip(JsonData jsonData)
    {
        int id = (int)jsonData["id"];
        int eid = (int)jsonData["eid"];
        int riseLv = (int)jsonData["riselv"];
        int lv = (int)jsonData["lv"];
        // Entries with lv 0 are ignored before any lookup, so such an id is neither added nor
        // updated nor removed.
        if (lv == 0) return;

        //判断数据库中有没这种类型装备如果没有就不添加
        if (ListBaseEquipRise.FindIndex(d => d.lv == riseLv) == -1)
            return;
        // Both rule-table checks must pass: the rise level must exist in base_equip_rise and the
        // eid in base_equip. Otherwise the entry is dropped silently.
        if (ListBaseEquip.FindIndex(d => d.id == eid) == -1)
            return;

        if (queue.ContainsKey(id))
        {
            User_equip ue = queue[id];
            // A "remove" key deletes a known item from both collections. Its value is not read.
            // For an unknown id the same entry is instead added as a new item.
            if (jsonData.Keys.Contains("remove"))
            {
                queue.Remove(id);
                queueNotSort.Remove(ue);
            }
            else
            {
                ue.SetData(jsonData);
            }
        }
        else
        {
            User_equip ue = new User_equip(jsonData);
            queue.Add(id, ue);
            queueNotSort.Add(ue);
        }
    }

    public User_equip GetUserEquipList(int position,int career,int type){
        // Returns the first match in insertion order among items with this career, type and
        // position, or null.
        List<User_equip> lue = queueNotSort.FindAll(e => e.BaseEquip.career == career && e.BaseEquip.type == type && e.position==position);
        if (lue.Count > 0)
        {
            return lue[0];
        }
        return null;
    }

    public List<User_equip> GetUserEquipList(int career, int type, bool includeEquiped = false)
    {
        // When includeEquiped is false only items with position 0 are returned; otherwise position
        // is ignored.
        return queueNotSort.FindAll(e => e.BaseEquip.career == career && e.BaseEquip.type == type && (includeEquiped ? true : e.position == 0));
    }

    public List<User_equip> GetUserEquipList(int position)
    {
        return queueNotSort.FindAll(e => e.position == position);
    }

    public List<User_equip> GetAllUserEquip()
    {
        return queueNotSort;
    }

    public List<User_equip> GetUserEqlipListOrderByFightPower(int career, int type, bool includeEquiped = false)
    {
        List<User_equip> list = GetUserEquipList(career, type, includeEquiped);

        // Comparing y to x sorts by SortOrder in descending order, so the highest value comes
        // first. The list is a fresh FindAll result, so queueNotSort keeps its order.
        list.Sort(delegate(User_equip x, User_equip y)
        {
            int xSort = x.SortOrder;

            return y.SortOrder.CompareTo(xSort);
        });

        return list;
    }

    public User_equip GetMostPowerfulEquip(int career, int type, bool includeEquiped)
    {
        List<User_equip> list = GetUserEqlipListOrderByFightPower(career, type, includeEquiped);

        if (list.Count > 0)
        {
            return list[0];
        }

        return null;
    }

    /// <summary>
    /// Wraps the base equipment in a Property and scales it to _lv through
    /// Formula.Formula_equipProperty. _lv defaults to 1.
    /// </summary>
    public Property BaseProperty(Base_equip baseEquip,int _lv=1) 
    {
        Property p = null;

        Base_equip bp = baseEquip;
        Property base_property = new Property(bp);
        p = Formula.Formula_equipProperty(base_property, _lv);

        return p;

    }

    public string BasePropertyStr(Base_equip baseEquip,int _lv=1) {
        string[] strarr = BaseProperty(baseEquip,_lv).ToStringArray(":",false);
        return strarr.ToString("\n");
    }

    public User_equip GetLowLevelEquip(List<User_equip> list,int type=0)
    {
        if (list.Count == 0)
        {
            return null;
        }

        // Sorts a copy so the caller's list keeps its order. With type 0 the lowest lv wins; with
        // any other type the lowest rank wins.
        List<User_equip> ltmp = new List<User_equip>();
        ltmp.AddRange(list);

        ltmp.Sort(delegate(User_equip x, User_equip y)
        {
            return type==0?x.lv.CompareTo(y.lv):x.rank.CompareTo(y.rank);
        });

        return ltmp[0];
    }

    /// <summary>
    /// 判断装备进阶金币够不够
    /// </summary>
    /// <param name="ue"></param>
    /// <returns></returns>
    public bool IsEquipRiseGoldEnough(User_equip ue)
    {
        if (ue == null)
        {
            return false;
        }

        // Uses the rise row for the item's current riselv. A missing row or an empty props value
        // counts as not enough, even if the gold would suffice.
        Base_equip_rise ber = ListBaseEquipRise.Find(d => d.lv == ue.riselv);
        if (ber != null)
        {
            if (ber.props == string.Empty)
            {
                return false;
            }

            return DataPort.user.GetUser().gold >= ber.gold;
        }

        return false;
    }
    /// <summary>
    /// 进阶总材料满足
    /// </summary>
    /// <param name="ue"></param>
    /// <returns></returns>
    public bool IsEquipMatrialAllEnough(User_equip ue)
    {
        if (ue == null)
        {
            return false;
        }

        Base_equip_rise ber = ListBaseEquipRise.Find(d => d.lv == ue.riselv);
        if (ber != null)
        {
            if (ber.props == string.Empty)
            {
                return false;
            }

            // props is a comma-separated list of requirements. Every one of them must pass
            // IsEquipMatrialEnough, and the first failure returns false.
            string[] propArray = ber.props.ToArray(',',true,true);

            for (int i = 0; i < propArray.Length; i++)
            {
                if (!IsEquipMatrialEnough(propArray[i]))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public bool IsEquipMatrialEnough(string value)
    {
        if (value == string.Empty)
        {
            return true;
        }

        // A requirement has the form type_id:count. For example, "i_101:3" splits into "i" and
        // "101" with a count of 3, and passes only if bag item 101 has a num of 3 or more.
        string[] arr = value.ToArray(':',true,true);

        string[] eleArr = arr[0].ToArray('_',true,true);

        string eleTypeStr = eleArr[0];
        string eleidStr = eleArr[1];

        int count = System.Convert.ToInt32(arr[1]);

        //道具
        if (eleTypeStr == "i")
        {
            User_item ui = DataPort.item.GetUserBag(System.Convert.ToInt32(eleidStr));

            if ((ui != null) && (ui.num >= count))
            {
                return true;
            }
        }

        // Any type other than "i" fails here, whatever the player owns.
        return false;
    }

	public bool IsCanBreakThroughEquip(User_equip ue){
        if (ue == null)
        {
            return false;
        }
        // Needs a refine row for the same quality at rank + 1. If none exists the item is at its
        // top rank and cannot break through.
        Base_equip_refine ber = ListBaseEquipRefine.Find(d => d.quality == ue.BaseEquip.quality && d.rank == ue.rank + 1);
        if (ber != null)
        {
            Base_equip_refine lastRank = ListBaseEquipRefine.Find(d => d.quality == ue.BaseEquip.quality && d.rank == ue.rank);
            // The energy threshold comes from the row for the current rank, not the next one.
            if (ue.energy >= lastRank.exp)
            {
                return true;
            }
        }
        else
        {
            return false;
        }
        return false;

	}


	
	public bool IsCanRiseEquip(User_equip ue)
	{
		if (ue == null)
		{
			return false;
		}
		
		Base_equip_rise ber = ListBaseEquipRise.Find(d=>d.lv==ue.riselv);
		if (ber != null)
		{
            // Unlike IsEquipRiseGoldEnough, this check also treats a null props as blocking.
            if (string.IsNullOrEmpty(ber.props))
			{
				return false;
			}
			
			// Rising is allowed once the item's level has reached the max of its current rise row.
			if (ue.lv >= ber.max)
			{
				return true;
			}
		}
		
		return false;
	}



    public int CompareToEquipExp(User_equip left, User_equip right)
    {
        // Orders by TotalExp in descending order. For example, left 50 and right 30 gives 20 and
        // returns -1, so left sorts first.
        int compare = left.TotalExp - right.TotalExp;
        return compare > 0 ? -1 : compare == 0 ? 0 : 1;
    }



    public int GetEquipExp(User_equip ue)
    {
        int exp = 0;

        // Adds the exp of every level row below the item's level, then its current exp, then its
        // base exp. For example, with lv 3 and rows lv1=10 and lv2=20, the result is 30 + ue.exp +
        // BaseEquip.exp.
        List<Base_equip_exp> listBaseEquipExp = ListBaseEquipExp.FindAll(d => d.lv < ue.lv);
        for (int i = 0; i < listBaseEquipExp.Count; ++i)
        {
            exp += listBaseEquipExp[i].exp;
        }

        exp += ue.exp;

		exp += ue.BaseEquip.exp;

        return exp;
    }


	/******************************
    ** other base
    ******************************/
    #region other base
    public List<Base_equip_refine> ListBaseEquipRefine
    {
        get
        {
            if (listBaseEquipRefine == null)
            {
                listBaseEquipRefine = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_refine>("base_equip_refine", string.Empty, string.Empty);
            }

            return listBaseEquipRefine;
        }

        set 
        {
            listBaseEquipRefine = value;
        }
    }

    public List<Base_equip> ListBaseEquip
    {
        get
        {
            if (listBaseEquip == null)
            {
                listBaseEquip = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip>("base_equip", string.Empty, string.Empty);
            }

            return listBaseEquip;
        }
        
        set 
        {
            listBaseEquip = value;
        }
    }

    public List<Base_equip_rise> ListBaseEquipRise
    {
        get
        {
            if (listBaseEquipRise == null)
            {
                listBaseEquipRise = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_rise>("base_equip_rise", string.Empty, string.Empty);
            }

            return listBaseEquipRise;
        }

        set 
        {
            listBaseEquipRise = value;
        }
    }

    public List<Base_equip_exp> ListBaseEquipExp
    {
        get
        {
            if (listBaseEquipExp == null)
            {
                listBaseEquipExp = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_exp>("base_equip_exp", string.Empty, string.Empty);
            }

            return listBaseEquipExp;
        }

        set 
        {
            listBaseEquipExp = value;
        }
    }

    public List<Base_equip_lv> ListBaseEquipLv
    {
        get
        {
            if (listBaseEquipLv == null)
            {
                listBaseEquipLv = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_equip_lv>("base_equip_lv", string.Empty, string.Empty);
            }

            return listBaseEquipLv;
        }

        set 
        {
            listBaseEquipLv = value;
        }
    }

    #endregion



    public bool IsEquipHasSlotEmpty(User_equip ue)
    {
        return ue.HasEmptySlot();
    }

    public void Destroy()
    {
        if (listBaseEquipExp != null)
        {
            listBaseEquipExp.Clear();
        }
        listBaseEquipExp = null;

        if (listBaseEquipLv != null)
        {
            listBaseEquipLv.Clear();
        }
        listBaseEquipLv = null;

        if (listBaseEquipRise != null)
        {
            listBaseEquipRise.Clear();
        }
        listBaseEquipRise = null; 

        if (listBaseEquip != null)
        {
            listBaseEquip.Clear();
        }
        listBaseEquip = null;

        if (listBaseEquipRefine != null)
        {
            listBaseEquipRefine.Clear();
        }
        listBaseEquipRefine = null;

        OnValueChange = null;
    }

    public bool IsHasMostPowerEquipCanDress(User_equip ue)
    {
        // Looks only at unequipped items (position 0) of the same career and type, and is true if
        // any of them has a strictly higher quality.
        List<User_equip> lue = DataPort.equip.GetUserEquipList(ue.BaseEquip.career, ue.BaseEquip.type, false);
        if (lue != null && lue.FindIndex(d => d.BaseEquip.quality > ue.BaseEquip.quality) != -1 )
        {
            return true;
        }

        return false;
    }

    public bool IsEquipSlotCanUpgrade(User_equip ue, User_gem ug)
    {
        if (ue == null || ug == null)
        {
            return false;
        }

        // With stoneOpenType OPEN01 no slot can be upgraded, whatever gems are held.
        if (VersionInit.Instance.versionVo.stoneOpenType == VersionEnum.StoneOpenType.OPEN01)
        {
            return false;
        }

        bool bGem = false;//消耗的材料
        // A nextStoneID of 0 means this gem has no next stone, so it cannot upgrade.
        if (ug.BaseGem.nextStoneID == 0)
        {
            return bGem;
        }

        List<User_gem> allGem = DataPort.gem.GetAllUserGem();

        // If any owned gem of the same type at a higher level has num above 0, the upgrade is
        // allowed straight away.
        List<User_gem> lug = allGem.FindAll(d => d.BaseGem.type == ug.BaseGem.type && d.BaseGem.lv > ug.BaseGem.lv && d.num > 0);
        if (lug.Count <= 0)
        {
            User_gem ugResult = allGem.Find(d => d.BaseGem.lv == ug.BaseGem.lv && d.BaseGem.type == ug.BaseGem.type);//本身用的这个消耗这个数值
            // Otherwise the socketed gem counts as one more. For example, 2 spare gems of the same
            // level and type give 2 + 1 = 3 and pass, while 1 spare gem fails.
            if (ugResult != null && ugResult.num + 1 >= 3)//本身用的这个数值-3得到的剩余个数++
            {
                bGem = true;
            }

            return bGem;
        }
        else
        {
            bGem = true;
            return bGem;
        }
    }

    /// <summary>
    /// 冰魂是否足够强化
    /// </summary>
    /// <returns></returns>
    public bool IsEquipStrengthenMatEnough()
    {
        // Picks needNum from the band holding userLv: <=20 needs 6, 21-30 needs 12, 31-40 needs
        // 18, above 40 needs 24.
        int userLv = DataPort.user.GetUser().lv;
        // The band checks cover every level, so this initial 1 is always replaced. The last band
        // compares only against equipLvRange[2], so PET_LV_MAX is never read here.
        int needNum = 1;
        for (int i = 0; i < equipLvRange.Length; ++i)
        {
            if (i == 0)
            {
                if (userLv <= equipLvRange[0])
                {
                    needNum = equipNeedRange[i];
                }
            }
            else if (i == equipLvRange.Length - 1)
            {
                if (userLv > equipLvRange[i - 1])
                {
                    needNum = equipNeedRange[i];
                }
            }
            else if (userLv > equipLvRange[i - 1] && userLv <= equipLvRange[i])
            {
                needNum = equipNeedRange[i];
            }
        }

        //select total
        int total = 0;
        // Counts item stacks with num above 0 and returns as soon as the running total reaches
        // needNum.
        List<User_item> itemList = DataPort.item.GetAllEquipBalls().FindAll(d=>d.num>0);
        if (itemList.Count > 0)
        {
            foreach (User_item ui in itemList)
            {
                total += ui.num;
                if (total >= needNum)
                {
                    return true;
                }
            }
        }

        // Only the default strengthening type goes on to count unequipped equipment as well. Any
        // other type returns false here.
        VersionEnum.EquipStrengthenType type = VersionInit.Instance.versionVo.equipStrengthenType;
        if (type == default(VersionEnum.EquipStrengthenType))
        {
            List<User_equip> liUserEquip = DataPort.equip.GetUserEquipList(0).FindAll(d=>d.num>0);
            if (liUserEquip.Count == 0)
            {
                return false;
            }

            foreach (User_equip ue in liUserEquip)
            {
                // The running total carries over from the item count, so items and unequipped
                // equipment together can reach needNum.
                total += ue.num;//数量
                if (total >= needNum)
                {
                    return true;
                }
            }
        }


        return false;
    }
}
