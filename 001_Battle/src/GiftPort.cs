/*
 * Keeps a per-user table of User_gift records keyed by the integer "iid" of each JSON entry. Load
 * takes either one object or an array and routes each entry through AddUserAchieve, which updates
 * a known record in place or inserts a new one. Only updates to existing records raise
 * onValueChanged. Lookups return null for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DB;
using M;
using System.Resources;
using SimpleSQL;
using LitJson;


public class GiftPort
{
    /// <summary>
    /// Maps iid to its record; nothing here ever removes an entry.
    /// </summary>
    Dictionary<int, User_gift> queue = new Dictionary<int, User_gift>();
    public event Action<User_gift> onValueChanged;
    public GiftPort()
    {
    }

    ~GiftPort()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (var i = 0; i < jsonData.Count; i++)
            {
                AddUserAchieve(jsonData[i]);
            }
        }
        else
        {
            AddUserAchieve(jsonData);
        }
    }

    void AddUserAchieve(JsonData jsonData)
    {
        int iid = (int)jsonData["iid"];
        if (queue.ContainsKey(iid))
        {
            var o = queue[iid];
            o.SetData(jsonData);
            if (onValueChanged != null)
            {
                onValueChanged(o);
            }
        }
        else
        {
            queue.Add(iid, new User_gift(jsonData));
        }
    }

    public User_gift GetUserAchieve(int id)
    {
        if (queue.ContainsKey(id))
        {
            return queue[id];
        }
        return null;
    }
    /// <summary>
    /// Returns the live dictionary itself, so changes made by a caller act on this port's data
    /// directly.
    /// </summary>
    public Dictionary<int, User_gift> GetUserAchieves()
    {
        return queue;
    }

}
