/*
 * Merges User_activityTreasure records from server JSON by id and drives a global countdown from
 * the first record's ETNow. After each merged record the timer is registered again under the key
 * activityTreasure. Its callback writes the remaining time back into queue[0]. GetUserOne removes
 * records not owned by the current user and keeps keys in step through RemoveKeyAt.
 */
using System.Collections.Generic;
using UnityEngine;

public class Port_ActivityTreasure
{
    public System.Action<User_activityTreasure> onValueChanged;

    //玩家数据列表
    private List<User_activityTreasure> queue = new List<User_activityTreasure>();
    
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    public Port_ActivityTreasure() { }

    ~Port_ActivityTreasure()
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
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        int key = (int)jsonData["id"];
        User_activityTreasure activeData;
        if (keys.ContainsKey(key))
        {
            activeData = queue[keys[key]];
            activeData.SetData(jsonData);
        }
        else
        {
            keys.Add(key, queue.Count);
            queue.Add(new User_activityTreasure(jsonData));
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
        // Registered after every record, so the countdown follows whichever record is first at
        // that moment.
        if (queue.Count > 0)
            Singleton.Instance.globalTimer.AddTimer("activityTreasure", queue[0].ETNow, SingleCountDown);
    }

    private void SingleCountDown(float obj, string key)
    {
        // The timer writes the remaining time back truncated to whole units, while a first record
        // is present (GetUserOne may have removed them all).
        if (queue.Count > 0)
            queue[0].ETNow = (int)obj;
    }

    /// <summary>
    /// Drops the key mapped to the removed index and shifts every larger index down by one; e.g.
    /// removing index 1 from {a:0, b:1, c:2} leaves {a:0, c:1}. The keys are copied first because
    /// entries change during the loop.
    /// </summary>
    private void RemoveKeyAt(int index)
    {
        List<int> ids = new List<int>(keys.Keys);
        foreach (int id in ids)
        {
            if (keys[id] == index)
                keys.Remove(id);
            else if (keys[id] > index)
                keys[id] = keys[id] - 1;
        }
    }

    public List<User_activityTreasure> GetDataAll()
    {
        return queue;
    }

    /// <summary>
    /// 删除非当前玩家的数据，返回剩下的第一条
    /// </summary>
    /// <returns></returns>
    public User_activityTreasure GetUserOne()
    {
        // i is decremented after a removal so the record shifted into slot i is checked too.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].uid != DataPort.user.data.uid)
            {
                queue.RemoveAt(i);
                RemoveKeyAt(i);
                i--;
            }
        }
        if (queue.Count == 0)
            return null;
        return queue[0];
    }
    
    public User_activityTreasure GetSection(int section)
    {
        return queue[keys[section]];
    }
}
