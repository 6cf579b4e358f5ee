/*
 * Caches two features from server JSON: day-keyed User_activity_7th records and uid-keyed peak
 * athletic rankings, plus the player's own ranking. Day records sit in a dictionary and a list
 * that share the same objects. Peak records are found through a uid-to-index map. Both merge paths
 * update in place on a repeated key and raise onValueChanged with null after every record. The
 * base tables for both features are read lazily from the local database.
 */
using GM;
using System.Collections.Generic;
using DB;
using M;
using UnityEngine;
using LitJson;

public class Port_ActivityCrazy
{
    /// <summary>
    /// Raised with null for both day and peak updates, so a listener cannot tell which data
    /// changed.
    /// </summary>
    public System.Action<User_activity_7th> onValueChanged;

    //用户信息
    private Dictionary<int, User_activity_7th> keys = new Dictionary<int, User_activity_7th>();

    //玩家数据列表
    private List<User_activity_7th> queue = new List<User_activity_7th>();

    //基础数据列表
    private List<Base_activity_7th> listBaseActivity7th;

    //基础巅峰数据列表
    private List<Base_peak_athletic> listBasePeakAthletic;

    //巅峰玩家关键字
    private Dictionary<int, int> keysPeak = new Dictionary<int, int>();

    //巅峰玩家列表
    private List<User_peak_athletic> queuePeak = new List<User_peak_athletic>();

    //巅峰玩家我的数据
    private User_peak_athletic myRank = new User_peak_athletic();

    public Port_ActivityCrazy() { }

    ~Port_ActivityCrazy()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// Loads all base_activity_7th rows on first access and keeps them.
    /// </summary>
    public List<Base_activity_7th> ListBaseActivity7th
    {
        get
        {
            if (listBaseActivity7th == null)
            {
                listBaseActivity7th = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_activity_7th>("base_activity_7th", "1");
            }

            return listBaseActivity7th;
        }
    }

    public List<Base_peak_athletic> ListBasePeakAthletic
    {
        get
        {
            if (listBasePeakAthletic == null)
            {
                listBasePeakAthletic =
                    BaseISingleton<DBManager>.I.DBH.SelectDB<Base_peak_athletic>("base_peak_athletic", "1");
            }

            return listBasePeakAthletic;
        }
    }

    public void Load7th(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData7th(jsonData[i]);
            }
        }
        else
        {
            AddUserData7th(jsonData);
        }
    }

    private void AddUserData7th(LitJson.JsonData jsonData)
    {
        // Keyed by day; keys and queue hold the same instance, so an update made through keys is
        // visible in queue.
        int key = (int) jsonData["day"];
        if (keys.ContainsKey(key))
        {
            User_activity_7th activeData = keys[key];
            activeData.SetData(jsonData);
        }
        else
        {
            User_activity_7th activeData = new User_activity_7th(jsonData);
            keys.Add(key, activeData);
            queue.Add(activeData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    /// <summary>
    /// Either part may be missing. meData updates the myRank instance created with this object, so
    /// GetMyUserPeak does not return null.
    /// </summary>
    public void LoadPAData(LitJson.JsonData data)
    {
        if (data.Contains("otherData"))
        {
            LoadPeak(data["otherData"]);
        }

        if (data.Contains("meData"))
        {
            myRank.SetData(data["meData"]);
        }
    }

    public void LoadPeak(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDataPeak(jsonData[i]);
            }
        }
        else
        {
            AddUserDataPeak(jsonData);
        }
    }

    private void AddUserDataPeak(LitJson.JsonData jsonData)
    {
        // A new uid is indexed at queue.Count before appending, and entries are not removed, so
        // stored indices stay valid.
        int key = (int) jsonData["uid"];
        if (keysPeak.ContainsKey(key))
        {
            User_peak_athletic activeData = queuePeak[keysPeak[key]];
            activeData.SetData(jsonData);
        }
        else
        {
            keysPeak.Add(key, queuePeak.Count);
            queuePeak.Add(new User_peak_athletic(jsonData));
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    public List<User_activity_7th> GetListUserActivity7th()
    {
        return queue;
    }

    /// <summary>
    /// Peak records are kept in arrival order; no sorting by rank is done here.
    /// </summary>
    public List<User_peak_athletic> GetListUserPeak()
    {
        return queuePeak;
    }

    public User_peak_athletic GetMyUserPeak()
    {
        return myRank;
    }
}
