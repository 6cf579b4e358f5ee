/*
 * Holds a guild mercenary record parsed from LitJson and answers whether a given uid appears in
 * its mercuid list. SetData copies only the keys present. When mercuid arrives, SetData also
 * splits it once into the private mercuidArr, which useSoldiersBuyUid scans.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_mercenary
{
    /// <summary>
    /// Split form of mercuid, filled only by SetData. Assigning mercuid directly does not refresh
    /// it.
    /// </summary>
    private string[] mercuidArr;

    public User_guild_mercenary(JsonData json)
    {
        this.SetData(json);
    }

    [PrimaryKey]
    public int id
    {
        get;
        set;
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

    public int pid
    {
        get;
        set;
    }

    public int lv
    {
        get;
        set;
    }

    public int grow
    {
        get;
        set;
    }

    public int fight
    {
        get;
        set;
    }

    public int pos
    {
        get;
        set;
    }

    public bool islead
    {
        get;
        set;
    }

    public int usenum
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public string mercuid
    {
        get;
        set;
    }

    public string chooseuid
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
        if (jsonDictionary.Contains("gid"))
        {
            this.gid = int.Parse(json["gid"].ToString());
        }
        if (jsonDictionary.Contains("uid"))
        {
            this.uid = int.Parse(json["uid"].ToString());
        }
        if (jsonDictionary.Contains("pid"))
        {
            this.pid = int.Parse(json["pid"].ToString());
        }
        if (jsonDictionary.Contains("name"))
        {
            this.name = (string)json["name"];
        }
        if (jsonDictionary.Contains("lv"))
        {
            this.lv = int.Parse(json["lv"].ToString());
        }
        if (jsonDictionary.Contains("grow"))
        {
            this.grow = int.Parse(json["grow"].ToString());
        }
        if (jsonDictionary.Contains("pos"))
        {
            this.pos = int.Parse(json["pos"].ToString());
        }
        if (jsonDictionary.Contains("islead"))
        {
            this.islead = (bool)json["islead"];
        }
        if (jsonDictionary.Contains("fight"))
        {
            this.fight = int.Parse(json["fight"].ToString());
        }
        if (jsonDictionary.Contains("usenum"))
        {
            this.usenum = int.Parse(json["usenum"].ToString());
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(json["num"].ToString());
        }
        if (jsonDictionary.Contains("mercuid"))
        {
            this.mercuid = json["mercuid"].ToString();
            // Splitting once here means each membership check only scans strings rather than
            // reparsing.
            this.mercuidArr = StringExtensions.ToArray<string>(this.mercuid, ',', true, true);
        }
        if (jsonDictionary.Contains("chooseuid"))
        {
            // chooseuid is a strict string cast, unlike mercuid, which accepts any JSON type
            // through ToString.
            this.chooseuid = (string)json["chooseuid"];
        }
    }

    public bool useSoldiersBuyUid(int _uid)
    {
        if (this.mercuidArr == null)
        {
            // No mercuid has been received yet, so no uid can match.
            return false;
        }
        for (int i = 0; i < this.mercuidArr.Length; i++)
        {
            // Compares text, so the uid 12 matches an entry "12" but not "012".
            if (this.mercuidArr[i].Equals(_uid.ToString()))
            {
                return true;
            }
        }
        return false;
    }
}
