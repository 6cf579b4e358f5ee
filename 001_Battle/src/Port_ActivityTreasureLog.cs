/*
 * Holds at most one User_activityTreasureLog: the first loaded object creates it, and every later
 * object overwrites it through SetData. onValueChanged receives that single record after each
 * element.
 */
using System.Collections.Generic;
using UnityEngine;

public class Port_ActivityTreasureLog
{
    public System.Action<User_activityTreasureLog> onValueChanged;

    //玩家数据列表
    private List<User_activityTreasureLog> queue = new List<User_activityTreasureLog>();
    
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    public Port_ActivityTreasureLog() { }

    ~Port_ActivityTreasureLog()
    {
        onValueChanged = null;
    }

    public void Load(LitJson.JsonData jsonData)
    {
        // A null payload is ignored and no event is raised.
        if (jsonData == null)
            return;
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
        // Only queue[0] is used, so an array of n elements leaves one record holding the last
        // element's data.
        if (queue.Count == 0)
        {
            User_activityTreasureLog user_ActivityTreasureLog = new User_activityTreasureLog(jsonData);
            queue.Add(new User_activityTreasureLog(jsonData));
        }
        else
            queue[0].SetData(jsonData);

        if (onValueChanged != null)
        {
            onValueChanged(queue[0]);
        }
    }
    
    public List<User_activityTreasureLog> GetDataAll()
    {
        return queue;
    }
    
    public User_activityTreasureLog GetSection(int section)
    {
        return queue[keys[section]];
    }
}
