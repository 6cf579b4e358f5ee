using LitJson;

/// <summary>
/// 运营计划 夺宝记录
/// </summary>
public class User_planSnatchLog
{
    public User_planSnatchLog(JsonData d)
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
    /// 运营计划 Base_plan 的 id
    /// </summary>
    public int pid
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

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        pid = (int)d["pid"];
        name = (string)d["name"];
        period = (int)d["period"];
        isOpen = (bool)d["isOpen"];
        content = (string)d["content"];
        isGet = (bool)d["isGet"];
        num = (int)d["num"];
    }
}
