/*
 * Builds a charge row from a LitJson object. The constructor runs SetData, which copies each key
 * that is present into the matching property. Keys that are absent leave their property untouched,
 * so a partial object gives a partly filled row.
 */
using SimpleSQL;
using LitJson;
using System.Collections;
public class Base_charge
{
    /// <summary>
    /// Fields not found in json stay at 0, null or false.
    /// </summary>
    public Base_charge(JsonData json){
        SetData(json);
    }

    [PrimaryKey]
    public int id { get; set; }
    public string picid { get; set; }
    public int zoneid { get; set; }
    public int channelid { get; set; }
    public string fpid { get; set; }
    public int type { get; set; }
    public string name { get; set; }
    public float price { get; set; }
    public int spar { get; set; }
    public int prize { get; set; }
    public string firtPrize { get; set; }
    public string info { get; set; }
    public int isShow { get; set; }
    public int vip { get; set; }
    public int status { get; set; }
    public bool showPos { get; set; }
    public string currency { get; set; }
    public string symbol { get; set; }
    public string property { get; set; }
    /// <summary>
    /// Every check casts json to IDictionary, so json must be a JSON object. Each value is turned
    /// to text with ToString and then parsed. A numeric field holding non-numeric text throws
    /// FormatException and leaves the earlier fields already set. Calling this again on an existing
    /// row overwrites only the keys present and keeps the rest.
    /// </summary>
    public void SetData(JsonData json){
        if(((IDictionary)json).Contains("id"))
            id = int.Parse(json["id"].ToString());
        if(((IDictionary)json).Contains("picid"))
            picid = json["picid"].ToString();
        if(((IDictionary)json).Contains("zoneid"))
            zoneid = int.Parse(json["zoneid"].ToString());
        if(((IDictionary)json).Contains("channelid"))
            channelid = int.Parse(json["channelid"].ToString());
        if(((IDictionary)json).Contains("fpid"))
            fpid = json["fpid"].ToString();
        if(((IDictionary)json).Contains("type"))
            type = int.Parse(json["type"].ToString());
        if(((IDictionary)json).Contains("name"))
            name = json["name"].ToString();
        // price is read as text and then converted with float.Parse.
        if(((IDictionary)json).Contains("price"))
            price = float.Parse(json["price"].ToString());
        if(((IDictionary)json).Contains("spar"))
            spar = int.Parse(json["spar"].ToString());
        if(((IDictionary)json).Contains("prize"))
            prize = int.Parse(json["prize"].ToString());
        if(((IDictionary)json).Contains("firtPrize"))
            firtPrize = json["firtPrize"].ToString();
        if(((IDictionary)json).Contains("info"))
            info = json["info"].ToString();
        if (((IDictionary)json).Contains("isShow"))
            isShow = int.Parse(json["isShow"].ToString());
        if(((IDictionary)json).Contains("vip"))
            vip = int.Parse(json["vip"].ToString());
        if(((IDictionary)json).Contains("status"))
            status = int.Parse(json["status"].ToString());
        // bool.Parse accepts only true or false in any letter case, so text such as 1 or 0 throws.
        if(((IDictionary)json).Contains("showPos"))
            showPos = bool.Parse(json["showPos"].ToString());
        if(((IDictionary)json).Contains("currency"))
            currency = json["currency"].ToString();
        if(((IDictionary)json).Contains("symbol"))
            symbol = json["symbol"].ToString();
        if(((IDictionary)json).Contains("property"))
            property = json["property"].ToString();
    }
}
