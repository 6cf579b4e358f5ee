/*
 * Maps a box draw record from a LitJson object onto properties, each set only when its key is
 * present. oneET is turned into seconds remaining by subtracting Singleton.Instance.curServerTime
 * when SetData runs, so it goes stale as time passes unless the record is loaded again. The
 * counters are parsed from their text form, so numeric strings are accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_box_pump
{
    public User_box_pump()
    {
    }

    public User_box_pump(JsonData json)
    {
        this.SetData(json);
    }

    //extended properties for the class
    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int oneET { get; set; }
    public bool isGetFirstPrize { get; set; }
    public int num { get; set; }
    public int redNum { get; set; }
    public int limitnum { get; set; }
    public int limitRedNum { get; set; }
    public int boxnum { get; set; }
    public void SetData(JsonData json)
    {
        if ((json as IDictionary).Contains("id"))
        {
            this.id = int.Parse(json["id"].ToString());
        }
        if ((json as IDictionary).Contains("uid"))
        {
            this.uid = int.Parse(json["uid"].ToString());
        }
        if ((json as IDictionary).Contains("oneET"))
        {
            // Example: a server value of 5000 at curServerTime 4700 is stored as 300; the JsonData
            // must hold an int or the cast throws InvalidCastException.
            this.oneET = (int)((int)json["oneET"] - (long)Singleton.Instance.curServerTime);
        }
        if ((json as IDictionary).Contains("isGetFirstPrize"))
        {
            // bool.Parse needs the text True or False in any case, so a numeric flag would throw
            // FormatException.
            this.isGetFirstPrize = bool.Parse(json["isGetFirstPrize"].ToString());
        }
        if ((json as IDictionary).Contains("num"))
        {
            this.num = int.Parse(json["num"].ToString());
        }
        if ((json as IDictionary).Contains("redNum"))
        {
            this.redNum = int.Parse(json["redNum"].ToString());
        }
        if ((json as IDictionary).Contains("limitnum"))
        {
            this.limitnum = int.Parse(json["limitnum"].ToString());
        }
        if ((json as IDictionary).Contains("limitRedNum"))
        {
            this.limitRedNum = int.Parse(json["limitRedNum"].ToString());
        }
        if (json.Keys.Contains("boxnum"))
        {
            this.boxnum = int.Parse(json["boxnum"].ToString());
        }
    }
}
