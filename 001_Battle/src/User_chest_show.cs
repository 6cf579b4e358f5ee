/*
 * Holds a treasure chest activity time window; SetData updates st and et only for keys that are
 * present, and no JSON key here sets id or zoneid.
 */
using UnityEngine;
using LitJson;

public class User_chest_show
{
    public User_chest_show()
    { }
    public int id { get; set; }
    /// <summary>
    /// (0,1)用来标记当前请求是否结束,  根据标记号绘制区域显示详情
    /// </summary>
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
