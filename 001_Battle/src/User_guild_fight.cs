/*
 * Maps a guild fight record (id, weeknum, season, num) from JSON, with id as the SimpleSQL primary
 * key. Each key is optional and parsed through its text, so a partial object updates only the
 * fields it names and numeric strings are accepted.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_fight
{
    public User_guild_fight(JsonData json)
    {
        this.SetData(json);
    }

    [PrimaryKey]
    public int id
    {
        get;
        set;
    }

    public int weeknum
    {
        get;
        set;
    }

    public int season
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public void SetData(JsonData json)
    {
        IDictionary jsonDictionary = json;
        if (jsonDictionary.Contains("id"))
        {
            this.id = int.Parse(json["id"].ToString());
        }
        if (jsonDictionary.Contains("weeknum"))
        {
            this.weeknum = int.Parse(json["weeknum"].ToString());
        }
        if (jsonDictionary.Contains("season"))
        {
            this.season = int.Parse(json["season"].ToString());
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(json["num"].ToString());
        }
    }
}
