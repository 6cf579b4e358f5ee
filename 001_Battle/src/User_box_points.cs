/*
 * Holds a player's box points record and answers how many times a shop item has been exchanged.
 * SetData keeps the raw opid and rpid strings and splits each into an array with the ToArray
 * extension. num then searches rpidArr before opidArr for an entry whose id matches the item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_box_points
{


    public User_box_points()
    {
    }

    public User_box_points(JsonData json)
    {
        this.SetData(json);
    }

    //extended properties for the class
    [PrimaryKey]
    public int id { get; set; }
    public int uid { get; set; }
    public string opid { get; set; }
    public string rpid { get; set; }
    /// <summary>
    /// Split forms of opid and rpid; each stays null until its key arrives, and num skips a null
    /// array.
    /// </summary>
    string[] opidArr;
    string[] rpidArr;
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
        if ((json as IDictionary).Contains("opid"))
        {
            this.opid = json["opid"].ToString();
            opidArr = opid.ToArray();
        }
        if ((json as IDictionary).Contains("rpid"))
        {
            this.rpid = json["rpid"].ToString();
            rpidArr = rpid.ToArray();
        }
    }
    /// <summary>
    /// 获取当前兑换次数
    /// </summary>
    /// <param name="baseVo"></param>
    /// <returns></returns>
    public int num(Base_box_score_shop baseVo)
    {
        string idStr = baseVo.id.ToString();
        string[] chargeArr = null;
        // rpid is searched first, so an id present in both strings takes its count from rpid.
        for (int i = 0; rpidArr != null && i < rpidArr.Length; i++)
        {
            // ToArray(':') gives the entry's id as element 0 and its stored count as element 1.
            chargeArr = rpidArr[i].ToArray(':');
            if (chargeArr[0].Equals(idStr))
                return int.Parse(chargeArr[1]) + 1;
        }
        for (int i = 0; opidArr != null && i < opidArr.Length; i++)
        {
            chargeArr = opidArr[i].ToArray(':');
            if (chargeArr[0].Equals(idStr))
                return int.Parse(chargeArr[1]) + 1;
        }
        return 1;
    }
}
