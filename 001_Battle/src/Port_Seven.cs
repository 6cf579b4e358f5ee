/*
 * Holds the seven-day event state: the base task list, the player's task records and event-shop
 * records (both keyed by sid), and the reward tiers based on flock count. Load and LoadShop add or
 * update records by sid in a dictionary plus a list kept in arrival order; only Load raises
 * onValueChanged, once per batch. The IsCanGet checks combine base rows, user records and
 * DataPort.user fields to decide whether anything can be claimed, and they reach this port through
 * DataPort.seven.
 */
using System;
using System.Collections.Generic;
using M;
using LitJson;

public class Port_Seven
{
    public int sevenActEndTime;//七日活动结束时间
    public int sevenActAwardTime;//七日活动领取结束时间
    public List<Base_seven> listBaseSeven;
    private FlockData _flockData;
    //数量集合
    public List<User_seven> queueNotSort = new List<User_seven>();

    public Dictionary<int, User_seven> queue = new Dictionary<int, User_seven>();

    public List<User_sevenGamesShop> queueNotSortShop = new List<User_sevenGamesShop>();

    public Dictionary<int, User_sevenGamesShop> queueShop = new Dictionary<int, User_sevenGamesShop>();

    public Port_Seven()
    {

    }

    public event Action onValueChanged;

    ~Port_Seven()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 读取基础数据
    /// </summary>
    public void LoadBaseSeven(JsonData jsonData)
    {
        // Replaces the whole base list on each call instead of merging into it.
        listBaseSeven = new List<Base_seven>();
        Base_seven base_seven;
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                base_seven = new Base_seven(jsonData[i]);
                listBaseSeven.Add(base_seven);
            }
        }
        else
        {
            base_seven = new Base_seven(jsonData);
            listBaseSeven.Add(base_seven);
        }
    }
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserSeven(jsonData[i]);
            }
        }
        else
        {
            AddUserSeven(jsonData);
        }
        if (onValueChanged != null)
            onValueChanged();
    }

    private void AddUserSeven(JsonData jsonData)
    {
        int _sid = (int)jsonData["sid"];
        // A known sid updates the existing object in place, so the same instance stays in both
        // queue and queueNotSort.
        if (queue.ContainsKey(_sid))
        {
            User_seven userSeven = queue[_sid];
            userSeven.SetData(jsonData);
        }
        else
        {
            User_seven userSeven = new User_seven(jsonData);
            queue.Add(_sid, userSeven);
            queueNotSort.Add(userSeven);
        }
    }
    public void LoadShop(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserShop(jsonData[i]);
            }
        }
        else
        {
            AddUserShop(jsonData);
        }
    }

    private void AddUserShop(JsonData jsonData)
    {
        int _sid = (int)jsonData["sid"];
        if (queueShop.ContainsKey(_sid))
        {
            User_sevenGamesShop userSeven = queueShop[_sid];
            userSeven.SetData(jsonData);
        }
        else
        {
            User_sevenGamesShop userSevenShop = new User_sevenGamesShop(jsonData);
            queueShop.Add(_sid, userSevenShop);
            queueNotSortShop.Add(userSevenShop);
        }
    }

    public User_seven GetUserSeven(int _sid)
    {
        // Dictionary indexer: an unknown sid throws KeyNotFoundException instead of returning
        // null.
        return queue[_sid];
    }
    public User_sevenGamesShop GetUserSevenShop(int _sid)
    {
        return queueShop[_sid];
    }

    public FlockData FlockData
    {
        get
        {
            // Built once from DataPort.BaseInit.sevenAct and then kept. Each '|' entry has the
            // form count-award: "5-X|10-Y" gives flockNum ["5","10"] and awards ["X","Y"], matched
            // by index.
            if (_flockData == null)
            {
                _flockData = new FlockData();
                string[] flockArr = DataPort.BaseInit.sevenAct.ToArray('|');
                int i, len = flockArr.Length;
                string resNumber = "";
                string resItem = "";
                for (i = 0; i < len; i++)
                {
                    string[] sonFlock = flockArr[i].ToArray('-');
                    resNumber = resNumber == "" ? sonFlock[0] : resNumber + "," + sonFlock[0];
                    resItem = resItem == "" ? sonFlock[1] : resItem + "|" + sonFlock[1];
                }
                _flockData.awards = resItem.ToArray('|');
                _flockData.flockNum = resNumber.ToArray(',');
            }
            return _flockData;
        }
    }
    /// <summary>
    /// 当前七日游戏活动是否在开启中
    /// </summary>
    public bool IsOpenActivityCrazy()
    {
        // The event counts as open until the award-claim deadline, not until sevenActEndTime.
        return sevenActAwardTime > Singleton.Instance.curServerTime;
    }
    /// <summary>
    /// 判断当前 总数量 是否可领取
    /// </summary>
    public bool IsCanGetFlockPrize()
    {
        // Tier i can be claimed when sevenGet[i] is 0 and the user's flock has reached
        // flockNum[i]; sevenGet needs at least as many entries as there are tiers.
        for (int i = 0, len = DataPort.seven.FlockData.flockNum.Length; i < len; i++)
        {
            if (int.Parse(DataPort.user.data.sevenGet[i]) == 0 && DataPort.user.data.flock >= int.Parse(DataPort.seven.FlockData.flockNum[i]))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 判断当前天是否可领取
    /// </summary>
    /// <returns></returns>
    public bool IsCanGetDay(int _day)
    {
        List<Base_seven> listBase = null;
        listBase = DataPort.seven.listBaseSeven.FindAll(d => d.days == _day);
        if (listBase == null)
        {
            return false;
        }
        int len = listBase.Count;
        for (int i = 0; i < len; i++)
        {
            User_seven userSeven = DataPort.seven.GetUserSeven(listBase[i].id);
            if (IsCanGetDayTab(userSeven))
            {
                return true;
            }
        }
        return false;
    }
    public bool IsCanGetDayTab(User_seven _userSeven)
    {
        // Joins gets with commas and looks for the character 1 anywhere in the result, so any
        // entry that contains a 1 counts as claimable.
        string getsStr = string.Join(",", _userSeven.gets);
        return getsStr.Contains("1");
    }
    /// <summary>
    /// 判断具体某个活动是否可领取
    /// </summary>
    /// <returns></returns>
    public bool IsCanGetDayTab(int _day, int _index)
    {
        List<Base_seven> listBase = null;
        listBase = DataPort.seven.listBaseSeven.FindAll(d => d.days == _day);
        if (listBase == null)
        {
            return false;
        }
        int len = listBase.Count;
        // _index is a position among the day's entries after sorting by paging; a value at or past
        // the count falls back to the first tab.
        _index = _index >= len ? 0 : _index;
        listBase.Sort((x, y) => x.paging.CompareTo(y.paging));
        User_seven userSeven = DataPort.seven.GetUserSeven(listBase[_index].id);
        return IsCanGetDayTab(userSeven);
    }
    /// <summary>
    /// 判断是否拥有英雄成长的活动
    /// </summary>
    public bool IsHaveActivityHero(int _day = 1)
    {
        if (listBaseSeven == null)
        {
            return false;
        }
        // Uses the day's tab with paging 4. Its third '#' property field is taken as a pet only if
        // it contains "p", and the check passes when the player owns that pet at a level above 0.
        Base_seven baseSeven = listBaseSeven.Find(d => d.days == _day && d.paging == 4);
        string[] property = baseSeven.property.ToArray('#');
        if (property[2].Contains("p"))
        {
            CommonCellData data = new CommonCellData(property[2], 0);
            User_pet userPet = DataPort.pet.GetUserPetPID(data.baseId);
            if (userPet != null && userPet.lv > 0)
            {
                return true;
            }
        }
        return false;
    }
}

public class FlockData
{
    public string[] awards;
    public string[] flockNum;
}
