/*
 * A user's ranking reward record. SetData copies the optional keys, and GetStatus reads one claim
 * status from the comma-separated status text.
 */
using System;
using LitJson;

public class User_newRank
{
    public int id;
    public int uid;
    /// <summary>
    /// 日期格式Ymd
    /// </summary>
    public int datetime;
    /// <summary>
    /// {person,3,100:team,3,100} person[类型],榜单名次,奖励类型,奖励数量
    /// </summary>
    public string type = string.Empty;
    /// <summary>
    /// {0,1,0,0,1,0,0,0,2,2}
    /// </summary>
    public string status = string.Empty;

    public User_newRank() { }

    public User_newRank(JsonData jdata)
    {
        SetData(jdata);
    }

    public void SetData(JsonData jdata)
    {
        // Absent keys keep the current values, including the empty-string defaults of type and
        // status.
        if (jdata.Keys.Contains("id"))
        {
            id = (int)jdata["id"];
        }

        if (jdata.Keys.Contains("uid"))
        {
            uid = (int)jdata["uid"];
        }

        if (jdata.Keys.Contains("type"))
        {
            type = (string)jdata["type"];
        }

        if (jdata.Keys.Contains("status"))
        {
            status = (string)jdata["status"];
        }

        if (jdata.Keys.Contains("datetime"))
        {
            datetime = (int)jdata["datetime"];
        }
    }

    /// <summary>
    /// 获取排行领取状态
    /// </summary>
    /// <returns>The status.</returns>
    /// <param name="value">Value.</param>
    public int GetStatus(int value)
    {
        // Returns 0 when value is past the end of the list. For example, status "0,1,2" gives 1
        // for value 1 and 0 for value 5. value must not be negative.
        int tStatus = 0;
        //将字符串转换为数组  
        string[] s = status.ToArray(',');
        if (value <= s.Length - 1)
        {
            tStatus = int.Parse(s[value]);
        }

        return tStatus;
    }
}
