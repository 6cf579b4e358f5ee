/*
 * Holds the manito data: a static base table read from the DB on the first getBaseDataFirst call
 * and kept for later calls, plus the player's own record and the statue list built from server
 * JSON, each with a change callback.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using DB;

public class Manito_port : MonoBehaviour
{
    /// <summary>
    /// 数据库数据
    /// </summary>
    public static List<Base_guild_manito> baseData;
    /// <summary>
    /// 类型
    /// </summary>
    public Action<User_guild_manito> onValueChanged;
    /// <summary>
    /// 玩家的次数记录
    /// </summary>
    public User_guild_manito userData;
    public Action<List<User_guild_manito>> onValueChangedList;
    public List<User_guild_manito> listData;

    /// <summary>
    /// 获取基础数据值
    /// </summary>
    public static string getBaseDataFirst(string type)
    {
        string value = string.Empty;
        if (baseData == null)
        {
            baseData = DBManager.I.DBH.SelectDB<Base_guild_manito>("base_guild_manito", string.Empty, string.Empty);
        }
        // Returns the value of the first row whose type matches; with no match the result is
        // string.Empty.
        for (int i = 0; i < baseData.Count; i++)
        {
            if (baseData[i].type == type)
            {
                value = baseData[i].value;
                break;
            }
        }
        return value;
    }

    /// <summary>
    /// 加载个人参拜数据
    /// </summary>
    public void LoadManitoUser(JsonData jsonData)
    {
        // The existing object is updated in place, so a reference to it held elsewhere, such as
        // first_manito, sees the new values.
        if (userData != null)
        {
            userData.SetData(jsonData);
        }
        else
        {
            userData = new User_guild_manito(jsonData);
        }
        if (onValueChanged != null)
        {
            onValueChanged(userData);
        }
    }
    /// <summary>
    /// 加载列表数据
    /// </summary>
    public void LoadManitoList(JsonData jsonData)
    {
        if (listData == null)
        {
            listData = new List<User_guild_manito>();
        }
        // The same list instance is cleared and rebuilt in JSON order, so holders of the reference
        // see the new contents.
        listData.Clear();
        for (int i = 0; i < jsonData.Count; i++)
        {
            User_guild_manito u = new User_guild_manito();
            u.SetData(jsonData[i]);
            listData.Add(u);
        }
        if (onValueChangedList != null)
        {
            onValueChangedList(listData);
        }
    }

    /// <summary>
    /// Clears only per-instance state; the static baseData stays cached.
    /// </summary>
    public void Destory()
    {
        userData = null;
        onValueChanged = null;
        if (listData != null)
        {
            listData.Clear();
        }
        listData = null;
        onValueChangedList = null;
    }
}
