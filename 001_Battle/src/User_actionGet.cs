/*
 * Holds activity claim state as a split status array plus a timestamp, built either from a JSON
 * record or from an actGet string and time, the same pair User passes to OnActionGetNew.
 */
using LitJson;

public class User_actionGet
{ 
    public User_actionGet(JsonData data)
    {
        SetData(data);
    }

    public User_actionGet(string actGet, int actGetTime)
    {
        // A null actGet (User has received actGetTime but never actGet) gives no status.
        status = actGet.ToArray(',',true,true);
        lastTime = actGetTime;
    }
    public int id { get; set; }
    public int uid { get; set; }
    public string[] status { get; set; }
    public int lastTime { get; set; }

    /// <summary>
    /// Lets an existing instance take a new pair, parsed the same way as in the two-argument
    /// constructor.
    /// </summary>
    public void Load(string actGet, int actGetTime)
    {
        status = actGet.ToArray(',',true,true);
        lastTime = actGetTime;
    }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        // Split from the text form of the JSON value.
        status = data["status"].ToString().ToArray(',', true, true);
        lastTime = (int)data["lastTime"];
    }
}
