using LitJson;

//运营计划 一元夺宝
public class User_Plan_Snatch
{
    /// <summary>
    /// Snatch entry of one plan (pid) for one reward id and one period.
    /// </summary>
    public User_Plan_Snatch(JsonData d)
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
    /// 奖励 Base_planSnatch 的 id
    /// </summary>
    public int snid
    {
        get;
        set;
    }

    /// <summary>
    /// 期数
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

    public void SetData(JsonData d)
    {
        pid = (int)d["pid"];
        snid = (int)d["snid"];
        period = (int)d["period"];
        num = (int)d["num"];
    }
}
