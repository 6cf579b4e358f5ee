/*
 * Stores User_gold_pointing records keyed by each JSON entry's "id", loading either a single
 * object or an array. Every added or updated entry raises onValueChanged with the current record
 * count. Starting empty, an array of three new entries fires three times, with counts 1, 2 and 3.
 * Destroy and the finalizer both drop all subscribers.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;

/// <summary>
//  金指
/// </summary>
public class GoldPointingPort:IPort
{
    Dictionary<int, User_gold_pointing> queue = new Dictionary<int, User_gold_pointing>();

    public event Action<int> onValueChanged;

    public GoldPointingPort()
    {
    }

    ~GoldPointingPort()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (var i = 0; i < jsonData.Count; i++)
            {
                AddUserGoldPointing(jsonData[i]);
            }
        }
        else
        {
            AddUserGoldPointing(jsonData);
        }
    }

    void AddUserGoldPointing(JsonData jsonData)
    {
        int id = (int)jsonData["id"];
        if (queue.ContainsKey(id))
        {
            var o = queue[id];
            o.SetData(jsonData);
        }
        else
        {
            queue.Add(id, new User_gold_pointing(jsonData));
        }

        if (onValueChanged != null)
            onValueChanged(queue.Count);
    }

    /// <summary>
    /// Copies the values into a new list, so callers can change the list without touching the
    /// dictionary.
    /// </summary>
    public List<User_gold_pointing> GetAllUserGoldPoint()
    {
        List<User_gold_pointing> ls = new List<User_gold_pointing>();
        foreach (var po in queue.Values)
        {
            ls.Add(po);
        }
        return ls;
    }
    public void Destroy()
    {
        onValueChanged = null;
    }
}
