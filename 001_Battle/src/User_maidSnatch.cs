using System;
using SimpleSQL;
using LitJson;

/// <summary>
/// Record of a snatch against an opponent. It is a SimpleSQL row keyed by id.
/// </summary>
[Serializable]
public class User_maidSnatch
{
    public User_maidSnatch()
    { }
    public User_maidSnatch(JsonData data)
    {
        setData(data);
    }
    /// <summary>
    /// 主键
    /// </summary>
    [PrimaryKey]
	public int id { get; set; }
    /// <summary>
    /// 所属者的id
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// 被抢夺对手的Id
    /// </summary>
    public int ouid { get; set; }
    /// <summary>
    /// 被抢夺对手的名字
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 抢夺获得的奖励数量
    /// </summary>
    public int num { get; set; }
    /// <summary>
    /// 抢夺获得的奖励内容
    /// </summary>
    public string award { get; set; }
    /// <summary>
    /// 恋战倒计时
    /// </summary>
    public int fightST { get; set; }

    /// <summary>
    /// Every key is required. A missing key or a wrong JSON type throws partway through, leaving
    /// earlier fields assigned.
    /// </summary>
    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        ouid = (int)data["ouid"];
        name = (string)data["name"];
        num = (int)data["num"];
        award = (string)data["award"];
        fightST = (int)data["fightST"];
    }
}
