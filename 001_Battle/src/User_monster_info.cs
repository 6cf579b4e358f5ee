/*
 * Per-user monster-mode counters read from JSON, such as stamina, refresh, copy and group-buy
 * counts. The object is only created from JSON, and SetData can be called again to update it.
 */
using System;
using LitJson;

public class User_monster_info
{
    public User_monster_info(JsonData data)
    {
        SetData(data);
    }

    /// <summary>
    /// id
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// userid
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 体力
    /// </summary>
    public int num { get; set; }

    /// <summary>
    /// 神殿神装刷新次数
    /// </summary>
    public int refreshNum { get; set; }

    /// <summary>
    /// 初级副本次数
    /// </summary>
    public int copyNum { get; set; }

    /// <summary>
    /// 使用时间
    /// </summary>
    public int ET { get; set; }

    /// <summary>
    /// 团购次数
    /// </summary>
    public int groupNum { get; set; }

    /// <summary>
    /// 葫芦刷新时间
    /// </summary>
    public int maxNum { get; set; }

    /// <summary>
    /// 数据初始化
    /// </summary>
    /// <param name="data"></param>
    public void SetData(JsonData data)
    {
        // Each key is optional. A field whose key is missing keeps its previous value, so one
        // object can take partial updates. The explicit cast expects an integer JSON value.
        if (data.Keys.Contains("id"))
        {
            id = (int)data["id"];
        }

        if (data.Keys.Contains("uid"))
        {
            uid = (int)data["uid"];
        }

        if (data.Keys.Contains("num"))
        {
            num = (int)data["num"];
        }

        if (data.Keys.Contains("refreshNum"))
        {
            refreshNum = (int)data["refreshNum"];
        }

        if (data.Keys.Contains("copyNum"))
        {
            copyNum = (int)data["copyNum"];
        }
        if (data.Keys.Contains("ET"))
        {
            ET = (int)data["ET"];
        }
        if (data.Keys.Contains("groupNum"))
        {
            groupNum = (int)data["groupNum"];
        }
        if (data.Keys.Contains("maxNum"))
        {
            maxNum = (int)data["maxNum"];
        }
    }
}
