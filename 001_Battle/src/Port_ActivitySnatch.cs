/*
 * Merges User_activitySnatch records from server JSON keyed by snid. Existing records are updated
 * in place; new ones are appended, and their index is kept in keys. onValueChanged fires once with
 * null after a whole batch, not per record.
 */
using System.Collections.Generic;
using UnityEngine;

public class Port_ActivitySnatch
{
    public System.Action<User_activitySnatch> onValueChanged;

    //玩家数据列表
    private List<User_activitySnatch> queue = new List<User_activitySnatch>();
    
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    public Port_ActivitySnatch() { }

    ~Port_ActivitySnatch()
    {
        onValueChanged = null;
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

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        // Keyed by snid. GetSection finds a record through the index map and GetDataBuyID by a
        // linear scan, both by snid.
        int key = (int)jsonData["snid"];
        User_activitySnatch activeData;
        if (keys.ContainsKey(key))
        {
            activeData = queue[keys[key]];
            activeData.SetData(jsonData);
        }
        else
        {
            keys.Add(key, queue.Count);
            queue.Add(new User_activitySnatch(jsonData));
        }
    }
    
    public List<User_activitySnatch> GetDataAll()
    {
        return queue;
    }
    
    public User_activitySnatch GetDataBuyID(int _id)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].snid == _id)
            {
                return queue[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Throws KeyNotFoundException for a snid that was never loaded.
    /// </summary>
    public User_activitySnatch GetSection(int section)
    {
        return queue[keys[section]];
    }
}
