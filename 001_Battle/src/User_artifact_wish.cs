/*
 * Artifact wish state read from JSON. Every key is optional, so SetData can apply partial updates
 * on top of the existing values. free is kept as the text form of its JSON value, while the other
 * fields are read with int casts.
 */
using System;
using LitJson;

public class User_artifact_wish
{
    /// <summary>
    /// Leaves every field at its default for code that fills it without JSON.
    /// </summary>
    public User_artifact_wish()
    {
    }

    public User_artifact_wish(JsonData jd)
    {
        SetData(jd);
    }

    public int id { get; set; }
    public int uid { get; set; }

    public int lv { get; set; }
    public int exp { get; set; }
    public string free { get; set; }

    public int time { get; set; }
    public int wish { get; set; }
    public int free2 { get; set; }

    public void SetData(JsonData jd)
    {
        if (jd.Keys.Contains("id"))
        {
            id = (int)jd["id"];
        }
        if (jd.Keys.Contains("uid"))
        {
            uid = (int)jd["uid"];
        }
        if (jd.Keys.Contains("lv"))
        {
            lv = (int)jd["lv"];
        }
        if (jd.Keys.Contains("exp"))
        {
            exp = (int)jd["exp"];
        }
        if (jd.Keys.Contains("free"))
        {
            // ToString accepts any JSON type here, so free holds the text of whatever value was
            // sent.
            free = jd["free"].ToString();
        }
        if (jd.Keys.Contains("time"))
        {
            time = (int)jd["time"];
        }
        if (jd.Keys.Contains("wish"))
        {
            wish = (int)jd["wish"];
        }
        if (jd.Keys.Contains("free2"))
        {
            free2 = (int)jd["free2"];
        }
    }
}
