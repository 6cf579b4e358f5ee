/*
 * Holds counters and award data parsed from a LitJson object, and works out remaining counts from
 * them. SetData copies only the keys that are present, so a partial object leaves the other
 * properties as they were. GetLeastCount compares num against a limit read from base_guild_craps
 * plus extraNum. GetVipLeastCount subtracts extraNum from the crapsNum of the current user's VIP
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DB;

public class User_gameGuess
{
    public User_gameGuess()
    {
    }

    public User_gameGuess(JsonData jsondata)
    {
        this.SetData(jsondata);
    }

    public int num
    {
        get;
        set;
    }

    public int win
    {
        get;
        set;
    }

    public int serialWin
    {
        get;
        set;
    }

    public string award
    {
        get;
        set;
    }

    public int awardMax
    {
        get;
        set;
    }

    public int extraNum
    {
        get;
        set;
    }

    public int awardToday
    {
        get;
        set;
    }

    public string name
    {
        get;
        set;
    }

    public void SetData(JsonData jdata)
    {
        // Each key is optional. The int and string casts are strict LitJson conversions, so a
        // value of the wrong JSON type throws instead of converting.
        if (((IDictionary)jdata).Contains("num"))
        {
            this.num = (int)jdata["num"];
        }
        if (((IDictionary)jdata).Contains("win"))
        {
            this.win = (int)jdata["win"];
        }
        if (((IDictionary)jdata).Contains("serialWin"))
        {
            this.serialWin = (int)jdata["serialWin"];
        }
        if (((IDictionary)jdata).Contains("award"))
        {
            this.award = (string)jdata["award"];
        }
        if (((IDictionary)jdata).Contains("awardMax"))
        {
            this.awardMax = (int)jdata["awardMax"];
        }
        if (((IDictionary)jdata).Contains("extraNum"))
        {
            this.extraNum = (int)jdata["extraNum"];
        }
        if (((IDictionary)jdata).Contains("awardToday"))
        {
            this.awardToday = (int)jdata["awardToday"];
        }
        if (((IDictionary)jdata).Contains("name"))
        {
            this.name = (string)jdata["name"];
        }
    }

    public int GetLeastCount()
    {
        // Reads the row whose type is CRAPS_TIMES and uses its value as the base limit. int.Parse
        // throws if value is not an integer string.
        Base_guild_craps baseDB = DBManager.I.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps", "type='CRAPS_TIMES'", string.Empty);
        int num = int.Parse(baseDB.value);
        // Returns the gap between num and limit plus extraNum, whichever side is larger. For
        // example, limit 5 and extraNum 2 give 4 when num is 3, and give 2 when num is 9.
        if (this.num >= num + this.extraNum)
        {
            return this.num - (num + this.extraNum);
        }
        return num + this.extraNum - this.num;
    }

    public int GetVipLeastCount()
    {
        // Looks up the base VIP row for the current user's vip level. No lower bound is applied,
        // so the result is negative when extraNum exceeds crapsNum.
        Base_vip baseVip = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        return baseVip.crapsNum - this.extraNum;
    }
}
