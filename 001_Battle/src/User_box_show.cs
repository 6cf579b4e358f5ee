/*
 * Copies a box display entry from a LitJson object, setting id, type, time and pid only for keys
 * that are present. id uses a direct int cast, so it must arrive as a JSON integer. type is parsed
 * from text, and time and pid are kept as strings.
 */
using System;   
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;

public class User_box_show
{
    public User_box_show()
    {
    }

    public User_box_show(JsonData json)
    {
        this.SetData(json);
    }

    //extended properties for the class
    [PrimaryKey]
    public int id { get; set; }
    public int type { get; set; }
    public string time { get; set; }
    public string pid { get; set; }
    public void SetData(JsonData json)
    {
        
        if ((json as IDictionary).Contains("id"))
        {
            this.id = (int)json["id"];
        }
        if ((json as IDictionary).Contains("type"))
        {
            this.type = int.Parse(json["type"].ToString());
        }
        if ((json as IDictionary).Contains("time"))
        {
            this.time = json["time"].ToString();
        }
        if ((json as IDictionary).Contains("pid"))
        {
            this.pid = json["pid"].ToString();
        }
    }
}
