/*
 * Groups activity time windows by activity type. User_copyActivity_showGroup wraps each JSON entry
 * passed to AddData in a User_copyActivity_show and keeps it in listShowGroup until Clear. Each
 * show entry copies type, st and et only for keys that are present.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class User_copyActivity_showGroup
{//玩家活动时间区间Group
    public List<User_copyActivity_show> listShowGroup = new List<User_copyActivity_show>();

    public User_copyActivity_showGroup()
    { }
    /// <summary>
    /// 活动类型
    /// </summary>
    public int type { get; set; }
    public void AddData(JsonData jd)
    {
        // Appended with no duplicate check, so adding the same data twice stores two entries; the
        // group's own type is not set here.
        listShowGroup.Add(new User_copyActivity_show(jd));
    }

    public void Clear()
    {
        listShowGroup.Clear();
    }
}
public class User_copyActivity_show
{
    public User_copyActivity_show() { }
    public User_copyActivity_show(JsonData jd) { SetData(jd); }

    public int type { get; set; }
    public int st { get; set; }
    public int et { get; set; }

    public void SetData(JsonData jd) {
        if (jd.Keys.Contains("type"))
        {
            type = (int)jd["type"];
        }
        if (jd.Keys.Contains("st"))
        {
            st = (int)jd["st"];
        }
        if (jd.Keys.Contains("et"))
        {
            et = (int)jd["et"];
        }
    }
}
