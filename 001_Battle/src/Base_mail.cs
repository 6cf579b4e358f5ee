/*
 * Holds one mail record read from a LitJson object. The constructor copies every field once, and
 * the read-only properties then return those values unchanged. Numeric fields are parsed from the
 * JSON value's text, so a value sent as a JSON number or as a numeric string both work. Only url
 * is optional and public; when its key is absent it stays null.
 */
using System;
using LitJson;

public class Base_mail
{
    private int id;
    private string title;
    private string content;
    private string prizes;
    private int time;
    private int startlv;
    private int endlv;
    private int regtime_s;
    private int regtime_e;
    private int starttime;
    private int endtime;
    public string url;
    /// <summary>
    /// int.Parse throws FormatException when a numeric field's text isn't an integer, so 12 or "12"
    /// pass but "12.5" fails. The (string) casts require JSON string values.
    /// </summary>
    public Base_mail(JsonData json)
    {
        this.id = int.Parse(json["id"].ToString());
        this.title = (string)json["title"];
        this.content = (string)json["content"];
        this.prizes = (string)json["prizes"];
        this.time = int.Parse(json["time"].ToString());
        this.startlv = int.Parse(json["startlv"].ToString());
        this.endlv = int.Parse(json["endlv"].ToString());
        this.regtime_s = int.Parse(json["regtime_s"].ToString());
        this.regtime_e = int.Parse(json["regtime_e"].ToString());
        this.starttime = int.Parse(json["starttime"].ToString());
        this.endtime = int.Parse(json["endtime"].ToString());

        // url is checked with Contains first, so mails without it still construct, and readers of
        // url must handle null.
        if (json.Contains("url"))
        {
            this.url = json["url"].ToString();
        }
    }
    public int Id
    {
        get
        {
            return this.id;
        }
    }

    public string Title
    {
        get
        {
            return this.title;
        }
    }

    public string Content
    {
        get
        {
            return this.content;
        }
    }

    public string Prizes
    {
        get
        {
            return this.prizes;
        }
    }

    public int Time
    {
        get
        {
            return this.time;
        }
    }

    public int Startlv
    {
        get
        {
            return this.startlv;
        }
    }

    public int Endlv
    {
        get
        {
            return this.endlv;
        }
    }

    public int Regtime_s
    {
        get
        {
            return this.regtime_s;
        }
    }

    public int Regtime_e
    {
        get
        {
            return this.regtime_e;
        }
    }

    public int Starttime
    {
        get
        {
            return this.starttime;
        }
    }

    public int Endtime
    {
        get
        {
            return this.endtime;
        }
    }
}
