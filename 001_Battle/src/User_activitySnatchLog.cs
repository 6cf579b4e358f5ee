using LitJson;

/// <summary>
/// 夺宝记录（颜神记）
/// </summary>
public class User_activitySnatchLog
{
    /// <summary>
    /// One snatch log entry.
    /// </summary>
    public User_activitySnatchLog(JsonData d)
    {
        SetData(d);
    }

    /// <summary>
    /// 夺宝记录ID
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
    /// 玩家昵称
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    /// 中奖期数
    /// </summary>
    public int period
    {
        get;
        set;
    }

    /// <summary>
    /// 奖励 策划表  BASE_ActivitySnatch 表的 id
    /// </summary>
    public int snid
    {
        get;
        set;
    }

    /// <summary>
    /// 认购总数量
    /// </summary>
    public int num
    {
        get;
        set;
    }

    /// <summary>
    ///  中奖号码
    /// </summary>
    public string content
    {
        get;
        set;
    }

    /// <summary>
    /// 中奖记录是否超过24H
    /// </summary>
    public bool isOpen
    {
        get;
        set;
    }

    /// <summary>
    /// 历史记录是否已经被领取成钻石
    /// </summary>
    public bool isGet
    {
        get;
        set;
    }
    
    /// <summary>
    /// Every key must be present with the exact JSON type: isOpen and isGet must be booleans, and
    /// the numeric fields must be ints.
    /// </summary>
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        name = (string)d["name"];
        period = (int)d["period"];
        snid = (int)d["snid"];
        isOpen = (bool)d["isOpen"];
        content = (string)d["content"];
        isGet = (bool)d["isGet"];
        num = (int)d["num"];
    }
}
