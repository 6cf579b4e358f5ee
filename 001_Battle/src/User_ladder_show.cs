/*
 * Ladder time record; SetData fills only st and et when those keys exist, and id and zoneid are
 * set only through their properties.
 */
using LitJson;
using System;
using System.Linq;
using UnityEngine;

public class User_ladder_show
{
    public User_ladder_show() { }

    public int id { get; set; }

    public int zoneid { get; set; }

    public int st { get; set; }

    public int et { get; set; }

    public void SetData(JsonData jd)
    {
        if (jd.Keys.Contains("st"))
        {
            st = (int)jd["st"];
        }

        if (jd.Keys.Contains("et"))
        {
            et = (int)jd["et"];
        }
    }
}
