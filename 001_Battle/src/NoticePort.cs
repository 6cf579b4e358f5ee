/*
 * Keeps the latest notice parsed from the "baseNotice" field of a JSON reply. Load leaves the
 * previous notice in place when that field is absent.
 */
using LitJson;
using SimpleSQL;

public class NoticePort : IPort
{
    public Base_notice baseNotice;
    public NoticePort()
    {

    }

    ~NoticePort()
    {
    }

    public void Load(JsonData json)
    {
        if (json.Keys.Contains("baseNotice"))
        {
            baseNotice = new Base_notice(json["baseNotice"]);
        }
    }

    public void Destroy()
    {

    }
}

public class Base_notice
{
    public Base_notice(JsonData json)
    {
        // Each value goes through ToString and int.Parse, so numbers and numeric strings both
        // work, while other text throws.
        id = int.Parse(json["id"].ToString());
        starttime = int.Parse(json["starttime"].ToString());
        endtime = int.Parse(json["endtime"].ToString());
        gmtitle = json["gmtitle"].ToString();
        title = json["title"].ToString();
        content = json["content"].ToString();
        time = int.Parse(json["time"].ToString());

    }
    [PrimaryKey]
    public int id { get; set; }
    public int starttime { get; set; }
    public int endtime { get; set; }
    public string gmtitle { get; set; }
    public string title { get; set; }
    public string content { get; set; }
    public int time { get; set; }
}
