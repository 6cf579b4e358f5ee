/*
 * Tracks a player's dig activity state. setData splits the comma-separated type, status, award and
 * fight strings into arrays, and drops the cached Base_copyActivity_dig so baseData reloads it by
 * copyID. GetLeastNum combines the purchase count with values from DataPort.BaseInit to get the
 * digs left, and IsCanDig allows digging only while that number is above zero.
 */
using UnityEngine;
using LitJson;

public class User_copyActivity_dig
{

    public User_copyActivity_dig() { }
    public User_copyActivity_dig(JsonData data)
    {
        setData(data);
    }

    private Base_copyActivity_dig tData;

    //extended properties for the class
    public int uid { get; set; }
    public int copyID { get; set; }
    public string type { get; set; }
    public string[] typeArr { get; set; }
    public string status { get; set; }
    public string[] statusArr { get; set; }
    public int num { get; set; }
    public string award { get; set; }
    public string[] awardArr { get; set; }
    public string fight { get; set; }
    public string[] fightArr { get; set; }
    public int isBox { get; set; }
    public int isPass { get; set; }
    public int isDouble { get; set; }
    public int refresh { get; set; }
    public long datetime { get; set; }
    public int buytimes { get; set; }
    public int dig_time { get; set; }
    public Base_copyActivity_dig baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DB.DBManager.I.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivityDig", "id=" + copyID);
            }
            return tData;
        }
    }

    public void clearBaseData()
    {
        tData = null;
    }

    public void setData(JsonData data)
    {
        uid = (int)data["uid"];
        copyID = (int)data["copyID"];
        type = (string)data["type"];
        // A string without commas gives a one-element array, and an empty string gives one empty
        // entry.
        typeArr = type.Split(',');
        status = (string)data["status"];
        statusArr = status.Split(',');
        award = (string)data["award"];
        awardArr = award.Split(',');
        fight = (string)data["fight"];
        fightArr = fight.Split(',');
        num = (int)data["num"];
        isPass = (int)data["isPass"];
        isBox = (int)data["isBox"];
        isDouble = (int)data["isDouble"];
        refresh = (int)data["refresh"];
        datetime = (long)data["datetime"];
        // When these keys are absent, buytimes and dig_time keep their previous values, or 0 on a
        // new object.
        if (data.Keys.Contains("buytimes"))
        {
            buytimes = (int)data["buytimes"];
        }
        if (data.Keys.Contains("dig_time"))
        {
            dig_time = (int)data["dig_time"];
        }
        // Cleared so the next baseData read loads the row for the possibly new copyID.
        tData = null;
    }
    /// <summary>
    /// 当前挖掘次数
    /// </summary>
    public  int  GetLeastNum()
    {
        Base_init baseInit = DataPort.BaseInit;
        // Example: buytimes 2, num_add_dig 3, num_refresh_dig 5 and dig_time 4 give 2*3+5-4 = 7;
        // the result goes negative when dig_time exceeds the allowance.
        return this.buytimes* baseInit.num_add_dig+ baseInit.num_refresh_dig-dig_time;
    }
    /// <summary>
    /// 是否可挖掘
    /// </summary>
    /// <returns></returns>
    public bool IsCanDig()
    {
        // Zero or a negative count of remaining digs returns false.
        return GetLeastNum()>0;
    }
}
