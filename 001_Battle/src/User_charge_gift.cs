/*
 * Describes one charge gift pack parsed from a LitJson object, with each field assigned only when
 * its key is present. Prices are parsed through Func.str2NumberFloat with NumberStyles.Any, and
 * GetCout divides price by priceOrg to get the discount ratio. giftProperty is kept as raw JSON
 * text and parsed on demand by GiftProperty. SetData first clears that parsed cache through
 * UpdateData, so new text is parsed again on the next read.
 */
using System;
using LitJson;
using SimpleSQL;
using System.Globalization;

public class User_charge_gift
{
    string _color;

    public User_charge_gift()
    {
    }

    public User_charge_gift(JsonData jd)
    {
        SetData(jd);
    }

    public int uid { get; set; }
    public string title { get; set; }
    public string name { get; set; }
    public int statue { get; set; }
    public int sort { get; set; }
    public float price { get; set; }
    /// <summary>
    /// 原价
    /// </summary>
    public float priceOrg { get; set; }
    public int timeEnd { get; set; }
    public string awards { get; set; }
    public int gid { get; set; }
    public string pic { get; set; }
    public int spar { get; set; }
    public int ggid { get; set; }
    /// <summary>
    /// 折扣钻石符号
    /// </summary>
    public string symbol { get; private set; }
    public int type { get; set; }
    /// <summary>
    /// 礼包不同类型的数据
    /// </summary>
    public string giftProperty { get; set; }
    public string property { get; set; }
    public string fpid { get; set; }

    /// <summary>
    /// Only discards the parsed GiftProperty cache; the stored fields keep their values.
    /// </summary>
    public void UpdateData()
    {
        _giftProperty = null;
      }
    public void SetData(JsonData jd)
    {
        // Must run before the fields are read, otherwise GiftProperty would keep returning the
        // tree parsed from the previous giftProperty text.
        UpdateData();
        if (jd.Keys.Contains("uid"))
        {
            // Direct int casts like this one need the value to be a JSON integer; a numeric string
            // would throw InvalidCastException.
            uid = (int)jd["uid"];
        }
        if (jd.Keys.Contains("title"))
        {
            title = jd["title"].ToString();
        }
        if (jd.Keys.Contains("name"))
        {
            name = jd["name"].ToString();
        }
        if (jd.Keys.Contains("statue"))
        {
            statue = (int)jd["statue"];
        }
        if (jd.Keys.Contains("sort"))
        {
            sort = (int)jd["sort"];
        }
        if (jd.Keys.Contains("price"))
        {
            // NumberStyles.Any lets the text carry a sign, thousands separators, an exponent or a
            // currency symbol.
            price = Func.str2NumberFloat(jd["price"].ToString(), NumberStyles.Any);
        }
        if (jd.Keys.Contains("priceOrg"))
        {
            priceOrg = Func.str2NumberFloat(jd["priceOrg"].ToString(), NumberStyles.Any);
        }
        if (jd.Keys.Contains("timeEnd"))
        {
            timeEnd = (int)jd["timeEnd"];
        }
        if (jd.Keys.Contains("awards"))
        {
            awards = jd["awards"].ToString();
        }
        if (jd.Keys.Contains("gid"))
        {
            gid = (int)jd["gid"];
        }
        if (jd.Keys.Contains("pic"))
        {
            pic = jd["pic"].ToString();
        }
        if (jd.Keys.Contains("spar"))
        {
            spar = (int)jd["spar"];
        }
        if (jd.Keys.Contains("ggid"))
        {
            ggid = (int)jd["ggid"];
        }
        if (jd.Keys.Contains("symbol"))
        {
            // The setter is private, so outside code can change symbol only through SetData.
            symbol = jd["symbol"].ToString();
        }
        if (jd.Keys.Contains("type"))
        {
            type = (int)jd["type"];
        }
        if (jd.Keys.Contains("giftProperty"))
        {
            giftProperty = jd["giftProperty"].ToString();
        }
        if (jd.Keys.Contains("property"))
        {
            property = jd["property"].ToString();
        }
        if (jd.Keys.Contains("fpid"))
        {
            fpid = jd["fpid"].ToString();
        }
    }
    JsonData _giftProperty;
    public JsonData GiftProperty
    {
        get
        {
            // Parsed once and then reused until UpdateData clears it, which SetData does on every
            // call.
            if (_giftProperty == null)
            {
                _giftProperty = JsonMapper.ToObject(giftProperty);
            }
            return _giftProperty;
        }
    }
    /// <summary>
    /// 折扣
    /// </summary>
    /// <returns></returns>
    public float GetCout()
    {//现价/原价
        // Example: price 6 and priceOrg 10 give 0.6; a priceOrg of 0 gives Infinity or NaN under
        // float division instead of throwing.
        return price / priceOrg;
    }
}
