/*
 * Holds one title record from the server, including its end time from the "ET" key and its isGet
 * flag. It resolves its Base_title from DataPort.title by tid.
 */
using LitJson;

public class User_title
{
    #region 数据定义
    // uid 玩家id
    // timeType 称号限时类型
    // progress 称号进度
    // id 称号id
    // tid  由称号表给的id
    // status   装备状态 0-未装备, 1-已装备
    // endTime  时间 时间戳
    public int uid { get; set; }
    public int timeType { get; set; }
    public int progress { get; set; }
    public int id { get; set; }
    public int tid { get; set; }
    public int status { get; set; }
    public int endTime { get; set; }
    public int isGet { get; set; }
    #endregion 

    private Base_title bt;
    public void setData(JsonData data)
    {
        // Clearing the cached row first makes baseTitle look it up again under a tid that may
        // change below.
        bt = null;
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

        if (data.ContainsKey("ET"))
        {
            endTime = (int)data["ET"];
        }

        if (data.ContainsKey("isGet"))
        {
            isGet = (int)data["isGet"];
        }
    }

    public Base_title baseTitle
    {
        get
        {
            // When no row matches, bt stays null, so the list is searched again on every access.
            if(bt == null)
            {
                bt = DataPort.title.GetBaseTitle.Find((d) =>
                {
                    return d.id == tid;
                });
            }
            return bt;
        }
    }
}
