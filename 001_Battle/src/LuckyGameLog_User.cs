/*
 * Keeps lucky-game log entries in two groups, the user's own (MY) and the shared feed (ALL), each
 * keyed by the entry's pid and holding a list of User_wheel_log. InsertData accepts one JSON entry
 * or an array and routes each entry by comparing its uid with the current user and by whether its
 * type is 2 or 3. It then re-sorts every list newest first, trimming MY lists to 30 and ALL lists
 * to 20. Load and LoadSpecialLog feed data without raising OnInsertData. A direct InsertData call
 * raises it with award records, which are collected only from array input with ltype ALL.
 * GetListUserLog creates missing groups and lists on demand.
 */
using System;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class Port_LuckyGameLog : IPort
{
    public User_wheel_log specialLog;
	/// <summary>
	/// The outer key is the log group; the inner key is the pid read from each entry.
	/// </summary>
	public Dictionary<LuckGameLogType, Dictionary<int, List<User_wheel_log>>> dictLog = new Dictionary<LuckGameLogType, Dictionary<int, List<User_wheel_log>>>();
	/// <summary>
	/// Receives the award records found by InsertData, but only when needAction is true.
	/// </summary>
	public Action<List<GetLuckyGameAwardsVo>> OnInsertData;

    public Port_LuckyGameLog()
    {
        // Both groups exist from construction. ClearData removes them, and GetListUserLog adds
        // them back when next asked.
        dictLog.Add(LuckGameLogType.MY, new Dictionary<int, List<User_wheel_log>>());
        dictLog.Add(LuckGameLogType.ALL, new Dictionary<int, List<User_wheel_log>>());
    }

    public void Destroy()
    {
        // Destroy ends the object's use: dictLog is null afterwards, so nothing else may be called
        // on it.
        OnInsertData = null;
        ClearData();
        dictLog = null;
    }

    public void ClearData()
    {
        // Empties each list, then each inner dictionary, then the outer one, including the MY and
        // ALL keys added by the constructor.
        foreach (Dictionary<int, List<User_wheel_log>> dict in dictLog.Values)
        {
            foreach (List<User_wheel_log> data in dict.Values)
            {
                if(data!=null)
                data.Clear();
            }
			dict.Clear();
        }
        dictLog.Clear();
    }

    public void LoadSpecialLog(JsonData data)
    {
        // Loads into the ALL group without raising OnInsertData. Only type 2 and 3 entries are
        // kept there, while the user's own entries also go to MY whatever their type.
        this.InsertData(data, false, LuckGameLogType.ALL);
    }

    public void Load(JsonData data, LuckGameLogType type = LuckGameLogType.MY)
    {
        // Same path as LoadSpecialLog, but the group defaults to MY, where only entries carrying
        // the current user's uid are stored.
        this.InsertData(data, false, type);
    }

    public void InsertData(JsonData jsonData, bool needAction = true ,LuckGameLogType ltype = LuckGameLogType.MY)
    {
        // An entry goes to MY only when its uid equals this logged-in uid.
        int uid = DataPort.user.GetUser().uid;
        int type;
        int uidFromData;
        List<GetLuckyGameAwardsVo> AwardsGetList = new List<GetLuckyGameAwardsVo>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                type = (int)jsonData[i]["type"];
                uidFromData = (int)jsonData[i]["uid"];
                // Types 2 and 3 are the only ones copied to ALL, and only when ltype is ALL.
                bool isAwards = type == 2 || type == 3;
              
                if (uidFromData == uid)
                {
                    // The user's own entries are appended to MY. An own type 2 or 3 entry under
                    // ltype ALL is stored in both groups.
                    this.AddUserData(jsonData[i],LuckGameLogType.MY);
                    if (isAwards && ltype == LuckGameLogType.ALL)
                    {
                        this.AddUserData(jsonData[i], LuckGameLogType.ALL,1);
                        // Each array entry copied to ALL also becomes an award record of its name
                        // and content for OnInsertData.
                        GetLuckyGameAwardsVo awards = new GetLuckyGameAwardsVo();
                        awards.name = (string)jsonData[i]["name"];
                        awards.data = (string)jsonData[i]["content"];
                        AwardsGetList.Add(awards);

                    }

                }
                else
                {
                    if(isAwards && ltype == LuckGameLogType.ALL)
                    {
                        this.AddUserData(jsonData[i], LuckGameLogType.ALL,1);
                        GetLuckyGameAwardsVo awards = new GetLuckyGameAwardsVo();
                        awards.name = (string)jsonData[i]["name"];
                        awards.data = (string)jsonData[i]["content"];
                        AwardsGetList.Add(awards);
                    }
                }
            }
        }
        else
        {
            // A single object is routed the same way but adds nothing to the award list, so
            // OnInsertData receives an empty list for it.
            type = (int)jsonData["type"];
            uidFromData = (int)jsonData["uid"];
            bool isAwards = type == 2 || type == 3;
            if (uidFromData == uid)
            {
                this.AddUserData(jsonData, LuckGameLogType.MY);
                if (isAwards && ltype == LuckGameLogType.ALL)
                {
                    this.AddUserData(jsonData, LuckGameLogType.ALL);

                }
            }
            else
            {
                if (isAwards && ltype == LuckGameLogType.ALL)
                {
                    this.AddUserData(jsonData, LuckGameLogType.ALL);
                }
            }
        }
      

        // Every list in both groups is sorted and trimmed, not only the lists just touched. For
        // example, a MY list of 35 entries keeps its 30 newest.
        foreach (LuckGameLogType logType in dictLog.Keys)
        {
            Dictionary<int, List<User_wheel_log>> dict = dictLog[logType];
            foreach (int key in dict.Keys)
            {
                this.sortData(key,logType);
            }
        }
      
        // The award list is a fresh local each call; it is cleared when the callback is skipped.
        if (OnInsertData != null && needAction == true)
        {
            OnInsertData(AwardsGetList);
        }
        else
        {
            AwardsGetList.Clear();
        }
        
    }

   

    /// <summary>
    /// inputType 1 appends, and any other value puts the entry first; the later time sort decides
    /// the final order either way.
    /// </summary>
    private void AddUserData(JsonData jsonData,LuckGameLogType type = LuckGameLogType.MY,int inputType = 1)
    {
        // pid selects the list inside the group, and the list is created if missing.
        int pid = (int)jsonData["pid"];
        List<User_wheel_log> list = GetListUserLog(pid,type);
        User_wheel_log item = new User_wheel_log(jsonData);
        if (inputType == 1)
        {
            list.Add(item);
        }
        else
        {
            list.Insert(0, item);
        }

    }

    private void sortData(int pid, LuckGameLogType type = LuckGameLogType.MY)
    {
        List<User_wheel_log> list = GetListUserLog(pid, type);
        // Comparing y to x gives descending time, so the newest entry comes first.
        list.Sort(
          delegate(User_wheel_log x, User_wheel_log y)
          {
              return y.time.CompareTo(x.time);
          });

        // The cap is 30 for MY and 20 for ALL; any other group keeps the default of 30.
        int num = 30;

        switch(type)
        {
            case LuckGameLogType.MY:
                num = 30;
                break;
            case LuckGameLogType.ALL:
                num = 20;
                break;
        }

        if (list.Count > num)
        {
            int all = list.Count;
            // Drops the oldest tail. With 25 entries in ALL, RemoveRange(20, 5) removes positions
            // 20 to 24.
            list.RemoveRange(num, all - num);
        }
    }

    public List<User_wheel_log> GetListUserLog(int pid, LuckGameLogType type = LuckGameLogType.MY)
    {
        // Re-creates a group that ClearData removed.
        if (!dictLog.ContainsKey(type))
        {
            dictLog.Add(type, new Dictionary<int, List<User_wheel_log>>());
        }

        List<User_wheel_log> list;
        if (dictLog[type].ContainsKey(pid))
            list = dictLog[type][pid];
        else
        {
            dictLog[type].Add(pid, new List<User_wheel_log>());
            list = dictLog[type][pid];
        }
        return list;
    }
}

/// <summary>
/// Award record built from an entry's name and content fields and handed to OnInsertData.
/// </summary>
public class GetLuckyGameAwardsVo
{
    public string name;
    public string data;
}
