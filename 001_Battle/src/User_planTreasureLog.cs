using LitJson;

//运营计划 聚宝盆记录
public class User_planTreasureLog
{
    public User_planTreasureLog(JsonData d)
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
    /// 获取玩家名称
    /// </summary>
    public string name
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

    public void SetData(JsonData d)
    {
        pid = (int)d["pid"];
        name = (string)d["name"];
        content = (string)d["content"];
    }
}
