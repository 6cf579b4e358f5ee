/*
 * Caches the player's activity state from server JSON: activity records, shop records, bank,
 * action data, plans and several base tables. Most load methods take an array or a single object
 * and merge by key, updating existing records in place so references held elsewhere keep current
 * data. LoadShopBase, LoadNewServerRank and LoadBasePlan instead rebuild their lists from scratch.
 * Some base tables are read lazily from the local database. tipRedPointForSum and GetActionStatus
 * combine cached user data, database rows and the current server time to decide whether something
 * is claimable.
 */
using GM;
using System;
using System.Collections.Generic;
using DB;
using M;
using UnityEngine;

public class Port_Activity
{
    /// <summary>
    /// Raised with null after each record merged by Load, so listeners must re-read the list
    /// instead of using the argument.
    /// </summary>
    public System.Action<User_activity> onValueChanged;
    /// <summary>
    /// Raised once with null at the end of LoadUserPlan, after the whole batch is merged.
    /// </summary>
    public System.Action<User_plan> onValueChangedUserPlan;

    //用户信息
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    //玩家数据列表
    private List<User_activity> queue = new List<User_activity>();

    //基础数据列表
    public List<Base_activity> baseActivList = new List<Base_activity>();
    
    //基础商店数据列表
    public List<Base_activityShop> baseActShop = new List<Base_activityShop>();
    //用户商店数据列表
    private Dictionary<int, User_activityShop> userActShop;

    //用户银行数据
    public User_activityBank userBank;
    //基础新服排行信息
    public List<Base_newranking> ListBaseNewranking = new List<Base_newranking>();
    
    //用户活动行动力
    public User_activityAction userActivityAction;
    //基础新服排榜奖励
    public List<Base_newranking_award> listBaseNewrankingAward;
    /// <summary>
    /// Reads every Base_newranking_award row from the local database on first access and caches it;
    /// a null result is queried again on the next access.
    /// </summary>
    public List<Base_newranking_award> ListBaseNewrankingAward
    {
        get
        {
            if (listBaseNewrankingAward == null)
            {
                listBaseNewrankingAward =
                    BaseISingleton<DBManager>.I.DBH.SelectDB<Base_newranking_award>("Base_newranking_award", "1");
            }

            return listBaseNewrankingAward;
        }
    }
    
    //玩家计划数据
    private Dictionary<int,User_plan> userPlan = new Dictionary<int, User_plan>();

    //新服天数
    private int _newActivDays = -1;
    
    //计划数据
    public List<Base_plan> listPlan = new List<Base_plan>();
    public int bankTime;

    //是否在签到活动中
    public bool inSignActivity;

    /// <summary>
    /// The head's talent field of act.getAffiche, set by the activity panel.
    /// </summary>
    public int talentIndex;

    /// <summary>
    /// Row id 8 of base_activity, loaded on the first GetActionStatus call with action data and
    /// reused afterward.
    /// </summary>
    private Base_activity baseAcitvity;

    public Port_Activity() { }

    ~Port_Activity()
    {
        onValueChanged = null;
    }

    public void LoadShopBase(LitJson.JsonData jsonData)
    {
        // The list is replaced on each call, so earlier shop base data is discarded; a non-array
        // payload leaves it empty.
        baseActShop = new List<Base_activityShop>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                baseActShop.Add(new Base_activityShop(jsonData[i]));
            }
        }

        // Orders by type, then by id within a type; e.g. (type 2, id 5), (1, 9), (1, 3) becomes
        // (1, 3), (1, 9), (2, 5).
        baseActShop.Sort((a, b) =>
        {
            int type = a.type.CompareTo(b.type);
            if (type == 0)
                type = a.id.CompareTo(b.id);
            return type;
        });
    }

    public void LoadActivityShop(LitJson.JsonData jsonData)
    {
        // The shop dictionary is only created here, so GetUserShop needs at least one
        // LoadActivityShop call first.
        if (userActShop == null)
        {
            userActShop = new Dictionary<int, User_activityShop>();
        }

        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserActShop(jsonData[i]);
            }
        }
        else
        {
            AddUserActShop(jsonData);
        }
    }

    public void LoadNewServerRank(LitJson.JsonData jsonData)
    {
        // Rebuilt on each call, then sorted by endtime ascending so the earliest-ending ranking
        // comes first.
        ListBaseNewranking = new List<Base_newranking>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                ListBaseNewranking.Add(new Base_newranking(jsonData[i]));
            }
        }
        else
        {
            ListBaseNewranking.Add(new Base_newranking(jsonData));
        }

        ListBaseNewranking.Sort((x, y) => x.endtime.CompareTo(y.endtime));
    }
    
    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }
    }

    /// <summary>
    /// The body of act.getAffiche, loaded as Load does.
    /// </summary>
    public void SetData(LitJson.JsonData jsonData)
    {
        Load(jsonData);
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        // keys maps an activity id to its index in queue; a new id is stored with queue.Count
        // before the append, so the index points at the new record.
        int key = (int) jsonData["id"];
        if (keys.ContainsKey(key))
        {
            User_activity activeData = queue[keys[key]];
            activeData.SetData(jsonData);
        }
        else
        {
            keys.Add(key, queue.Count);
            queue.Add(new User_activity(jsonData));
        }

        // Fires for updates and inserts alike, once per record.
        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    public void LoadBaseList(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddBaseList(jsonData[i]);
            }
        }
        else
        {
            AddBaseList(jsonData);
        }
    }

    private void AddBaseList(LitJson.JsonData jsonData)
    {
        int _id = (int) jsonData["id"];
        Base_activity bD = null;
        // The scan does not stop at a match, so with duplicate ids the last one is updated.
        for (int i = 0; i < baseActivList.Count; i++)
        {
            if (baseActivList[i].id == _id)
            {
                bD = baseActivList[i];
            }
        }

        if (bD != null)
        {
            bD.SetData(jsonData);
        }
        else
        {
            // A new base record is built empty and filled through SetData, the same path used for
            // updates.
            bD = new Base_activity();
            bD.SetData(jsonData);
            baseActivList.Add(bD);
        }
    }

    public void LoadUserBank(LitJson.JsonData jsonData)
    {
        // Created on first load and updated in place afterward.
        if (userBank == null)
        {
            userBank = new User_activityBank(jsonData);
        }
        else
        {
            userBank.SetData(jsonData);
        }
    }

    public void LoadUserPlan(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
               AddUserPlanData(jsonData[i]);
            }
        
        }
        else
        {
            AddUserPlanData(jsonData);
        }
        
        if (onValueChangedUserPlan != null)
        {
            onValueChangedUserPlan(null);
        }
    }

    /// <summary>
    /// Until this is called, newActivDays returns -1.
    /// </summary>
    public void setNewActivDays(int days)
    {
        _newActivDays = days;
    }

    public int newActivDays
    {
        get
        {
            return _newActivDays;
        }
    }

    public void LoadBasePlan(LitJson.JsonData jsonData)
    {
        // Rebuilt on every call, including from IsPlanOpen's server callback.
        listPlan = new List<Base_plan>();
        Base_plan basePlan;
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                basePlan = new Base_plan(jsonData[i]);
                listPlan.Add(basePlan);
            }
        }
        else
        {
            basePlan = new Base_plan(jsonData);
            listPlan.Add(basePlan);
        }
    }

    private void AddUserPlanData(LitJson.JsonData jsonData)
    {
        // Plans are keyed by pid; a repeated pid updates the existing User_plan.
        int pid = (int) jsonData["pid"];
        if (userPlan.ContainsKey(pid))
        {
            userPlan[pid].SetData(jsonData);
        }
        else
        {
            userPlan.Add(pid,new User_plan(jsonData));
        }
    }

    /// <summary>
    /// Returns null for a pid that was never loaded.
    /// </summary>
    public User_plan GetUserPlan(int pid)
    {
        if (userPlan.ContainsKey(pid))
            return userPlan[pid];
        return null;
    }
    
    public void LoadUserActivityAction(LitJson.JsonData jsonData)
    {
        if (userActivityAction == null)
        {
            userActivityAction = new User_activityAction(jsonData);
        }
        else
        {
            userActivityAction.SetData(jsonData);
        }
    }

    /// <summary>
    /// Returns the internal list itself rather than a copy.
    /// </summary>
    public List<User_activity> GetDataAll()
    {
        return queue;
    }

    /// <summary>
    /// Returns the first record whose aid is 1 when _isRecharg is true and 2 otherwise, or null if
    /// none is loaded.
    /// </summary>
    public User_activity GetDataBuyType(bool _isRecharg)
    {
        
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].aid == (_isRecharg?1:2))
            { 
                return queue[i];
            }
        }

        return null;
    }

    //判断这个累计红点是否显示
    public bool tipRedPointForSum(bool _isRecharg)
    {
        // Reads the base_activity row with the same id as GetDataBuyType uses; a missing row means
        // no red point.
        Base_activity baseAcitvity = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_activity>("base_activity", "id=" + (_isRecharg ? 1 : 2));
        if (baseAcitvity == null)
        {
            return false;
        }

        // The point shows only when time_show <= now <= time_close and time_s < now < time_e. E.g.
        // with time_s 100 and time_e 200 after changeTimer, a server time of 100 or 200 gives
        // false and 150 can give true.
        long timeS = baseAcitvity.changeTimer(baseAcitvity.time_show);
        long timeK = baseAcitvity.changeTimer(baseAcitvity.time_s);
        long timeE = baseAcitvity.changeTimer(baseAcitvity.time_e);
        long timeC = baseAcitvity.changeTimer(baseAcitvity.time_close);
        
        //活动时间不够
        if (Singleton.Instance.curServerTime < timeS || Singleton.Instance.curServerTime > timeC)
        {
            return false;
        }
        //准备时间和关闭时间内不显示
        if (Singleton.Instance.curServerTime <= timeK || Singleton.Instance.curServerTime >= timeE)
        {
            return false;
        }
        
        User_activity user_Activity = GetDataBuyType(_isRecharg);
        if (user_Activity == null)
            return false;
        // True when any tier not yet claimed has a threshold at or below the player's sum; e.g.
        // sum 300 with unclaimed tiers 100 and 500 returns true at tier 100.
        List<Base_activitySum> list = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_activitySum>("base_activity_sum", _isRecharg ? "aid=1" : "aid=2");
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i];
            // The player's activity record is known to be loaded here.
            if (!user_Activity.isGet(v.id))
            {
                if (user_Activity.sum >= v.sum)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks up by activity id through keys; an id that was never loaded throws
    /// KeyNotFoundException.
    /// </summary>
    public User_activity GetSection(int section)
    {
        return queue[keys[section]];
    }

    private void AddUserActShop(LitJson.JsonData jsonData)
    {
        int _id = (int) jsonData["id"];
        // Shop records are keyed by id, while GetUserShop searches by aid.
        if (userActShop.ContainsKey(_id))
        {
            User_activityShop activityShop = userActShop[_id];
            activityShop.SetData(jsonData);
        }
        else
        {
            User_activityShop activityShop = new User_activityShop(jsonData);
            userActShop[_id] = activityShop;
        }
    }

    /// <summary>
    /// Returns the first shop record with the given aid in dictionary enumeration order, or null.
    /// </summary>
    public User_activityShop GetUserShop(int aid)
    {
        foreach (var item in userActShop)
        {
            if (item.Value.aid == aid)
                return item.Value;
        }

        return null;
    }

    /// <summary>
    /// True when any bank status entry parses to 1; int.Parse throws on a non-numeric entry.
    /// </summary>
    public bool GetBankPrize()
    {
        if (userBank != null)
        {
            for (int i = 0, max = userBank.status.Length; i < max; i++)
            {
                if (int.Parse(userBank.status[i]) == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool GetActionStatus()
    {
        if (userActivityAction != null)
        {
            long serverStamp = Func.GetServerUnixTimestamp();
            int i, max = userActivityAction.status.Length;
            if (baseAcitvity == null)
            {
                baseAcitvity = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_activity>("base_activity", "id = 8");
            }

            // For each slot i, the timeS and timeE offsets under key i in the row's
            // propertyDataSeven are added to Func.GetServerUnixTimestamp(). The slot counts if
            // curServerTime lies strictly inside that window and its status is "0" or "3".
            for (i = 0; i < max; i++)
            {
                long timeS = int.Parse(baseAcitvity.propertyDataSeven[i + ""]["timeS"].ToString()) + serverStamp;
                long timeE = int.Parse(baseAcitvity.propertyDataSeven[i + ""]["timeE"].ToString()) + serverStamp;

                if (Singleton.Instance.curServerTime > timeS && Singleton.Instance.curServerTime < timeE)
                {
                    if (userActivityAction.status[i] == "0" || userActivityAction.status[i] == "3")
                    {
                        return true;
                    }
                }
            }
        }


        return false;
    }

    /// <summary>
    /// The result comes through OnAPIReturn from the server callback: 1 if any fetched plan of this
    /// type has time_s at or before the server time, otherwise -1. A response without list also
    /// gives -1.
    /// </summary>
    public void IsPlanOpen(int type, Action<int> OnAPIReturn)
    {
        SocketController.api("Plan.getData",new LitJson.JsonData(),d=>
        {
            if (d.Keys.Contains("list"))
            {
                LoadBasePlan(d["list"]);

                Base_plan bp = listPlan.Find(dd =>
                {
                    return dd.type == type && int.Parse(dd.time_s) <= Singleton.Instance.curServerTime;
                });

                if (bp!=null)
                {
                    OnAPIReturn(1);
                }
                else
                {
                    OnAPIReturn(-1);
                }
            }
            else
            {
                OnAPIReturn(-1);
            }
        },true);
    }
    
    /// <summary>
    /// Parses jd and forwards its openType to IsPlanOpen; without openType the callback gets -1 at
    /// once.
    /// </summary>
    public void IsOpen(string jd, Action<int> OnAPIReturn)
    {
        LitJson.JsonData _jd = LitJson.JsonMapper.ToObject(jd);
        if (_jd.Keys.Contains("openType"))
        {
            IsPlanOpen((int)_jd["openType"], OnAPIReturn);
        }
        else
        {
            OnAPIReturn(-1);
        }
    }
    
}
