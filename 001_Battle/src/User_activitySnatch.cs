using LitJson;

//活动夺宝
public class User_activitySnatch
{
    /// <summary>
    /// Treasure snatch entry for one reward id and one period.
    /// </summary>
    public User_activitySnatch(JsonData d)
    {
        SetData(d);
    }

    /// <summary>
    /// 奖励  策划表  BASE_ActivitySnatch 表的 id
    /// </summary>
    public int snid
    {
        get;
        set;
    }
    
    /// <summary>
    /// 奖励 SN表的  SN 期数
    /// </summary>
    public int period
    {
        get;
        set;
    }

    /// <summary>
    /// 已经被认购的次数
    /// </summary>
    public int num
    {
        get;
        set;
    }

    /// <summary>
    /// 认购的玩家ID( 1，2，3 )
    /// </summary>
    public string buyUids
    {
        get;
        set;
    }
    
    /// <summary>
    /// buyUids is kept as the raw text from the server and is not split here.
    /// </summary>
    public void SetData(JsonData d)
    {
        snid = (int)d["snid"];
        period = (int)d["period"];
        num = (int)d["num"];
        buyUids = (string)d["buyUids"];
    }
}
