/*
 * Holds a guild member record parsed from LitJson and derives a display score and the days since
 * login. SetData copies only the keys present. score arrives as a comma-separated string;
 * scoreShow caches its derived value in _tscore, and SetData clears that cache whenever a new
 * score arrives.
 */
using System;
using System.Collections;
using SimpleSQL;
using LitJson;

public class User_guild_member
{
    /// <summary>
    /// -1.0 marks the cached score as not yet computed.
    /// </summary>
    private double _tscore = -1.0;

    public User_guild_member(JsonData json)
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

    public int lv
    {
        get;
        set;
    }

    public int duty
    {
        get;
        set;
    }

    public int devote
    {
        get;
        set;
    }

    public int todayDevote
    {
        get;
        set;
    }

    public int timeLogin
    {
        get;
        set;
    }

    public int exitTime
    {
        get;
        set;
    }

    public int signTime
    {
        get;
        set;
    }

    public string signAward
    {
        get;
        set;
    }

    public string[] active
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public string thumbs
    {
        get;
        set;
    }

    public string score
    {
        get;
        set;
    }

    public bool isgf
    {
        get;
        set;
    }

    public double scoreShow
    {
        get
        {
            if (this._tscore != -1.0)
            {
                return this._tscore;
            }
            // A missing or all-zero score short-circuits to 0 and caches it without parsing.
            if (string.IsNullOrEmpty(this.score) || this.score.Equals("0,0,0"))
            {
                this._tscore = 0.0;
                return 0.0;
            }
            string[] array = StringExtensions.ToArray<string>(this.score, ',', true, true);
            int num = int.Parse(array[0]);
            // The second part is increased by one, so a zero there cannot cause a division by
            // zero.
            int num2 = int.Parse(array[1]) + 1;
            int num3 = int.Parse(array[2]);
            double num4 = (double)(num + num3);
            // The result is (first + third) / (second + 1). For example, "7,3,1" gives 8/4 = 2.0,
            // and "10,2,1" gives 11/3 ≈ 3.67, which the next line rounds to 3.7.
            num4 /= (double)num2;
            // Formatting with "0.0" and parsing back keeps one decimal place, so the cached value
            // matches what that format shows.
            this._tscore = double.Parse(num4.ToString("0.0"));
            return this._tscore;
        }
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
        if (jsonDictionary.Contains("name"))
        {
            this.name = (string)json["name"];
        }
        if (jsonDictionary.Contains("lv"))
        {
            this.lv = int.Parse(json["lv"].ToString());
        }
        if (jsonDictionary.Contains("duty"))
        {
            this.duty = int.Parse(json["duty"].ToString());
        }
        if (jsonDictionary.Contains("devote"))
        {
            this.devote = int.Parse(json["devote"].ToString());
        }
        if (jsonDictionary.Contains("todayDevote"))
        {
            this.todayDevote = int.Parse(json["todayDevote"].ToString());
        }
        if (jsonDictionary.Contains("timeLogin"))
        {
            this.timeLogin = int.Parse(json["timeLogin"].ToString());
        }
        if (jsonDictionary.Contains("exitTime"))
        {
            this.exitTime = int.Parse(json["exitTime"].ToString());
        }
        if (jsonDictionary.Contains("signTime"))
        {
            this.signTime = int.Parse(json["signTime"].ToString());
        }
        if (jsonDictionary.Contains("signAward"))
        {
            this.signAward = (string)json["signAward"];
        }
        if (jsonDictionary.Contains("active"))
        {
            // active is stored already split by commas.
            this.active = StringExtensions.ToArray<string>(json["active"].ToString(), ',', true, true);
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(json["num"].ToString());
        }
        if (jsonDictionary.Contains("thumbs"))
        {
            this.thumbs = json["thumbs"].ToString();
        }
        if (jsonDictionary.Contains("score"))
        {
            // The cache is cleared first, so the next scoreShow read recomputes from the new
            // string.
            this._tscore = -1.0;
            this.score = json["score"].ToString();
        }
        if (jsonDictionary.Contains("isgf"))
        {
            // Parsed through text, so both a JSON boolean and a string such as "true" are
            // accepted.
            this.isgf = bool.Parse(json["isgf"].ToString());
        }
    }

    public int LoginDay()
    {
        if (this.timeLogin != 0)
        {
            // Whole days elapsed, by integer division of the second difference by 86400: a gap of
            // 200000 gives 2. A timeLogin of 0 returns 0 instead of a huge count.
            return (Singleton.Instance.curServerTime - this.timeLogin) / 86400;
        }
        return 0;
    }
}
