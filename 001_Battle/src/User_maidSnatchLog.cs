using System;
using SimpleSQL;
using LitJson;
/// <summary>
/// Log entry of a snatch suffered. It is a SimpleSQL row keyed by id, and time is an int value
/// taken from the server.
/// </summary>
[Serializable]
public class User_maidSnatchLog
{
    public User_maidSnatchLog()
    { }
    public User_maidSnatchLog(JsonData data)
    {
        setData(data);
    }
    /// <summary>
    /// 主键
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 被抓者Id
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// 被抓者姓名
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 抓取者Id
    /// </summary>
    public int ouid { get; set; }
    /// <summary>
    /// 损失数
    /// </summary>
    public int num { get; set; }
    /// <summary>
    /// 损失详情
    /// </summary>
    public string award { get; set; }
    /// <summary>
    /// 被抓取时间
    /// </summary>
    public int time { get; set; }
    /// <summary>
    /// Every key is required. A missing key or a mismatched type throws and leaves the object
    /// partly filled.
    /// </summary>
    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        name = (string)data["name"];
        ouid = (int)data["ouid"];
        num = (int)data["num"];
        award = (string)data["award"];
        time = (int)data["time"];
    }
}
