/*
 * Holds one guild fight team record parsed from LitJson and answers two state checks on its
 * comma-separated strings. SetData copies only the keys present. Ints are parsed through their
 * text, strings are taken with ToString so any JSON type becomes text, and the two bools use
 * strict casts. IsEmptyFormat and IsAllDie look only at formation and blood as raw strings.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_fight_team
{
    public User_guild_fight_team(JsonData json)
    {
        this.SetData(json);
    }

    /// <summary>
    /// Marks id as the SimpleSQL primary key.
    /// </summary>
    [PrimaryKey]
    public int id
    {
        get;
        set;
    }

    public bool type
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

    public int gid
    {
        get;
        set;
    }

    public int teamid
    {
        get;
        set;
    }

    public string formation
    {
        get;
        set;
    }

    public int rid
    {
        get;
        set;
    }

    public string blood
    {
        get;
        set;
    }

    public string lv
    {
        get;
        set;
    }

    public string grow
    {
        get;
        set;
    }

    public int fight
    {
        get;
        set;
    }

    public int initfight
    {
        get;
        set;
    }

    public bool isfight
    {
        get;
        set;
    }

    public int fightuid
    {
        get;
        set;
    }

    public string fightname
    {
        get;
        set;
    }

    public int fightid
    {
        get;
        set;
    }

    public int beat
    {
        get;
        set;
    }

    public string beatname
    {
        get;
        set;
    }

    public int starttime
    {
        get;
        set;
    }

    public int activeid
    {
        get;
        set;
    }

    public bool IsEmptyFormat
    {
        get
        {
            // True for null, empty or exactly "0,0,0". Any other spelling of zeros, such as "0,0"
            // or "0, 0, 0", counts as not empty.
            return string.IsNullOrEmpty(this.formation) || this.formation.Equals("0,0,0");
        }
    }

    public bool IsAllDie
    {
        get
        {
            // Applies the IsEmptyFormat rule to blood: only null, empty or the exact text "0,0,0"
            // counts as all dead.
            return string.IsNullOrEmpty(this.blood) || this.blood.Equals("0,0,0");
        }
    }

    public void SetData(JsonData json)
    {
        IDictionary jsonDictionary = json;
        if (jsonDictionary.Contains("id"))
        {
            this.id = int.Parse(json["id"].ToString());
        }
        if (jsonDictionary.Contains("type"))
        {
            // type and isfight are strict LitJson bool casts, so a JSON string such as "true"
            // throws.
            this.type = (bool)json["type"];
        }
        if (jsonDictionary.Contains("uid"))
        {
            this.uid = int.Parse(json["uid"].ToString());
        }
        if (jsonDictionary.Contains("name"))
        {
            // ToString on a non-string value yields its text, so a numeric name arrives as a
            // string rather than throwing.
            this.name = json["name"].ToString();
        }
        if (jsonDictionary.Contains("gid"))
        {
            this.gid = int.Parse(json["gid"].ToString());
        }
        if (jsonDictionary.Contains("teamid"))
        {
            this.teamid = int.Parse(json["teamid"].ToString());
        }
        if (jsonDictionary.Contains("formation"))
        {
            this.formation = json["formation"].ToString();
        }
        if (jsonDictionary.Contains("rid"))
        {
            this.rid = int.Parse(json["rid"].ToString());
        }
        if (jsonDictionary.Contains("blood"))
        {
            this.blood = json["blood"].ToString();
        }
        if (jsonDictionary.Contains("lv"))
        {
            this.lv = json["lv"].ToString();
        }
        if (jsonDictionary.Contains("grow"))
        {
            this.grow = json["grow"].ToString();
        }
        if (jsonDictionary.Contains("fight"))
        {
            this.fight = int.Parse(json["fight"].ToString());
        }
        if (jsonDictionary.Contains("initfight"))
        {
            this.initfight = int.Parse(json["initfight"].ToString());
        }
        if (jsonDictionary.Contains("isfight"))
        {
            this.isfight = (bool)json["isfight"];
        }
        if (jsonDictionary.Contains("fightuid"))
        {
            this.fightuid = int.Parse(json["fightuid"].ToString());
        }
        if (jsonDictionary.Contains("fightname"))
        {
            this.fightname = json["fightname"].ToString();
        }
        if (jsonDictionary.Contains("fightid"))
        {
            this.fightid = int.Parse(json["fightid"].ToString());
        }
        if (jsonDictionary.Contains("beat"))
        {
            this.beat = int.Parse(json["beat"].ToString());
        }
        if (jsonDictionary.Contains("beatname"))
        {
            this.beatname = json["beatname"].ToString();
        }
        if (jsonDictionary.Contains("starttime"))
        {
            this.starttime = int.Parse(json["starttime"].ToString());
        }
        if (jsonDictionary.Contains("activeid"))
        {
            this.activeid = int.Parse(json["activeid"].ToString());
        }
    }
}
