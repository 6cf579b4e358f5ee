/*
 * Holds a player's progress on one activity copy stage and loads Base_copyActivity lazily from the
 * base_copyActivity table by copyID, keeping it until clearBaseData. setData needs every key, with
 * integers as JSON integers and share as a JSON string. It splits share on commas and counts
 * starNum from the starMissionStatus entries equal to 1.
 */
using LitJson;
using System;

public class User_copyActivity
{

    public User_copyActivity() { }
    public User_copyActivity(JsonData data)
    {
        setData(data);
    }

    private Base_copyActivity tData;

    //extended properties for the class
    public int id { get; set; }
    public int uid { get; set; }
    public int copyID { get; set; }
    public int chapter { get; set; }
    public int copyType { get; set; }
    public int starNum { get; set; }
    public string[] starMissionStatus { get; set; }
    private string share { get;  set; }
    /// <summary>
    /// 拆分分享功能 
    /// </summary>
    public string[] shareArr { get;  set; }
    public int isPass { get; set; }
    public int isFirst { get; set; }
    public int num { get; set; }
    public int resetNum { get; set; }
    public Base_copyActivity baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DB.DBManager.I.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + copyID);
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
       
        // Direct casts throw InvalidCastException when a value arrives as a string, unlike
        // User_copy, which parses the text.
        id = (int)data["id"];
        uid = (int)data["uid"];
        copyID = (int)data["copyID"];
        chapter = (int)data["chapter"];
        copyType = (int)data["copyType"];
        share = (string)data["share"];
        shareArr= share.Split(',');
        isPass = (int)data["isPass"];
        isFirst = (int)data["isFirst"];
        num = (int)data["num"];
        resetNum = (int)data["resetNum"];
        // Zeroed first because setData can run again on the same object; entries 1, 1 and 0 count
        // as 2.
        starNum = 0;
        starMissionStatus = data["starMissionStatus"].ToString().ToArray();
        for (int i = 0; i < starMissionStatus.Length; i++)
        {
            if (starMissionStatus[i].Equals("1"))
            {
                starNum++;
            }
        }
    }
}
