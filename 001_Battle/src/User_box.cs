/*
 * Maps a box record from a LitJson object onto properties, each set only when its key is present,
 * so absent keys keep earlier values. The time fields oneET, equipOneET, pokedexET and pete_et are
 * stored as seconds remaining, not as absolute times. Each is computed by subtracting
 * Singleton.Instance.curServerTime when SetData runs, so these values are only correct relative to
 * that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_box
{
    public User_box()
    {
    }

    public User_box(JsonData json)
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
    public int equipOneET { get; set; }
    public int equipNum { get; set; }
    public int pokedexET { get; set; }

    public int pete_et { get; set; }
    public int pete_num { get; set; }
    public int pete_enum { get; set; }

    public void SetData(JsonData json)
    {
        if ((json as IDictionary).Contains("id"))
        {
            this.id = (int)json["id"];
        }
        if ((json as IDictionary).Contains("uid"))
        {
            // int.Parse on the text accepts a number sent as a string, whereas the direct (int)
            // cast used for id needs a JSON integer.
            this.uid = int.Parse(json["uid"].ToString());
        }
        if ((json as IDictionary).Contains("oneET"))
        {
            // Example: oneET 1000 with curServerTime 400 stores 600, and a time already past
            // stores a negative value; the subtraction runs in long and is cast back to int.
            this.oneET = (int)((int)json["oneET"] - (long)Singleton.Instance.curServerTime);
        }
        if ((json as IDictionary).Contains("isGetFirstPrize"))
        {
            // bool.Parse accepts the text True or False in any case, so a numeric flag such as 1
            // throws FormatException.
            this.isGetFirstPrize = bool.Parse(json["isGetFirstPrize"].ToString());
        }
        if ((json as IDictionary).Contains("num"))
        {
            this.num = (int)json["num"];
        }
        if ((json as IDictionary).Contains("equipOneET"))
        {
            this.equipOneET = (int)((int)json["equipOneET"] - (long)Singleton.Instance.curServerTime);
        }
        if ((json as IDictionary).Contains("equipNum"))
        {
            this.equipNum = (int)json["equipNum"];
        }
        if ((json as IDictionary).Contains("pokedexET"))
        {
            this.pokedexET = (int)((int)json["pokedexET"] - (long)Singleton.Instance.curServerTime);
        }
        // These keys are tested through json.Keys instead of the IDictionary cast; both only check
        // whether the key is present.
        if (json.Keys.Contains("pete_et"))
        {
            this.pete_et = (int)((int)json["pete_et"] - (long)Singleton.Instance.curServerTime);
        }
        if (json.Keys.Contains("pete_num"))
        {
            this.pete_num = int.Parse(json["pete_num"].ToString());
        }
        if (json.Keys.Contains("pete_enum"))
        {
            this.pete_enum = int.Parse(json["pete_enum"].ToString());
        }
    }
}
