using LitJson;

//运营计划 聚宝盆
public class User_planTreasure
{
    /// <summary>
    /// Pool entry of one plan (pid); ETNow holds the time left, counted down by the global timer.
    /// </summary>
    public User_planTreasure(JsonData d)
    {
        SetData(d);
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
    /// 玩家ID
    /// </summary>
    public int uid
    {
        get;
        set;
    }

    /// <summary>
    /// 已投入的次数
    /// </summary>
    public int num
    {
        get;
        set;
    }

    /// <summary>
    /// 结束时间戳
    /// </summary>
    public int ET
    {
        get;
        set;
    }

    /// <summary>
    /// 剩余时间
    /// </summary>
    public int ETNow
    {
        get;
        set;
    }

    public void SetData(JsonData d)
    {
        pid = (int)d["pid"];
        uid = (int)d["uid"];
        num = (int)d["num"];
        ET = (int)d["ET"];
        ETNow = ET - Singleton.Instance.curServerTime;
    }
}
