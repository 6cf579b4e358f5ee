/*
 * Holds activity action state from JSON: ids, a comma-split status array and a last time. SetData
 * needs all four keys and replaces every field.
 */
using LitJson;

public class User_activityAction
{

    public User_activityAction(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public string[] status { get; set; }
    public int lastTime { get; set; }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        status = data["status"].ToString().ToArray(',', true, true);
        lastTime = (int)data["lastTime"];
    }
}
