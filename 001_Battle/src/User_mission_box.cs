/*
 * Mission reward box state whose status text is turned into an array with the ToArray extension on
 * ','.
 */
using LitJson;

public class User_mission_box
{
    public User_mission_box(JsonData d)
    {
        SetData(d);
    }

    public int id { get; set; }

    public int uid { get; set; }

    public string[] status { get; set; }

    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        string s = (string)d["status"];
        status = s.ToArray(',');
    }
}
