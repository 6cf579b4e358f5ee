/*
 * Ad reward state read from JSON, with timers, current times and amounts for the gold and action
 * rewards; SetData needs every key.
 */
using LitJson;

/// <summary>
///广告功能相关的数据对象 
/// </summary>
public class User_ads
{
    public User_ads(JsonData data)
    {
        SetData(data);
    }

    public int id {get;set;}
    public int uid {get;set;}
    public long goldTimer { get; set; }
    public long goldCurrTime { get; set; }
    public float goldNum {get;set;}
    public long actionTimer {get;set;}
    public long actionCurrTime { get; set; }
    public float actionNum {get;set;}

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        goldTimer = (int)data["goldTimer"];
        goldCurrTime = (int)data["goldCurrTime"];
        // Parsed from text, so both integer and decimal JSON values are accepted.
        goldNum = float.Parse(data["goldNum"].ToString());
        actionTimer = (int)data["actionTimer"];
        actionCurrTime = (int)data["actionCurrTime"];
        actionNum = float.Parse(data["actionNum"].ToString());
    }
}
