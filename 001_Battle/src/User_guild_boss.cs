/*
 * Holds a row of guild boss data parsed from LitJson. SetData sets only the keys present and
 * parses numbers through their text. The exception is hitBoss, which it always writes: the JSON
 * value when given, otherwise -1.
 */
using System;
using System.Collections;
using LitJson;

public class User_guild_boss
{
    /// <summary>
    /// Leaves hitBoss at 0, unlike an instance built from JSON, whose hitBoss is -1 when the key is
    /// absent.
    /// </summary>
    public User_guild_boss()
    {
    }

    public User_guild_boss(JsonData data)
    {
        this.SetData(data);
    }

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

    public string name
    {
        get;
        set;
    }

    public int lv
    {
        get;
        set;
    }

    public int fight
    {
        get;
        set;
    }

    public int vip
    {
        get;
        set;
    }

    public string count
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public int rank
    {
        get;
        set;
    }

    public string challenge
    {
        get;
        set;
    }

    public int hitBoss
    {
        get;
        set;
    }

    public void SetData(JsonData data)
    {
        IDictionary jsonDictionary = data;
        if (jsonDictionary.Contains("gid"))
        {
            this.gid = int.Parse(data["gid"].ToString());
        }
        if (jsonDictionary.Contains("uid"))
        {
            this.uid = int.Parse(data["uid"].ToString());
        }
        if (jsonDictionary.Contains("name"))
        {
            this.name = (string)data["name"];
        }
        if (jsonDictionary.Contains("lv"))
        {
            this.lv = int.Parse(data["lv"].ToString());
        }
        if (jsonDictionary.Contains("fight"))
        {
            this.fight = int.Parse(data["fight"].ToString());
        }
        if (jsonDictionary.Contains("vip"))
        {
            this.vip = int.Parse(data["vip"].ToString());
        }
        if (jsonDictionary.Contains("count"))
        {
            // count keeps the value's text, so it accepts any JSON type without parsing.
            this.count = data["count"].ToString();
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(data["num"].ToString());
        }
        if (jsonDictionary.Contains("rank"))
        {
            this.rank = int.Parse(data["rank"].ToString());
        }
        if (jsonDictionary.Contains("challenge"))
        {
            // challenge uses a strict string cast, so a numeric JSON value here throws.
            this.challenge = (string)data["challenge"];
        }
        if (jsonDictionary.Contains("hitBoss"))
        {
            this.hitBoss = int.Parse(data["hitBoss"].ToString());
        }
        else
        {
            // This runs on every SetData that lacks the key, so a partial update also overwrites
            // an earlier hitBoss with -1.
            this.hitBoss = -1;
        }
    }
}
