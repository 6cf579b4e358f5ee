/*
 * Keeps two capped logs of snatch entries from server JSON: Load fills the general log and LoadMy
 * the player's own. Each merge matches by id, then sorts the log newest id first and trims it to
 * ten entries. Both loads raise the same onValueChanged with null once per batch, so a listener
 * cannot tell which log changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Port_ActivitySnatchLog

{
    public System.Action<User_activitySnatchLog> onValueChanged;

    //玩家数据列表
    private List<User_activitySnatchLog> queue = new List<User_activitySnatchLog>();
    
    //个人数据列表
    private List<User_activitySnatchLog> queueMy = new List<User_activitySnatchLog>();

    public Port_ActivitySnatchLog() { }

    ~Port_ActivitySnatchLog()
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
    
    public void LoadMy(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDataMy(jsonData[i]);
            }
        }
        else
        {
            AddUserDataMy(jsonData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        // Finds the last index whose id matches; -1 means the entry is new.
        int index = -1;
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].id == (int) jsonData["id"])
                index = i;
        }
        if (index != -1)
        {
            queue[index].SetData(jsonData);
        }
        else
        {
            queue.Add(new User_activitySnatchLog(jsonData));
        }

        // Sorts by id descending so the highest id comes first; e.g. ids 3, 9, 5 become 9, 5, 3.
        queue.Sort((a, b) =>
        {
            if (a.id > b.id)
            {
                return -1;
            }
            else if (a.id < b.id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        // Keeps only the ten highest ids. With 12 entries, RemoveRange(10, 2) drops the two
        // lowest, so an older entry added to a full log is dropped at once.
        if (queue.Count > 10)
        {
            queue.RemoveRange(10, queue.Count - 10);
        }

    }

    /// <summary>
    /// Same merge, sort and trim as AddUserData, applied to queueMy.
    /// </summary>
    private void AddUserDataMy(LitJson.JsonData jsonData)
    {
        int index = -1;
        for (int i = 0; i < queueMy.Count; i++)
        {
            if (queueMy[i].id == (int) jsonData["id"])
                index = i;
        }
        if (index != -1)
        {
            queueMy[index].SetData(jsonData);
        }
        else
        {
            queueMy.Add(new User_activitySnatchLog(jsonData));
        }

        queueMy.Sort((a, b) =>
        {
            if (a.id > b.id)
            {
                return -1;
            }
            else if (a.id < b.id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        if (queueMy.Count > 10)
        {
            queueMy.RemoveRange(10, queueMy.Count - 10);
        }
    }

    /// <summary>
    /// Returns the internal list, already sorted and capped.
    /// </summary>
    public List<User_activitySnatchLog> GetDataAll()
    {
        return queue;
    }
    
    public List<User_activitySnatchLog> GetDataMy()
    {
        return queueMy;
    }
}
