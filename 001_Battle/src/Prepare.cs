/*
 * A counted cache of objects by key, aged over sessions bounded by OnceStart and OnceEnd. Each
 * entry starts with a countdown of max. At every OnceEnd, an entry not touched through Update in
 * that session loses one, and entries that reach zero are removed and returned. A session id drawn
 * at random in OnceStart marks which entries were touched.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗前的灌水图片等
/// </summary>
public class PrepareVo
{
    public PrepareVo(string name, object _data, int max)
    {
        key = name;
        data = _data;
        num = max;
    }

    public string key;
    public object data;
    int num;//当前剩余引用次数
    int lastId = -1;

    /// <summary>
    /// Marks the entry as used in session curId; repeated calls within one session change nothing.
    /// </summary>
    public void Add(int curId)
    {
        if (lastId == curId)
        {
            return;
        }
        lastId = curId;
    }

    /// <summary>
    /// Skips entries used in this session. Otherwise it counts down once and records the session,
    /// so a second Sub with the same id does nothing.
    /// </summary>
    public void Sub(int curId)
    {
        if (lastId == curId)
        {
            return;
        }
        --num;
        lastId = curId;
    }

    public bool canRemove { get { return num <= 0; } }
}

public class Prepare
{
    Dictionary<string, PrepareVo> listData;
    int curId;
    bool isOnceStart;
    int max = 3;
    List<string> _keyRemove = new List<string>();

    public Prepare(int _max)
    {
        max = _max;
        listData = new Dictionary<string, PrepareVo>();
    }

    public void OnceStart()
    {
        if (!isOnceStart)
        {
            isOnceStart = true;
            curId = Random.Range(0, 1000000);
        }
    }

    public bool Exist(string key)
    {
        return listData.ContainsKey(key);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so callers check Exist first or use
    /// JudgeAddUpdate. A fresh entry is not marked for the current session, so it loses one at the
    /// next OnceEnd.
    /// </summary>
    public void Add(string key, object obj)
    {
        PrepareVo vo = new PrepareVo(key, obj, max);
        listData.Add(key, vo);
    }

    public void JudgeAddUpdate(string key, object obj)
    {
        if (Exist(key))
        {
            Update(key);
            return;
        }

        Add(key, obj);
    }

    public void Update(string key)
    {
        listData[key].Add(curId);
    }

    /// <summary>
    /// Returns null when no session is open. Keys are collected first and removed after the loop
    /// because the dictionary cannot change while it is being enumerated.
    /// </summary>
    public List<PrepareVo> OnceEnd()
    {
        if (!isOnceStart)
        {
            return null;
        }
        List<PrepareVo> returnData = new List<PrepareVo>();
        isOnceStart = false;
        _keyRemove.Clear();

        foreach (var data in listData)
        {
            data.Value.Sub(curId);
            if (data.Value.canRemove)
            {
                _keyRemove.Add(data.Key);
                returnData.Add(data.Value);
            }
        }

        for (int i = 0, max = _keyRemove.Count; i < max; ++i)
        {
            listData.Remove(_keyRemove[i]);
        }

        return returnData;
    }
}
