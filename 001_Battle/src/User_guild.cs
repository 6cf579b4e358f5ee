/*
 * Holds a guild's state parsed from LitJson and exposes its science data as User_guild_science
 * objects. SetData copies only the keys present, and parses most numbers through ToString so
 * numeric strings are accepted too. Science data lives in two comma-separated strings, slv for
 * levels and sexp for experience, read by position. ListGuildScience builds a cached list from
 * those strings, and UpdateData drops the cache; SetData calls it whenever either string is about
 * to change. GetScienceData reads the strings directly rather than the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;

public class User_guild
{
    public string dds;
    /// <summary>
    /// Cache built on the first read of ListGuildScience. Null means it must be rebuilt from slv
    /// and sexp.
    /// </summary>
    private List<User_guild_science> _listGuildScience;

    public User_guild()
    {
        // Only the parameterless constructor seeds embrave. An instance built from JSON keeps null
        // here unless the JSON carries embrave.
        this.embrave = "0,0,0";
    }

    public User_guild(JsonData json)
    {
        this.SetData(json);
    }

    [PrimaryKey]
    public int id
    {
        get;
        set;
    }

    public string name
    {
        get;
        set;
    }

    public int createuid
    {
        get;
        set;
    }

    public int lv
    {
        get;
        set;
    }

    public int exp
    {
        get;
        set;
    }

    public int todayExp
    {
        get;
        set;
    }

    public int iconid
    {
        get;
        set;
    }

    public int funds
    {
        get;
        set;
    }

    public string note
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public bool auto
    {
        get;
        set;
    }

    public int lvclaim
    {
        get;
        set;
    }

    public int fightclaim
    {
        get;
        set;
    }

    public string slv
    {
        get;
        set;
    }

    public string sexp
    {
        get;
        set;
    }

    public int carpsUid
    {
        get;
        set;
    }

    public int carpsAward
    {
        get;
        set;
    }

    public int signNum
    {
        get;
        set;
    }

    public int manitoTime
    {
        get;
        set;
    }

    public string embrave
    {
        get;
        set;
    }

    public int hurt
    {
        get;
        set;
    }

    public int enemy
    {
        get;
        set;
    }

    public bool enemytype
    {
        get;
        set;
    }

    public int win
    {
        get;
        set;
    }

    public int fail
    {
        get;
        set;
    }

    public int allwin
    {
        get;
        set;
    }

    public int fightrank
    {
        get;
        set;
    }

    public string sname
    {
        get;
        set;
    }

    public float score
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
        if (jsonDictionary.Contains("name"))
        {
            this.name = (string)json["name"];
        }
        if (jsonDictionary.Contains("createuid"))
        {
            this.createuid = int.Parse(json["createuid"].ToString());
        }
        if (jsonDictionary.Contains("lv"))
        {
            this.lv = int.Parse(json["lv"].ToString());
        }
        if (jsonDictionary.Contains("exp"))
        {
            this.exp = int.Parse(json["exp"].ToString());
        }
        if (jsonDictionary.Contains("todayExp"))
        {
            this.todayExp = int.Parse(json["todayExp"].ToString());
        }
        if (jsonDictionary.Contains("iconid"))
        {
            this.iconid = int.Parse(json["iconid"].ToString());
        }
        if (jsonDictionary.Contains("funds"))
        {
            this.funds = int.Parse(json["funds"].ToString());
        }
        if (jsonDictionary.Contains("note"))
        {
            this.note = (string)json["note"];
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(json["num"].ToString());
        }
        if (jsonDictionary.Contains("auto"))
        {
            // auto is a strict bool cast, so a JSON string such as "true" throws here.
            this.auto = (bool)json["auto"];
        }
        if (jsonDictionary.Contains("lvclaim"))
        {
            this.lvclaim = int.Parse(json["lvclaim"].ToString());
        }
        if (jsonDictionary.Contains("fightclaim"))
        {
            this.fightclaim = int.Parse(json["fightclaim"].ToString());
        }
        // Both flags are read before any assignment, so one cache reset covers either or both
        // strings changing. The cache is dropped before the new strings are stored, so the next
        // ListGuildScience read rebuilds from the new values.
        bool hasSlv = jsonDictionary.Contains("slv");
        bool hasSexp = jsonDictionary.Contains("sexp");
        if (hasSlv || hasSexp)
        {
            this.UpdateData();
            if (hasSlv)
            {
                this.slv = (string)json["slv"];
            }
            if (hasSexp)
            {
                this.sexp = (string)json["sexp"];
            }
        }
        if (jsonDictionary.Contains("carpsUid"))
        {
            this.carpsUid = int.Parse(json["carpsUid"].ToString());
        }
        if (jsonDictionary.Contains("carpsAward"))
        {
            this.carpsAward = int.Parse(json["carpsAward"].ToString());
        }
        if (jsonDictionary.Contains("signNum"))
        {
            this.signNum = int.Parse(json["signNum"].ToString());
        }
        if (jsonDictionary.Contains("manitoTime"))
        {
            // The incoming value is divided by 1000 and stored as an int, so 1234567890123 becomes
            // 1234567890. int.Parse throws if the quotient exceeds int.MaxValue.
            this.manitoTime = int.Parse((long.Parse(json["manitoTime"].ToString()) / 1000L).ToString());
        }
        if (jsonDictionary.Contains("embrave"))
        {
            this.embrave = (string)json["embrave"];
        }
        if (jsonDictionary.Contains("hurt"))
        {
            this.hurt = int.Parse(json["hurt"].ToString());
        }
        if (jsonDictionary.Contains("enemy"))
        {
            this.enemy = int.Parse(json["enemy"].ToString());
        }
        if (jsonDictionary.Contains("enemytype"))
        {
            this.enemytype = (bool)json["enemytype"];
        }
        if (jsonDictionary.Contains("win"))
        {
            this.win = int.Parse(json["win"].ToString());
        }
        if (jsonDictionary.Contains("fail"))
        {
            this.fail = int.Parse(json["fail"].ToString());
        }
        if (jsonDictionary.Contains("allwin"))
        {
            this.allwin = int.Parse(json["allwin"].ToString());
        }
        if (jsonDictionary.Contains("fightrank"))
        {
            this.fightrank = int.Parse(json["fightrank"].ToString());
        }
        if (jsonDictionary.Contains("sname"))
        {
            this.sname = (string)json["sname"];
        }
        if (jsonDictionary.Contains("score"))
        {
            // score is parsed through its text, so it accepts a JSON int, a double or a numeric
            // string.
            this.score = float.Parse(json["score"].ToString());
        }
    }

    public int[] GetScienceData(GuildScienceType gstype)
    {
        // The enum value is used directly as a zero-based position into both strings. For example,
        // slv "3,5,2" and sexp "10,0,7" with a value of 1 return [5, 0]. A position past the end
        // throws.
        int index = (int)gstype;
        int scienceLevel = int.Parse(StringExtensions.ToArray<string>(this.slv, ',', true, true)[index]);
        int scienceExp = int.Parse(StringExtensions.ToArray<string>(this.sexp, ',', true, true)[index]);
        return new int[]
        {
            scienceLevel,
            scienceExp
        };
    }

    /// <summary>
    /// The old list is cleared before it is dropped, so any caller still holding the list returned
    /// by ListGuildScience sees it emptied.
    /// </summary>
    public void UpdateData()
    {
        if (this._listGuildScience != null)
        {
            this._listGuildScience.Clear();
        }
        this._listGuildScience = null;
    }

    public List<User_guild_science> ListGuildScience
    {
        get
        {
            if (this._listGuildScience == null)
            {
                this._listGuildScience = new List<User_guild_science>();
                string[] scienceLevels = StringExtensions.ToArray<string>(this.slv, ',', true, true);
                string[] scienceExps = StringExtensions.ToArray<string>(this.sexp, ',', true, true);
                // The entry count follows slv, so sexp must have at least as many entries or the
                // index throws. Each sid is its position plus one, so the first pair becomes sid
                // 1.
                for (int i = 0; i < scienceLevels.Length; i++)
                {
                    this._listGuildScience.Add(new User_guild_science(i + 1, int.Parse(scienceLevels[i]), int.Parse(scienceExps[i])));
                }
            }
            return this._listGuildScience;
        }
    }

    public User_guild_science GetUserGuildScience(int sid)
    {
        // Returns null when no entry has this sid.
        return this.ListGuildScience.Find((User_guild_science d) => d.sid == sid);
    }

    public User_guild_science GetUserGuildScience(GuildScienceType gsType)
    {
        // Matches sid against the enum value. Because sids start at 1, a value of 1 selects the
        // first pair in slv and sexp.
        return this.ListGuildScience.Find((User_guild_science d) => d.sid == (int)gsType);
    }
}
