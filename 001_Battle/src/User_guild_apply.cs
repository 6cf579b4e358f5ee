/*
 * Maps a guild application record (gid, uid, time) from JSON, with gid as the SimpleSQL primary
 * key. Each key is taken only if present and is parsed through its text, so both numbers and
 * numeric strings work.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_apply
{
    public User_guild_apply(JsonData json)
    {
        this.SetData(json);
    }

    [PrimaryKey]
    public int gid
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int time
    {
        get;
        set;
    }

    public void SetData(JsonData json)
    {
        IDictionary jsonDictionary = json;
        if (jsonDictionary.Contains("gid"))
        {
            this.gid = int.Parse(json["gid"].ToString());
        }
        if (jsonDictionary.Contains("uid"))
        {
            this.uid = int.Parse(json["uid"].ToString());
        }
        if (jsonDictionary.Contains("time"))
        {
            this.time = int.Parse(json["time"].ToString());
        }
    }
}
