/*
 * Holds a player's progress on one copy stage parsed from a LitJson object, and loads the
 * Base_copy configuration lazily from base_copy by copyID until clearBaseData resets it. setData
 * reads every key unconditionally and splits share on commas. It derives starNum by counting the
 * starMissionStatus entries equal to 1.
 */
using LitJson;
using System;


public class User_copy
{
    public User_copy() { }
    public User_copy(JsonData data)
    {
        setData(data);
    }

    private Base_copy tData;

    public int id { get; set; }
    public int uid { get; set; }
    public int copyID { get; set; }
    public int chapter { get; set; }
    public int copyType { get; set; }
    public int starNum { get; set; }
    public string[] starMissionStatus { get; set; }
    private string share { get;  set; }
    public string[] shareArr { get;  set; }
    public int isPass { get; set; }
    public int isFirst { get; set; }
    public int num { get; set; }
    public int resetNum { get; set; }
    public Base_copy baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DB.DBManager.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + copyID);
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
       
        // Each integer goes through Int32.Parse on the value's text, so numbers sent as strings
        // are accepted; a missing key throws.
        id = Int32.Parse( data["id"].ToString());
        uid = Int32.Parse( data["uid"].ToString());
        copyID = Int32.Parse( data["copyID"].ToString());
        chapter = Int32.Parse( data["chapter"].ToString());
        copyType = Int32.Parse( data["copyType"].ToString());
        // The string cast needs a JSON string; a share of a,b splits into two entries, and an
        // empty string into one empty entry.
        share = (string)data["share"];
        shareArr= share.Split(',');
        isPass = Int32.Parse( data["isPass"].ToString());
        isFirst = Int32.Parse( data["isFirst"].ToString());
        num = Int32.Parse( data["num"].ToString());
        resetNum = Int32.Parse( data["resetNum"].ToString());
        // Reset before counting so a repeated setData does not add to the old total; if ToArray
        // yields 1, 0 and 1, starNum becomes 2.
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
