/*
 * Parses a player's charge card state from a LitJson object. Every field except viewMonth and
 * viewExtreme is read unconditionally, so a missing key or a wrongly typed value throws. The two
 * view fields fall back to -1 when absent, which keeps an unsent value apart from a sent 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_charge_card
{
    public User_charge_card(JsonData json)
    {
        this.SetData(json);
    }

    //extended properties for the class
    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public bool isBuy { get; set; }
    public long buyTime { get; set; }
    public bool isGet { get; set; }
    public int daysNum { get; set; }


    public bool isBuyExtreme { get; set; }//是否购买了至臻卡
    public bool isGetExtreme { get; set; }//至臻卡是否领取
    public long buyExtremeTime { get; set; }

    public long todayLogin { get; set; }  //上次登录领取日期  

    public int viewMonth { get; set; }   // 月卡打开界面获取
    public int viewExtreme { get; set; }   // 至臻卡打开界面获取
    public void SetData(JsonData json)
    {
        this.id = (int)json["id"];
        this.uid = int.Parse(json["uid"].ToString());
        // The bool casts need JSON booleans; a 0 or 1 number would throw InvalidCastException.
        this.isBuy = (bool)json["isBuy"];
        // buyTime, buyExtremeTime and todayLogin are parsed from text into long, so either a
        // number or a numeric string is accepted.
        this.buyTime = long.Parse(json["buyTime"].ToString());
        this.isGet = (bool)json["isGet"];
        this.daysNum = (int)json["daysNum"];

        this.isBuyExtreme = (bool)json["isBuyExtreme"];
        this.isGetExtreme = (bool)json["isGetExtreme"];
        this.buyExtremeTime = long.Parse(json["buyExtremeTime"].ToString());

        this.todayLogin = long.Parse(json["todayLogin"].ToString());
        if ((json as IDictionary).Contains("viewMonth"))
            this.viewMonth = int.Parse(json["viewMonth"].ToString());
        else
            this.viewMonth = -1;
        if ((json as IDictionary).Contains("viewExtreme"))
            this.viewExtreme = int.Parse(json["viewExtreme"].ToString());
        else
            this.viewExtreme = -1;
    }
}
