/*
 * Holds one day of the seven-day activity from JSON and finds that day's config row on demand.
 * SetData clears the cached row, so the next BaseActivity7th read searches again using the new
 * day.
 */
using GM;
using LitJson;

/// <summary>
/// 7日活动
/// </summary>
public class User_activity_7th
{
    private Base_activity_7th baseActivity7th;
    public User_activity_7th(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public int day { get; set; }
    public int islogin { get; set; }
    public int isreceive { get; set; }
    /// <summary>
    /// Searches DataPort.activityCrazy.ListBaseActivity7th for the row with the same day; if none
    /// matches, the cache stays null and the search repeats on the next read.
    /// </summary>
    public Base_activity_7th BaseActivity7th 
    {
        get
        {
            if (baseActivity7th == null)
            {
                baseActivity7th = DataPort.activityCrazy.ListBaseActivity7th.Find((Base_activity_7th d) =>
                {
                    return d.day == day;
                });
            }
            return baseActivity7th;
        }
    }

    public void SetData(JsonData data)
    {
        baseActivity7th = null;
        id = (int)data["id"];
        uid = (int)data["uid"];
        day = (int)data["day"];
        islogin = (int)data["islogin"];
        isreceive = (int)data["isreceive"];
        baseActivity7th = null;
    }
}
