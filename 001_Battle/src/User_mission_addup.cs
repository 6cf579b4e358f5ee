/*
 * Accumulated per-user counters for maid, ride, monster and copy activity, read from JSON.
 */
using System;
using LitJson;

public class User_mission_addup
{
    public User_mission_addup(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public int maid { get; set; }

    public int ride { get; set; }

    public int monster { get; set; }

    public int copy { get; set; }

    public void SetData(JsonData d)
    {
        // Each key is optional and absent ones keep their earlier values. Values are parsed from
        // their text, so both a JSON number and a numeric string are accepted.
        if (d.Keys.Contains("id"))
        {
            id = int.Parse(d["id"].ToString());
        }

        if (d.Keys.Contains("uid"))
        {
            uid = int.Parse(d["uid"].ToString());
        }

        if (d.Keys.Contains("maid"))
        {
            maid = int.Parse(d["maid"].ToString());
        }

        if (d.Keys.Contains("ride"))
        {
            ride = int.Parse(d["ride"].ToString());
        }

        if (d.Keys.Contains("monster"))
        {
            monster = int.Parse(d["monster"].ToString());
        }

        if (d.Keys.Contains("copy"))
        {
            copy = int.Parse(d["copy"].ToString());
        }
    }
}
