/*
 * Holds a guild manito record parsed from LitJson, including a nested User_pet and a list of
 * User_dress built from sub-objects. Scalar keys are copied only when present, and numbers are
 * parsed through their text so numeric strings are accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class User_guild_manito
{
    public User_guild_manito()
    {
    }

    public User_guild_manito(JsonData data)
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

    public int fight
    {
        get;
        set;
    }

    public int fight_show
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public int extraNum
    {
        get;
        set;
    }

    public string[] manitoRole
    {
        get;
        set;
    }

    public long datetime
    {
        get;
        set;
    }

    public User_pet user_pet
    {
        get;
        set;
    }

    public List<User_dress> user_dress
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
        if (jsonDictionary.Contains("fight"))
        {
            this.fight = int.Parse(data["fight"].ToString());
        }
        if (jsonDictionary.Contains("fight_show"))
        {
            this.fight_show = int.Parse(data["fight_show"].ToString());
        }
        if (jsonDictionary.Contains("num"))
        {
            this.num = int.Parse(data["num"].ToString());
        }
        if (jsonDictionary.Contains("extraNum"))
        {
            this.extraNum = int.Parse(data["extraNum"].ToString());
        }
        if (jsonDictionary.Contains("manitoRole"))
        {
            // Split on commas with no trimming or removal of empty entries. So "a,,b" yields three
            // entries, and an empty string yields one empty entry.
            this.manitoRole = data["manitoRole"].ToString().Split(new char[]
            {
                ','
            });
        }
        if (jsonDictionary.Contains("datetime"))
        {
            // datetime is kept as a long, so values beyond int range are accepted.
            this.datetime = long.Parse(data["datetime"].ToString());
        }
        if (jsonDictionary.Contains("user_pet"))
        {
            // When the key is absent, the pet from any earlier call is kept.
            this.user_pet = new User_pet(data["user_pet"]);
        }
        // A fresh list is assigned on every call. A SetData without user_dress therefore replaces
        // any earlier list with an empty one, never with null.
        List<User_dress> list = new List<User_dress>();
        if (jsonDictionary.Contains("user_dress"))
        {
            for (int i = 0; i < data["user_dress"].Count; i++)
            {
                User_dress item = new User_dress(data["user_dress"][i]);
                list.Add(item);
            }
        }
        this.user_dress = list;
    }
}
