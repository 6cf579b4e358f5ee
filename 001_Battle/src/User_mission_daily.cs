/*
 * One daily mission progress row from JSON, with its static record loaded once from
 * base_mission_daily by mid.
 */
using System;
using LitJson;

public class User_mission_daily
{
    public User_mission_daily(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public int mid { get; set; }

    public int progress { get; set; }

    public int status { get; set; }

    Base_mission_daily baseMissionDaily;
    public Base_mission_daily BaseMissionDaily
    {
        get
        {
            if (baseMissionDaily == null)
            {
                baseMissionDaily = DB.DBManager.I.DBH.SelectFirstDB<Base_mission_daily>("base_mission_daily", "id=" + mid, string.Empty);
            }
            return baseMissionDaily;
        }
    }

    public void SetData(JsonData d)
    {
        // id falls back to 1 when its key is absent. uid is parsed from its text, and mid,
        // progress and status must be present as integers.
        id = d.Keys.Contains("id") ? (int)d["id"] : 1;
        uid = int.Parse(d["uid"].ToString());
        mid = (int)d["mid"];
        progress = (int)d["progress"];
        status = (int)d["status"];
    }
}
