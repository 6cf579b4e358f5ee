using LitJson;

//聚宝盆
public class User_activityTreasure
{
    /// <summary>
    /// Pool entry, where ETNow holds a time difference fixed at parse time.
    /// </summary>
    public User_activityTreasure(JsonData d)
    {
        SetData(d);
    }

    /// <summary>
    /// 奖池ID( 永远为 0 ，用来区分用户)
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
    /// 对应的奖励数值( 钻石还是徽章？  同同样ID使用的玩家只能一个用钻石一个用徽章 )
    /// </summary>
    public int num
    {
        get;
        set;
    }

    /// <summary>
    /// 每天的持续小时数数据库存储的时间戳（到毫秒或者秒级都行，看实际设计）
    /// </summary>
    public int ET
    {
        get;
        set;
    }

    /// <summary>
    /// 下一次开启的时间差
    /// </summary>
    public int ETNow
    {
        get;
        set;
    }
    
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        num = (int)d["num"];
        ET = (int)d["ET"];
        // Computed only once, from the server time at parse, so the value goes stale until SetData
        // runs again. For example, ET 1000 with the server at 900 gives 100.
        ETNow = ET - Singleton.Instance.curServerTime;
    }
}
