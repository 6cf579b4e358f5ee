/*
 * Caches the player's maids and three related server lists: snatch logs, travel entries and friend
 * maids. Each list is filled from one JSON object or an array. Own maids and logs are merged by
 * id, while the travel and friend lists are cleared and rebuilt on each load. Own maids sit in
 * queue, and keys maps each id to its index there. Load resets the static _maidProperty and each
 * added maid resets selfPro, so the next property read starts over. Travel timing comes from
 * TravelCostTime and travelMaxNum, which read the version's maid open type and cache the result.
 * Level config rows are loaded lazily from the database and summed into role and pet Property
 * values.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;
using SimpleSQL;

public class Port_Maid
{
    private int _travelMaxNum = -1;//雇佣小姐姐最大挑战次数
    /// <summary>
    /// -1 until TravelCostTime resolves it.
    /// </summary>
    private int _travelCostTime = -1;

    public int TravelCostTime
    {
        get
        {
            // Resolved once and cached; -1 means not yet computed. Other open types leave it at -1
            // and retry on every read. A slot without a length of its own takes 2 hours (7200 s).
            if (_travelCostTime == -1)
            {
                switch (VersionInit.Instance.versionVo.maidOpenType)
                {
                    case VersionEnum.MaidOpenType.WU:
                        _travelCostTime = DataPort.BaseInit.maid_time;
                        break;
                    case VersionEnum.MaidOpenType.JIUSHU:
                        _travelCostTime = 7200;
                        break;
                }
            }
            return _travelCostTime > 0 ? _travelCostTime : 7200;
        }
    }
    public int travelMaxNum
    {
        get
        {
            // Uses the same caching as TravelCostTime but has no fallback. Other open types return
            // -1, and a config value is returned as it is.
            if (_travelMaxNum == -1)
            {
                switch (VersionInit.Instance.versionVo.maidOpenType)
                {
                    case VersionEnum.MaidOpenType.WU:
                        _travelMaxNum = DataPort.BaseInit.maid_max;
                        break;
                    case VersionEnum.MaidOpenType.JIUSHU:
                        _travelMaxNum = 6;
                        break;
                }

            }
            return _travelMaxNum;
        }
    }

    /// <summary>
    /// Raised with null after each maid is added or updated, so listeners must reread the data
    /// themselves.
    /// </summary>
    public Action<User_maid> onValueChanged;
    //玩家拥有的所有小姐姐 id mid maid 不一致（id与maid一致）
    private Dictionary<int, int> keys = new Dictionary<int, int>();
	/// <summary>
	/// Own maids in arrival order. Entries are updated in place and never removed here, so the
	/// indices stored in keys stay valid.
	/// </summary>
	private System.Collections.Generic.List<User_maid> queue = new System.Collections.Generic.List<User_maid>();

    //玩家雇佣小姐姐个数系数
    private List<Base_maidExp> _listBaseMaidExp;

    //变化的小姐姐
    private Dictionary<int, int> dicChange = new Dictionary<int, int>();

    //小姐姐日志
	private System.Collections.Generic.List<User_maidSnatchLog> queueLog = new System.Collections.Generic.List<User_maidSnatchLog>();

    //小姐姐雇佣
	private System.Collections.Generic.List<User_maidTravel> queueTravel = new System.Collections.Generic.List<User_maidTravel>();

    //小姐姐添加好友
	private System.Collections.Generic.List<User_maid> queueFriend = new System.Collections.Generic.List<User_maid>();

    /// <summary>
    /// The finalizer only drops the listener delegate.
    /// </summary>
    ~Port_Maid()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 加载玩家自己的小姐姐
    /// </summary>
    /// <param name="jsonData"></param>
    public void Load(JsonData jsonData)
    {
        // Resets the shared property cache so maidProperty starts over after this load.
        _maidProperty = null;
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }
    }


    private void AddUserData(JsonData jsonData)
    {

        int id = (int)jsonData["id"];
        User_maid vo = null;
        // A known id updates the stored object in place. A new id records its index before
        // appending, because queue.Count is that index. Either way selfPro is dropped.
        if (keys.ContainsKey(id))
        {
            vo = queue[keys[id]];
            vo.setData(jsonData);
            selfPro = null;
        }
        else
        {
            keys.Add(id, queue.Count);
            queue.Add(vo = new User_maid(jsonData));
            selfPro = null;
        }
        // A new maid or a changed level calls DataPort.pet.AddKeyWord with "maid"; reloading at
        // the same level does not.
        if (IsChangeMaid(vo))
            DataPort.pet.AddKeyWord("maid", 1);

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    private bool IsChangeMaid(User_maid um)
    {
        // dicChange remembers the last level seen per id, and first sight counts as a change. For
        // example, levels 3, 3, 4 over three loads give true, false, true.
        if (!dicChange.ContainsKey(um.id))
        {
            dicChange.Add(um.id, um.lv);
            return true;
        }
        else
        {
            int newNum = um.lv;
            int oldNum = dicChange[um.id];
            if (oldNum != newNum)
            {
                dicChange[um.id] = newNum;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取所有的的小姐姐数据
    /// </summary>
    /// <returns></returns>
    public List<User_maid> GetDataAll()
    {
        // Returns a copy sorted by id ascending, so callers may reorder it without touching queue.
        List<User_maid> list = new List<User_maid>();
        for (int i = 0, n = queue.Count; i < n; i++)
        {
            list.Add(queue[i]);
        }

        list.Sort(delegate (User_maid a, User_maid b)
        {
            if (a.id > b.id)
            {
                return 1;
            }
            else if (a.id < b.id)
            {
                return -1;
            }
            return 0;
        });

        return list;
    }

    /// <summary>
    /// 获取小姐姐数据 通过配表id
    /// </summary>
    public User_maid GetDataBuyBaseID(int id)
    {
        // Matches the config id in baseData, not the maid's own id; the first match in queue order
        // wins.
        for (int i = 0, n = queue.Count; i < n; i++)
        {
            if (id == queue[i].baseData.id)
            {
                return queue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 设置上阵的小姐姐mid 获取小姐姐数据
    /// </summary>
    public User_maid GetCurrMaid()
    {
        // Returns the first maid with train set, or null.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].train)
            {
                return queue[i];
            }
        }

        return null;
    }

    // 获取可操作的的小姐姐数据
    public User_maid GetOutMaid()
    {
        // Prefers the first maid whose ET is above 0, then falls back to the first with train set,
        // and returns null if neither exists.
        for (int i = 0; i < queue.Count; i++)
        {
            //是否雇佣
            if (queue[i].ET > 0)
            {
                return queue[i];
            }
        }
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].train)
            {
                return queue[i];
            }
        }
        return null;
    }

    // 得到最好的来派遣
    public User_maid GetBestNew()
    {
        // For the first train maid, looks for an owned maid whose mid equals its config nextid,
        // scanning from the end so the last such entry wins. Without one it returns the train maid
        // itself. With no train maid at all it returns the first maid in queue, or null when queue
        // is empty.
        for (int i = 0; i < queue.Count; i++)
        {
            //上阵的
            if (queue[i].train)
            {
                //是否可以下一组
                if (queue[i].baseData.nextid != 0)
                {
                    //反取采用能显示的争夺
                    for (int j = queue.Count - 1; j >= 0; j--)
                    {
                        if (queue[j].mid == queue[i].baseData.nextid)
                        {
                            return queue[j];
                        }
                    }
                }
                return queue[i];
            }
        }
        if (queue.Count > 0)
            return queue[0];
        return null;
    }

    public List<Base_maidExp> ListBaseMaidExp
    {
        get
        {
            // Read from the base_maid_exp table on first use and kept for the object's lifetime.
            if (_listBaseMaidExp == null)
            {
                _listBaseMaidExp = DBManager.I.DBH.SelectDB<Base_maidExp>("base_maid_exp");
            }
            return _listBaseMaidExp;
        }
    }

    //上阵位置多属性
    public List<Base_maidExp> getAllProp(List<User_maid> list)
    {
        // Returns null for an empty list. For each maid it takes every config row with the same
        // mid and a level at or below the maid's, so a level 3 maid gets its rows for levels 1 to
        // 3. With several maids, rows already in the result are skipped by id, so shared rows
        // count once.
        List<Base_maidExp> result = null;
        string listStr = string.Empty;
        if (list.Count == 1)
        {
            result = ListBaseMaidExp.FindAll((d) =>
            {
                return (d.mid == list[0].mid && d.lv <= list[0].lv);
            });
        }
        else if (list.Count > 1)
        {
            result = new List<Base_maidExp>();
            for (int i = 0; i < list.Count; i++)
            {
                List<Base_maidExp> listSingle = ListBaseMaidExp.FindAll((d) =>
                {
                    return (d.mid == list[i].mid && d.lv <= list[i].lv);
                });
                if (listSingle != null && listSingle.Count > 0)
                {
                    for (int j = 0; j < listSingle.Count; j++)
                    {
                        if (result.Find((d) => { return d.id == listSingle[j].id; }) == null)
                        {
                            result.Add(listSingle[j]);
                        }
                    }
                }
            }
        }


        return result;
    }

    //雇佣小姐姐属性
    Property[] selfPro = null;
    public Property[] GetMaidProperty(List<User_maid> listMaid, bool IsPlayer)
    {
        // The player's array is cached until a maid load clears selfPro; calls for anyone else are
        // always recomputed and never cached.
        if (selfPro != null && IsPlayer)
        {
            return selfPro;
        }
        Property proRole = new Property();
        Property proPet = new Property();
        Property pro;
        List<Base_maidExp> listBaseExp = DataPort.maid.getAllProp(listMaid);
        if (listBaseExp != null)
        {
            foreach (Base_maidExp data in listBaseExp)
            {
                // Rows whose proRole or proPet is null or empty add nothing. Each non-empty JSON
                // string is parsed into a Property and added to the running total.
                if (data.proRole != null && data.proRole.Equals(string.Empty) == false)
                {
                    pro = new Property();
                    pro.InitValueFromJson(data.proRole);
                    proRole += pro;
                }
                if (data.proPet != null && data.proPet.Equals(string.Empty) == false)
                {
                    pro = new Property();
                    pro.InitValueFromJson(data.proPet);
                    proPet += pro;
                }
            }
        }
        // Index 0 holds the summed role bonus and index 1 the summed pet bonus.
        Property[] arrPro = new Property[2] { proRole, proPet };
        if (IsPlayer)
        {
            selfPro = arrPro;
        }

        return arrPro;
    }
    //玩家小姐姐属性
    private static Property _maidProperty = null;
    public Property maidProperty
    {
        #region
        get
        {
            // Without DataPort.maid, a new empty Property is returned each time and nothing is
            // cached.
            if (DataPort.maid == null)
            {
                return new Property();
            }

            if (_maidProperty == null)
            {
                _maidProperty = new Property();
                List<Base_maidExp> listBaseExp = DataPort.maid.getAllProp( queue);
            }
            return _maidProperty;
        }
        #endregion
    }

    /// <summary>
    /// 改变小姐姐永久属性 
    /// </summary>
    public static void UpdatePerminentProperty()
    {
        _maidProperty = null;
    }

    ////////////////////////雇佣返回/////////////////////////////////
    public string[] getAward(string award)
    {
        // Works on the parts ToArray yields for ','. With exactly three parts, the third is
        // returned as item, and itemCount starts at 1 when ToArray finds no '|' split in it. In
        // the loop, a part with '|' pieces adds its piece count to itemCount. Any other part whose
        // name before ':' is exactly gold or gift, with no '_', adds its number to that total. The
        // result holds gold, gift and itemCount as strings, followed by item.
        string[] strs = award.ToArray(',', true, true);
        int gold = 0;
        int gift = 0;
        int itemCount = 0;
        string item = string.Empty;
        if (strs.Length == 3)
        {
            string[] strs2 = strs[2].ToArray('|', true, true);
            if (strs2.Length == 1)
                itemCount = 1;
            item = strs[2];
        }
        for (int i = 0; i < strs.Length; i++)
        {
            string[] strs1 = strs[i].ToArray('|', true, true);
            if (strs1.Length > 1)
            {
                itemCount += strs1.Length;
            }
            else
            {
                string[] arrDouble = strs[i].ToArray(':', true, true);
                string[] names = arrDouble[0].ToArray('_', true, true);
                if (names.Length == 1)
                {
                    if (names[0].Equals("gold"))
                    {
                        gold += Convert.ToInt32(arrDouble[1]);
                    }
                    else if (names[0].Equals("gift"))
                    {
                        gift += Convert.ToInt32(arrDouble[1]);
                    }
                }
            }
        }
        return new string[] { gold.ToString(), gift.ToString(), itemCount.ToString(), item };
    }

    public void LoadLog(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserDataLog(jsonData[i]);
            }
        }
        else
        {
            AddUserDataLog(jsonData);
        }

        // Sorted by id descending and cut to the 50 highest ids, so a log of 53 entries keeps 50.
        this.queueLog.Sort(
            delegate (User_maidSnatchLog a, User_maidSnatchLog b)
            {
                if (a.id > b.id)
                {
                    return -1;
                }
                else if (a.id < b.id)
                {
                    return 1;
                }
                return 0;
            });

        if (queueLog.Count > 50)
        {
            queueLog.RemoveRange(50, queueLog.Count - 50);
        }
    }

    private void AddUserDataLog(JsonData jsonData)
    {
        bool isExists = false;
        //遍历是否已经存在了这一个日志了
        int id = (int)jsonData["id"];
        // An existing id is updated in place; setting i to n ends the loop after the first match.
        for (int i = 0, n = queueLog.Count; i < n; i++)
        {
            if (queueLog[i].id == id)
            {
                isExists = true;
                User_maidSnatchLog user_maidSnatchLog = queueLog[i];
                user_maidSnatchLog.setData(jsonData);
                i = n;
            }
        }
        if (isExists == false)
        {
            queueLog.Add(new User_maidSnatchLog(jsonData));
        }

    }

    /// <summary>
    /// 获取所有的的小姐姐日志数据
    /// </summary>
    /// <returns></returns>
    public List<User_maidSnatchLog> GetDataAllLog()
    {
        return queueLog;
    }
    /////////////////////////////////////雇佣小姐姐逻辑////////////////////////////////////////////

    public void LoadTravel(JsonData jsonData)
    {
        // The travel list is rebuilt from scratch on each load, so the id merge only collapses
        // duplicates within one payload; it is then sorted by id descending.
        queueTravel.Clear();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserDataTravel(jsonData[i]);
            }
        }
        else
        {
            AddUserDataTravel(jsonData);
        }

        queueTravel.Sort(
            delegate (User_maidTravel a, User_maidTravel b)
            {
                if (a.id > b.id)
                {
                    return -1;
                }
                else if (a.id < b.id)
                {
                    return 1;
                }
                return 0;
            });
    }

    public void deleteTravel(JsonData jsonData)
    {
        // Removes only the first entry with the given id; an unknown id leaves the list unchanged.
        int id = (int)jsonData["id"];
        for (int i = 0; i < queueTravel.Count; i++)
        {
            if (queueTravel[i].id == id)
            {
                queueTravel.RemoveAt(i);
                return;
            }
        }
    }

    private void AddUserDataTravel(JsonData jsonData)
    {
        bool isExists = false;
        //遍历是否已经存在了这一个日志了
        int id = (int)jsonData["id"];
        for (int i = 0, n = queueTravel.Count; i < n; i++)
        {
            if (queueTravel[i].id == id)
            {
                isExists = true;
                //重新赋值
                User_maidTravel user_maidTravel = queueTravel[i];
                user_maidTravel.setData(jsonData);
                i = n;
            }
        }
        if (isExists == false)
        {
            queueTravel.Add(new User_maidTravel(jsonData));
        }
    }

    //得到最小完成时间的小姐姐信息
    public User_maidTravel getOneSmallTravel() {
        // Returns the entry with the smallest num. The strict < keeps the earlier index on ties;
        // an empty list gives null.
        if (queueTravel.Count == 0) { return null; }
        int num = queueTravel[0].num;
        int index = 0;
        for (int i = 0; i < queueTravel.Count; i++) {
            if (queueTravel[i].num < num) {
                index = i;
                num = queueTravel[i].num;
            }
        }
        return queueTravel[index];
    }

    /// <summary>
    /// 得到完成多少个小姐姐的任务
    /// </summary>
    public int getNumTravelOver(int currNum) {
        int result = 0;
        for (int i = 0; i < queueTravel.Count; i++) {
            // Counts entries whose num is at or below currNum, so num 5 counts for currNum 5.
            if (queueTravel[i].num <= currNum) {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// 小姐姐雇佣的个数
    /// </summary>
    public int getNumTravel(User_maid vo) {
        List<User_maidTravel> lists = DataPort.maid.GetDataAllTravel();
        // While the trip runs, finished slots are (slot × max − remaining) / slot. With a 7200 s slot,
        // max 6 and 3600 s left: (43200 − 3600) / 7200 = 5.
        int diffTime = vo.ET - Singleton.Instance.curServerTime;
        int totalTime = TravelCostTime;
        int number = 0;
        if (diffTime > 0)
        {
            // The slot length follows TravelCostTime.
            number = (totalTime * DataPort.maid.travelMaxNum - diffTime) / totalTime;
        }
        else if (lists.Count > 0)
        {
            // Once the trip has ended, the full travelMaxNum is reported if any travel entry
            // exists; otherwise the result stays 0.
            number = travelMaxNum;
        }

        return number;
    }

    /// <summary>
    /// 获取所有的的小姐姐派遣数据
    /// </summary>
    /// <returns></returns>
    public List<User_maidTravel> GetDataAllTravel()
    {
        return queueTravel;
    }
    //////////////////////////////////添加好友///////////////////////////////
    public void LoadFriend(JsonData jsonData)
    {
        // The friend list is rebuilt on each load; the id merge below only collapses duplicates
        // within one payload.
        queueFriend.Clear();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserDataFriend(jsonData[i]);
            }
        }
        else
        {
            AddUserDataFriend(jsonData);
        }

    }

    public void AddUserDataFriend(JsonData jsonData)
    {
        bool isExists = false;
        //遍历是否已经存在了这一个日志了
        int id = (int)jsonData["id"];
        for (int i = 0, n = queueFriend.Count; i < n; i++)
        {
            if (queueFriend[i].id == id)
            {
                isExists = true;
                User_maid user_maid = queueFriend[i];
                user_maid.setData(jsonData);
                i = n;
            }
        }
        if (isExists == false)
        {
            queueFriend.Add(new User_maid(jsonData));
        }
    }

    public List<User_maid> getAllFirend()
    {
        return queueFriend;
    }
    ////////////////////////////用来显示小姐姐//////////////////////////////////
    // 获取所有的的小姐姐数据
    public List<User_maid> getAllUserMaids()
    {
        // Returns queue itself in arrival order, not a sorted copy as GetDataAll does, so changes
        // by the caller reach this port.
        return queue;
    }

    #region 小可爱相关
    /// <summary>
    /// 是否至少有一个小可爱
    /// </summary>
    /// <returns>The hass leact one maid.</returns>
    public bool IsHasLeastOneMaid()
    {
		var lists =  GetDataAll();
        // True when any owned maid is above level 0.
        int index = lists.FindIndex((d) => 
        {
            return d.lv > 0;
        });
        return index != -1;
    }
    /// <summary>
    /// 是否至少一个小可爱等级没有升满级
    /// </summary>
    /// <returns>The hass leact one can lv up maid.</returns>
    public bool IsHasLeasetOneCanLvUpMaid()
    {
		var lists = GetDataAll();
        // True when any maid's level is still below its config max.
        int index = lists.FindIndex((d)=> 
        {
            return d.baseData.max > d.lv;
        });
        return index != -1;
    }
    /// <summary>
    /// 是否是小可爱玩法时间
    /// </summary>
    /// <returns><c>true</c> if this instance is time can out; otherwise, <c>false</c>.</returns>
    public bool IsTimeCanOut()
    {
        Base_init baseInfo = DataPort.BaseInit;
        int nowTime = Singleton.Instance.curServerTime;
        int zeroTime = Singleton.Instance.dayZero;
        // Both bounds are offsets from dayZero and both are exclusive. With maidst 3600 and maidet
        // 7200, only times strictly between dayZero + 3600 and dayZero + 7200 return true.
        return nowTime < baseInfo.maidet + zeroTime 
            && nowTime > baseInfo.maidst + zeroTime;
    }
    #endregion
}
