/*
 * Reads id, uid and composite_num from a LitJson object by direct int casts, so each key must be
 * present and hold an integer.
 */
using LitJson;
public class User_composite
{
    public User_composite(LitJson.JsonData data) { SetData(data); }

    public int id { get; set; }
    public int uid { get; set; }
    public int composite_num { get; set; }

    public void SetData(LitJson.JsonData data)
    {
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.composite_num = (int)data["composite_num"];
 
    }
}
