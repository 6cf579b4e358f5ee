/*
 * One log entry for the treasure activity: id, player id, name, time and content, all copied from
 * JSON by SetData, which the constructor calls and which needs every key present.
 */
using LitJson;

//聚宝盆记录
public class User_activityTreasureLog
{
    public User_activityTreasureLog(JsonData d)
    {
        SetData(d);
    }

    /// <summary>
    /// 聚宝盆记录ID
    /// </summary>
    public int id
    {
        get;
        set;
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid
    {
        get;
        set;
    }

    /// <summary>
    /// 获取玩家名称
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    ///  获得时间
    /// </summary>
    public int time
    {
        get;
        set;
    }

    /// <summary>
    /// 内容
    /// </summary>
    public string content
    {
        get;
        set;
    }

    /// <summary>
    /// Overwrites every field in place, so the same object can be refreshed from a newer entry.
    /// </summary>
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        name = (string)d["name"];
        time = (int)d["time"];
        content = (string)d["content"];
    }
}
