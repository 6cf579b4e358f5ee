/*
 * Loads VIP level rows from the base_vip table on first use and caches them. It also holds the
 * player's VIP record, which Load creates or refreshes. VipLv, VipLvMax and the GM lookups all
 * search the cached rows. Load must run before CanReceiveAwards, which reads the player record.
 * AwardInVipLv queries base_vip_power directly on each call.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class VipPort
{
    /// <summary>
    /// -1 means not yet computed. VipLvMax fills it in once from ListBase.
    /// </summary>
    private int vipLvMax = -1;

    private List<Base_vip> listBase;

    public event Action<User_vip> onValueChange;

    ~VipPort()
    {
        onValueChange = null;
    }

    public List<Base_vip> ListBase
    {
        get
        {
            // The first access queries base_vip with the condition string "1". The list is kept
            // until OnDestroy clears it.
            if (listBase == null)
            {
                listBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_vip>("base_vip", "1", string.Empty);
            }

            return listBase;
        }
    }

    public Base_vip SelectFirstBase(int lv)
    {
        return ListBase.Find(
            p =>
            {
                return p.lv == lv;
            }
            );
    }

    /// <summary>
    /// Returns the first row, in list order, whose soulSP is above the argument. For example, with
    /// rows at 0, 100 and 300, an argument of 150 gives the 300 row.
    /// </summary>
    public Base_vip SelectFirstBaseSoulSP(int soulSP)
    {
        return ListBase.Find(
            p =>
            {
                return p.soulSP > soulSP;
            }
            );
    }

    /// <summary>
    /// Dropping the cache makes the next ListBase access query the table again.
    /// </summary>
    private void OnDestroy()
    {
        listBase = null;
    }

    public User_vip userVipPower;

    /// <summary>
    /// The first call only builds the record. Later calls update it in place and notify
    /// subscribers.
    /// </summary>
    public void Load(JsonData jsonData)
    {
        if (userVipPower == null)
        {
            userVipPower = new User_vip(jsonData);
        }
        else
        {
            userVipPower.SetData(jsonData);
            if (onValueChange != null)
            {
                onValueChange(userVipPower);
            }
        }
    }

    /// <summary>
    /// Checks the first vipLv entries of isGet for a "0" and returns false if vipLv exceeds its
    /// length. For example, vipLv 3 and isGet ["1","0","1"] give true at index 1.
    /// </summary>
    public bool CanReceiveAwards()
    {
        bool result = false;
        int vipLv = VipLv();
        string[] array = userVipPower.isGet;
        if (vipLv <= array.Length)
        {
            for (int i = 0; i < vipLv; i++)
            {
                if (array[i].Equals("0"))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    public int VipLvMax
    {
        get
        {
            if (vipLvMax == -1)
            {
                // For example, 11 rows give a maximum of 10.
                vipLvMax = ListBase.Count - 1;
            }

            return vipLvMax;
        }
    }

    /// <summary>
    /// Finds the row for the player's vip plus one and returns that row's lv minus one. For
    /// example, vip 3 with a row at lv 4 gives 3. With no such row, the result is the lv of the row
    /// matching VipLvMax.
    /// </summary>
    public int VipLv()
    {
        int result = 0;
        Base_vip b = ListBase.Find(
                d =>
                {
                    return d.lv == DataPort.user.data.vip + 1;
                }
            );
        if (b == null)
        {
            Base_vip lb = DataPort.vip.SelectFirstBase(VipLvMax);
            result = lb.lv;
            return result;
        }

        result = b.lv - 1;
        return result;
    }

    /// <summary>
    /// Splits each award on ',' and each entry on ':', and compares the first part with the
    /// argument. The rows are scanned in lv order, so the lowest matching lv is returned, or 0 if
    /// none match.
    /// </summary>
    public int AwardInVipLv(string award)
    {

        List<Base_vip_power> list = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_vip_power>("base_vip_power", "1 ORDER BY lv", string.Empty);
        for (int i = 0; i < list.Count; i++)
        {
            string[] awardArray = list[i].award.ToArray(',', true, true);
            for (int j = 0; j < awardArray.Length; j++)
            {
                if (award.Equals(awardArray[j].ToArray(':', true, true)[0]))
                {
                    return list[i].lv;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 判断玩家是否满足指定GM权限
    /// </summary>
    /// <returns>成功返回true，失败返回false</returns>
    public bool IsUserVipAchieveByGMLv(int gmLv)
    {
        // Uses the first row with this gm_lv. The result is false if there is no such row or the
        // player's vip is below that row's lv.
        Base_vip temp = ListBase.Find(p => p.gm_lv == gmLv);
        if (temp == null)
        {
            return false;
        }
        if (DataPort.user.GetUser().vip < temp.lv)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gives 0 when no row has this lv.
    /// </summary>
    public int ConvertVIP2GM(int vip)
    {
        Base_vip temp = ListBase.Find(p => p.lv == vip);
        if (temp == null)
        {
            return 0;
        }
        return temp.gm_lv;
    }

    public void Destroy()
    {
        onValueChange = null;
    }
}
