/*
 * One player's mission progress row read from JSON, with its static mission record loaded lazily
 * from the local base_mission table by mid.
 */
using LitJson;

public class User_mission
{
    public User_mission(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public int mid { get; set; }

    public int progress { get; set; }

    public int status { get; set; }

    public bool isReceive { get;set; }

    Base_mission baseMission;
    public Base_mission BaseMission
    {
        get
        {
            // The record is queried once and then cached. SetData does not clear the cache, so it
            // keeps the record for the mid seen at first access.
            if (baseMission == null)
            {
                baseMission = DB.DBManager.I.DBH.SelectFirstDB<Base_mission>("base_mission", "id=" + mid, string.Empty);
            }
            return baseMission;
        }
    }

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        mid = (int)d["mid"];
        progress = (int)d["progress"];
        status = (int)d["status"];
        isReceive = (bool)d["isReceive"];
    }
}
