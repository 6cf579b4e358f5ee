/*
 * Holds one player title record parsed from JSON. Its Base_title row is loaded from the local
 * database on first access.
 */
using LitJson;
using DB;

public class User_Title_Data
{
    #region 定义
    //uid 玩家id
    //timeType  称号限时类型
    //progress 称号进度
    //id 称号id
    //tid  由称号表给的id
    //status   装备状态 0-未装备, 1-已装备 ,2,已经领取
    //equip    1-已经装备称号
    public int uid { get; set; }
    public int timeType { get; set; }
    public int progress { get; set; }
    public int id { get; set; }
    public int tid { get; set; }
    public int status { get; set; }
    private int _equip;
    public int equip
    {
        get
        {
            return _equip;
        }
        set
        {
            _equip = value;
        }
    }
    #endregion 

    public void setData(JsonData data)
    {
        // Each field is set only when its key is present, and absent keys keep earlier values.
        // LitJson's int conversion requires each value to be an integer.
        if (data.ContainsKey("uid"))
        {
            uid = (int)data["uid"];
        }

        if (data.ContainsKey("timeType"))
        {
            timeType = (int)data["timeType"];
        }

        if (data.ContainsKey("progress"))
        {
            progress = (int)data["progress"];
        }

        if (data.ContainsKey("id"))
        {
            id = (int)data["id"];
        }

        if (data.ContainsKey("tid"))
        {
            tid = (int)data["tid"];
        }

        if (data.ContainsKey("status"))
        {
            status = (int)data["status"];
        }

        if (data.ContainsKey("equip"))
        {
            equip = (int)data["equip"];
        }

    }

    private Base_title bt;
    public Base_title BaseTitle
    {
        get
        {
            // The row is queried by tid and then cached. setData does not clear the cache, so the
            // row found for the first tid stays until the setter replaces it. A null result is
            // queried again next time.
            if (bt == null)
            {
                bt = DBManager.I.DBH.SelectFirstDB<Base_title>("base_title", "id=" + tid, string.Empty);
            }
            return bt;
        }
        set
        {
            bt = value;
        }
    }
}
