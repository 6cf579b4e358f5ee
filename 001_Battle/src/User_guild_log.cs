/*
 * Maps a guild log entry from JSON onto id, zoneid, gid, info, time and type, with id as the
 * SimpleSQL primary key.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_log
{
    public User_guild_log(JsonData json)
    {
        this.SetData(json);
    }

    [PrimaryKey]
    public int id
    {
        get;
        set;
    }

    public int zoneid
    {
        get;
        set;
    }

    public int gid
    {
        get;
        set;
    }

    public string info
    {
        get;
        set;
    }

    public int time
    {
        get;
        set;
    }

    public int type
    {
        get;
        set;
    }

    public void SetData(JsonData json)
    {
        IDictionary jsonDictionary = json;
        if (jsonDictionary.Contains("id"))
        {
            // Each value here is a strict LitJson cast, unlike the text parsing used by the other
            // guild classes. A numeric string, or a double where an int is expected, therefore
            // throws. Absent keys are simply skipped.
            this.id = (int)json["id"];
        }
        if (jsonDictionary.Contains("zoneid"))
        {
            this.zoneid = (int)json["zoneid"];
        }
        if (jsonDictionary.Contains("gid"))
        {
            this.gid = (int)json["gid"];
        }
        if (jsonDictionary.Contains("info"))
        {
            this.info = (string)json["info"];
        }
        if (jsonDictionary.Contains("time"))
        {
            this.time = (int)json["time"];
        }
        if (jsonDictionary.Contains("type"))
        {
            this.type = (int)json["type"];
        }
    }
}
