/*
 * Maps a JSON record of id, uid, spar, gold, multiple and timeStamp onto int properties in a
 * single SetData pass.
 */
using LitJson;

public class User_gold_pointing
{
    public User_gold_pointing(JsonData json)
    {
        this.SetData(json);
    }

    public int id
    {
        get;
        set;
    }

    public int uid
    {
        get;
        set;
    }

    public int spar
    {
        get;
        set;
    }

    public int gold
    {
        get;
        set;
    }

    public int multiple
    {
        get;
        set;
    }

    public int timeStamp
    {
        get;
        set;
    }

    public void SetData(JsonData json)
    {
        this.id = (int)json["id"];
        // Only uid is parsed from text, so it accepts either a JSON number or a numeric string.
        // The other fields are strict int casts, and every key is required.
        this.uid = int.Parse(json["uid"].ToString());
        this.spar = (int)json["spar"];
        this.gold = (int)json["gold"];
        this.multiple = (int)json["multiple"];
        this.timeStamp = (int)json["timeStamp"];
    }
}
