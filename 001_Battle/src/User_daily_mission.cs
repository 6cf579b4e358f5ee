/*
 * Holds a player's daily mission progress and status; SetData casts all five keys directly to int,
 * so any missing key or non-integer value throws.
 */
using LitJson;

public class User_daily_mission
{
    public User_daily_mission(JsonData d)
    {
        SetData(d);
    }
    public int id { get; set; }
    public int uid { get; set; }
    public int mid { get; set; }
    public int progress { get; set; }
    public int status { get; set; }
    public void SetData(JsonData d)
    {
        this.id = (int)d["id"];
        this.uid = (int)d["uid"];
        this.mid = (int)d["mid"];
        this.progress = (int)d["progress"];
        this.status = (int)d["status"];
    }
}
