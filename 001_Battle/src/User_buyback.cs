/*
 * Holds a player's buyback offer parsed from a LitJson object and answers time questions against
 * Singleton.Instance.curServerTime: whether the offer has ended, and which day of the offer it is.
 * baseData searches DataPort.bugBack.ListBase by bid on every call without caching, and returns
 * null when nothing matches.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System;

public class User_buyback
{

    public User_buyback(JsonData data)
    {
        SetData(data);
    }

    // U_ID	int	用户ID	主键	
    public int id { get; set; }
    // U_UID	bigint	UID	主键	
    public int uid { get; set; }
    // U_GID	int	礼包ID	主键	
    public int bid { get; set; }
    // U_ISGET	tinyint	是否领取	默认值0	
    public bool isGet { get; set; }
    // U_STIME	int	开始时间		
    public int stime { get; set; }
    // U_ETIME	int	结束时间		
    public int etime { get; set; }
    // U_NUM	int	已购次数		
    public int num { get; set; }
    // U_MAX	int	最大购买次数		
    public int max { get; set; }
    public string param { get; set; }

    public bool overdue()
    {//是否过期
        // An end time equal to the current server time already counts as expired.
        return etime - Singleton.Instance.curServerTime <= 0;
    }

    public int Days()
    {
        int firstDeltaTime = Singleton.Instance.curServerTime - this.stime;

        // Any elapsed time under one day returns day 1, including a negative one before stime.
        if (firstDeltaTime < 60 * 60 * 24)
        {
            return 1;
        }
        else
        {
            // Later days round up: 90000 seconds elapsed is about 1.04 days, giving day 2, and
            // exactly 172800 seconds gives 2.
            float days = firstDeltaTime / 86400f;
            double d = (double)days;
            return (int)System.Math.Ceiling(d);
        }
    }

    public Base_buyback baseData()
    {
        return DataPort.bugBack.ListBase.Find((Base_buyback p) => { return p.id == this.bid; });
    }


    public void SetData(LitJson.JsonData data)
    {
        IDictionary dic = data;
        if (dic.Contains("id")) { this.id = (int)data["id"]; }
        if (dic.Contains("uid")) { this.uid = (int)data["uid"]; }
        if (dic.Contains("bid")) { this.bid = int.Parse(data["bid"].ToString()); }
        // Only the text 1 counts as true; 0, true or any other value gives false.
        if (dic.Contains("isGet")) { this.isGet = data["isGet"].ToString().Equals("1") ? true : false; }
        if (dic.Contains("stime")) { this.stime = int.Parse(data["stime"].ToString()); }
        if (dic.Contains("etime")) { this.etime = int.Parse(data["etime"].ToString()); }
        if (dic.Contains("num")) { this.num = int.Parse(data["num"].ToString()); }
        if (dic.Contains("max")) { this.max = int.Parse(data["max"].ToString()); }
        if (dic.Contains("param")) { this.param = data["param"].ToString(); }

    }
}
