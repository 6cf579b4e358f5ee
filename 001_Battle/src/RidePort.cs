/*
 * Keeps the player's rides, built from server JSON and checked against a ride table that is read
 * from the local database on first use. Load merges each record into a dictionary keyed by rid and
 * a parallel list, and both hold the same User_ride objects. It raises onValueChanged for each
 * record, then refreshes permanent ride properties and raises OnRidedChange when the equipped ride
 * differs from the one stored in curRideID. Query methods filter the list by formation slot, group
 * or upgrade chain, and the purchase checks depend on the version's buy mode. Destroy drops the
 * cached tables so they reload on next access.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;

public class RidePort : IPort
{
    /// <summary>
    /// Cached rows of the ride table; null until ListBase first reads it, and set back to null by
    /// Destroy.
    /// </summary>
    private List<Base_ride> listBase;
    private List<Base_ride_group> _listBaseRideGroup;

    /// <summary>
    /// lsUserRide and dictUserRide hold the same User_ride objects. AddUserRide inserts into both,
    /// so list order follows first arrival while the dictionary gives lookup by rid.
    /// </summary>
    private readonly List<User_ride> lsUserRide = new List<User_ride>();
    private Dictionary<int, User_ride> dictUserRide = new Dictionary<int, User_ride>();
    /// <summary>
    /// Base id of the equipped normal-formation ride seen at the last change check, or -1 when no
    /// ride was equipped.
    /// </summary>
    int curRideID = -1;

    /// <summary>
    /// 监听坐骑发生变化的事件
    /// </summary>
    public event Action<User_ride> onValueChanged;
    ~RidePort()
    {
        onValueChanged = null;
        OnRidedChange = null;
    }
    public List<Base_ride> ListBase
    {
        get
        {
            if (listBase == null)
            {
                // Loaded once on first access; later reads return the cached list until Destroy
                // clears it.
                listBase = DBManager.I.DBH.SelectDB<Base_ride>("base_ride", "1");
            }

            return listBase;
        }
    }
    public Action OnRidedChange;

    public Base_ride SelectFirstBase(int id)
    {
        // Returns the first table row with this id, or null when the table has none.
        return ListBase.Find((Base_ride p) => p.id == id);
    }
    private void OnDestroy()
    {
        listBase= null;
    }

    /// <summary>
    /// Accepts either a single ride record or an array of them, and merges each one through
    /// AddUserRide.
    /// </summary>
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserRide(jsonData[i]);
            }
        }
        else
        {
            AddUserRide(jsonData);
        }

        // 更新坐骑永久属性 必须用在所有坐骑更新完成后进行
        User_ride.UpdatePerminentProperty();
        // The change check runs only when OnRidedChange has a subscriber, so curRideID is updated
        // only then.
        if (OnRidedChange != null)
        {
            if (IsRideChange() == true)
                OnRidedChange();
        }
    }
    /// <summary>
    /// Compares the equipped normal ride with curRideID and stores the new id. For example,
    /// curRideID 5 with ride 7 equipped becomes 7 and returns true; nothing equipped while
    /// curRideID is already -1 returns false.
    /// </summary>
    bool IsRideChange()
    {
        bool ischange = false;
        User_ride curUserRide = GetEquipedUserRide();
        if (curUserRide != null)
        {
            if (curRideID  != curUserRide.BaseRide.id)
            {
                curRideID = curUserRide.BaseRide.id;
                ischange = true;
            }
        }
        else
        {
            if (curRideID == -1)
                ischange = false;
            else
            {
                curRideID = -1;
                ischange = true;
            }
        }

        return ischange;
     }

    private void AddUserRide(JsonData jsonData)
    {
        int rid = (int) jsonData["rid"];

        //找不到基础数据，不生成用户信息
        if (ListBase.FindIndex((Base_ride d) => d.id == rid) == -1)
        {
            return;
        }

        // An existing rid is updated in place, so User_ride references held elsewhere stay
        // current. A new rid is added to both collections, and onValueChanged fires in either
        // case.
        if (dictUserRide.ContainsKey(rid))
        {
            User_ride user_Ride = dictUserRide[(int) jsonData["rid"]];
            user_Ride.SetData(jsonData);
            if (onValueChanged != null)
            {
                onValueChanged(user_Ride);
            }
        }
        else
        {
            User_ride user_Ride = new User_ride(jsonData);
            dictUserRide.Add(rid, user_Ride);
            lsUserRide.Add(user_Ride);
            if (onValueChanged != null)
            {
                onValueChanged(user_Ride);
            }
        }
    }

    /// <summary>
    /// 获取用户坐骑列表
    /// </summary>
    public List<User_ride> GetUserRides(bool includeSpecial = false)
    {
        //不包含特殊坐骑，比如孵化
        if (includeSpecial == false)
            return lsUserRide.FindAll(d => d.IsHatching() == false);
        else
        {
            // Returns the stored list itself rather than a filtered copy, so callers see later
            // additions.
            return lsUserRide;
        }
    }
    public User_ride GetUserRidesInMaid()
    {
        // Uses the default filter, so hatching rides are never returned here.
        return GetUserRides().Find(u => u.equipMaid == true);
    }

    /// <summary>
    /// 获取已经上阵的坐骑
    /// </summary>
    public User_ride GetEquipedUserRide(FormationType formationType = FormationType.NORMAL, int guildTeam = -1)
    {
        // Takes the first non-hatching ride whose flag for the requested formation is set.
        // GUILDFIGHT and KINGOFBATTLE instead match the team number passed in guildTeam. A
        // formation type absent from the switch leaves condition false, so the result is null.
        User_ride ride = GetUserRides().Find(r =>
        {
            bool preCondition = true;
            bool condition = false;

            switch (formationType)
            {
                case FormationType.NORMAL:
                    condition = r.equip > 0;
                    break;
                case FormationType.PIG:
                    condition = r.equipPig;
                    break;
                case FormationType.MAID:
                    condition = r.equipMaid;
                    break;
                case FormationType.LADDER:
                    condition = r.equipLadder;
                    break;
                case FormationType.GUILDFIGHT:
                    condition = r.equipGuild == guildTeam;
                    break;
                  case FormationType.KINGOFBATTLE:
                    condition = r.equipFs == guildTeam;
                    break;
             }

            return condition == preCondition;
        });
        return ride;
    }
    /// <summary>
    /// 是否含有指定类型坐骑
    /// </summary>
    /// <param name="rid"></param>
    /// <returns></returns>
    public bool IsContainRideId(int rid)
    {
        return dictUserRide.ContainsKey(rid);
    }

    #region customMethods

    /// <summary>
    /// 获取指定组的坐骑列表
    /// </summary>
    public List<User_ride> GetListUserRidesByGroup(Base_ride_group brg, bool includeSpecial = false)
    {
        // Matches on each user ride's table groupId, and includeSpecial is passed through to keep
        // or drop hatching rides.
        return GetUserRides(includeSpecial).FindAll(d => d.BaseRide.groupId == brg.id);
    }

    /// <summary>
    /// 通过id获取坐骑信息
    /// </summary>
    /// <param name="rid">坐骑roadID</param>
    public User_ride GetUserRideId(int rid)
    {
        // Returns null when the player owns no ride with this rid.
        if (dictUserRide.ContainsKey(rid))
        {
            return dictUserRide[rid];
        }

        return null;
    }

    public bool IsCanBuyRide(Base_ride br)
    {
        // In Item mode a ride is buyable only when it has no VIP, sign-in, first-recharge, pokedex
        // or hatch requirement (-1 or 0 markers). Its tower requirement must also be -1 or at most
        // the main tower's passed layer. Money mode and any other mode return false.
        switch (VersionInit.Instance.versionVo.rideBuyType)
        {
            case VersionEnum.RideBuyType.Item:
                if (br.vip == -1 &&
                    br.signId == -1 &&
                    br.firstRecharge == -1 &&
                    br.isPokedex == 0 &&
                    br.isHatch == 0)
                {
                    //直接限制玩家
                    if (br.tower == -1)
                        return true;
                    if (br.tower <= DataPort.tower.GetMainTower().passlayer)
                        return true;
                }

                break;
            case VersionEnum.RideBuyType.Money:
                break;
        }

        return false;
    }

    #endregion

    #region 坐骑图鉴专用

    public List<Base_ride_group> ListBaseRideGroup
    {
        get
        {
            if (_listBaseRideGroup == null)
            {
                // Read once without a condition argument and cached until Destroy.
                _listBaseRideGroup = DBManager.I.DBH.SelectDB<Base_ride_group>("base_ride_group");
            }

            return _listBaseRideGroup;
        }
    }

    /// <summary>
    /// 得到每类中进阶到最后一步的坐骑userride
    /// </summary>
    /// <param name="listUr"></param>
    /// <returns></returns>
    public List<User_ride> GetLastestUserRides(List<User_ride> listUr)
    {
        // Collects the most advanced ride from listUr for each ride group; groups with no ride
        // above level 0 are skipped.
        List<User_ride> lastRide = new List<User_ride>();
        foreach (var brg in ListBaseRideGroup)
        {
            User_ride ur = GetLastestUserRide(brg.id, listUr);
            if (ur == null) continue;

            lastRide.Add(ur);
        }

        return lastRide;
    }

    public User_ride GetLastestUserRide(int groupID, List<User_ride> listUr)
    {
        User_ride validUserRide = null;

        // Sorts the group's table rows by exId ascending and overwrites the match on every hit, so
        // the levelled ride whose row has the largest exId wins. With rows of exId 0, 12 and 15
        // and owned rides on the first two, the exId 12 ride is returned.
        List<Base_ride> listbr = ListBase.FindAll(d => d.groupId == groupID);
        listbr.Sort(delegate(Base_ride x, Base_ride y)
        {
            return x.exId.CompareTo(y.exId);
        });

        foreach (var br in listbr)
        {
            User_ride ur = listUr.Find(d => d.rid == br.id && d.lv > 0);

            if (ur != null)
            {
                validUserRide = ur;
            }
        }

        return validUserRide;
    }

    public List<User_ride> GetLastStatusUserRides()
    {
        List<User_ride> lastRide = new List<User_ride>();
        foreach (var brg in ListBaseRideGroup)
        {
            // Searches all rides in each group, including hatching ones.
            User_ride ur = GetLastestUserRide(brg.id, GetUserRides(true));
            if (ur == null) continue;

            lastRide.Add(ur);
        }

        return lastRide;
    }

    public List<User_ride> GetLastStatusUserRides(int curTeam)
    {
        List<User_ride> lastRide = new List<User_ride>();
        foreach (var brg in ListBaseRideGroup) {
            User_ride ur = GetLastestUserRide (brg.id, GetUserRides (true));
            if (ur == null) continue;
            // A ride is kept when its equipGuild is this team or 0.
            if (curTeam == ur.equipGuild || ur.equipGuild == 0) {
                lastRide.Add (ur);
            }
        }
        return lastRide;
    }

    public List<User_ride> GetLastStatusUserRidesKOB(int curTeam)
    {
        List<User_ride> lastRide = new List<User_ride>();
        foreach (var brg in ListBaseRideGroup) 
        {
            User_ride ur = GetLastestUserRide (brg.id, GetUserRides (true));
            if (ur == null) continue;
            // Same filter as the guild version, but on equipFs.
            if (curTeam == ur.equipFs || ur.equipFs == 0) {
                lastRide.Add (ur);
            }
        }
        return lastRide;
    }

    /// <summary>
    /// A group with one table row returns the user ride with that row's id. Larger groups return
    /// the first ride in the group with status 1, and null results when nothing matches.
    /// </summary>
    User_ride GetLastStatusUserRide(int groupID, List<User_ride> listUr)
    {
        User_ride validUserRide = null;

        List<Base_ride> listbr = ListBase.FindAll(d => d.groupId == groupID);
        listbr.Sort(delegate(Base_ride x, Base_ride y)
        {
            return x.exId.CompareTo(y.exId);
        });

        if (listbr.Count == 1)
        {
            User_ride ur = listUr.Find(d => d.rid == listbr[0].id);
            if (ur != null)
                return ur;
        }
        else
        {
            User_ride ur = listUr.Find(d => d.BaseRide.groupId == groupID && d.status == 1);
            if (ur != null)
                return ur;
        }

        return validUserRide;
    }

    public int GetRideNextCostCoin(Base_ride br, int lv)
    {
        // Example: lv 2 and br.coin 1 give 2^3.65 ≈ 12.55, plus 1998, times 1, which truncates to
        // 2010. A coin value of 0 makes the cost 0.
        return (int)((Mathf.Pow(lv, 3.5f + br.coin * 0.15f) + lv * 999) * br.coin);
    }

    public int GetRideNextCostFood(Base_ride br, int lv)
    {
        // Same formula as the coin cost, with br.food as both the exponent term and the
        // multiplier.
        return (int)((Mathf.Pow(lv, 3.5f + br.food * 0.15f) + lv * 999) * br.food);
    }

    /// <summary>
    /// Follows the exId chain until a row with exId 0. For example, row 5 with exId 6 and row 6
    /// with exId 0 give 2.
    /// </summary>
    public int RideStep(int id)
    {
        int index = 1;
        var firstbase = SelectFirstBase(id);
        while (firstbase.exId != 0)
        {
            firstbase = SelectFirstBase(firstbase.exId);
            index += 1;
        }

        return index;
    }

    #endregion

    #region 所有port基础方法

    /// <summary>
    /// Returns a one-element code: 0 in Item mode, 1 when spar is short, 2 when the cost item is
    /// short, and -1 when every check passes or the mode is neither.
    /// </summary>
    public int[] IsRideCanBuy(Base_ride br)
    {
        switch (VersionInit.Instance.versionVo.rideBuyType)
        {
            case VersionEnum.RideBuyType.Item:
                return new int[] {0};
            case VersionEnum.RideBuyType.Money:
                // The spar price is the number after the first ':' in br.price.
                int spar = Func.str2NumberInt(br.price.ToArray(':')[1]);

                if (DataPort.user.GetUser().spar < spar)
                {
                    return new int[] {1};
                }

                if (!string.IsNullOrEmpty(br.cost))
                {
                    string[] getbuy = br.cost.ToArray(',');
                    // The required count is the number after ':' in the first comma-separated cost
                    // entry. The held amount is looked up with that whole entry string.
                    int needID = Func.str2NumberInt(getbuy[0].ToArray(':')[1]);

                    int hasItem = DataPort.item.GetUserHasNum(getbuy[0]);

                    if (hasItem <= 0 || hasItem < needID)
                    {
                        return new int[] {2};
                    }
                }

                break;
        }

        return new int[] {-1};
    }

    #endregion
    /// <summary>
    /// Clears and releases both cached tables, so the next ListBase or ListBaseRideGroup access
    /// queries the database again. The user ride collections are left as they are.
    /// </summary>
    public void Destroy()
    {
        if (listBase != null)
        {
            listBase.Clear();
        }

        listBase = null;

        if (_listBaseRideGroup != null)
        {
            _listBaseRideGroup.Clear();
        }

        _listBaseRideGroup = null;
    }
}
