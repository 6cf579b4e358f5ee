using System;
using SimpleSQL;
using LitJson;
/// <summary>
/// Adventure record keyed by id. The reward and history fields are kept as raw server strings.
/// </summary>
[Serializable]
public class User_maidTravel
{
    public User_maidTravel()
    { }
    public User_maidTravel(JsonData data)
    {
        setData(data);
    }
    /// <summary>
    /// 主键
    /// </summary>
    [PrimaryKey]
	public int id { get; set; }
    /// <summary>
    /// 所属者Id
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// 历险总数
    /// </summary>
    public int num { get; set; }
    /// <summary>
    /// 总奖励（剩余的可获得奖励）
    /// </summary>
    public string allaward { get; set; }
    /// <summary>
    /// 历险结束奖励
    /// </summary>
    public string award { get; set; }
    /// <summary>
    /// 历险名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 历险经历(NW3:54321+4,2UID:3武将等级)
    /// </summary>
    public string snatch { get; set; }
    /// <summary>
    /// 历险是否已完成
    /// </summary>
    public bool status { get; set; }
    /// <summary>
    /// Every key is required. status must be a JSON boolean, because an int value will not cast to
    /// bool.
    /// </summary>
    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        num = (int)data["num"];
        allaward = (string)data["allaward"];
        award = (string)data["award"];
        name = (string)data["name"];
        snatch = (string)data["snatch"];
        status = (bool)data["status"];
    }
}
