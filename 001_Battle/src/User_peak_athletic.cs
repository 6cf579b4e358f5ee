/*
 * One opponent entry for the peak arena, read from a JSON object in which every key is optional.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// 巅峰竞技场对手
/// </summary>
public class User_peak_athletic
{
    /// <summary>
    /// Leaves every property at its default until SetData is called.
    /// </summary>
    public User_peak_athletic()
    {
    }

    public User_peak_athletic(JsonData data)
    {
        SetData(data);
    }
    /// <summary>
    /// 数据ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 玩家排名
    /// </summary>
    public int rank { get; set; }

    /// <summary>
    /// 玩家等级
    /// </summary>
    public int lv { get; set; }

    /// <summary>
    /// 玩家名称
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 玩家战斗力
    /// </summary>
    public string fight { get; set; }

    public void SetData(JsonData data){

        // Missing keys leave the current values; id, uid, rank and lv use explicit integer casts.
        if (((IDictionary)data).Contains("id"))
        {
            id = (int)data["id"];
        }

        if (((IDictionary)data).Contains("uid"))
        {
            uid = (int)data["uid"];
        }

        if (((IDictionary)data).Contains("rank"))
        {
            rank = (int)data["rank"];
        }

        if (((IDictionary)data).Contains("lv"))
        {
            lv = (int)data["lv"];
        }

        if (((IDictionary)data).Contains("name"))
        {
            // name and fight are taken through ToString, so a numeric fight value is stored as its
            // text.
            name = (data["name"]).ToString();
        }

        if (((IDictionary)data).Contains("fight"))
        {
            fight = (data["fight"]).ToString();
        }
    }
}
