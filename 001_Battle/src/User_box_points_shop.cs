/*
 * Maps a box points shop record from a LitJson object onto properties, each assigned only when its
 * key is present, so missing keys leave earlier values. Integer fields go through int.Parse on the
 * value's text, so a number sent as a string is accepted while non-numeric text throws
 * FormatException. opid and rpid are kept as raw strings with no splitting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_box_points_shop
{
    public User_box_points_shop()
    {
    }

    public User_box_points_shop(JsonData json)
    {
        this.SetData(json);
    }

    //extended properties for the class
    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public int otime { get; set; }
    public int rtime { get; set; }
    public string opid { get; set; }
    public string rpid { get; set; }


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
        if ((json as IDictionary).Contains("otime"))
        {
            this.otime = int.Parse(json["otime"].ToString());
        }
        if ((json as IDictionary).Contains("rtime"))
        {
            this.rtime = int.Parse(json["rtime"].ToString());
        }
        if ((json as IDictionary).Contains("opid"))
        {
            this.opid = json["opid"].ToString();
        }
        if ((json as IDictionary).Contains("rpid"))
        {
            this.rpid = json["rpid"].ToString();
        }
    }
}
