/*
 * Records a per-chapter activity count for a player; setData casts all four keys directly to int,
 * so each must be present and hold a JSON integer.
 */
using LitJson;

public class User_copyActNum
{

    public User_copyActNum(JsonData data)
    {
        setData(data);
    }

    //extended properties for the class
    public int id { get; set; }
    public int uid { get; set; }
    public int chapter { get; set; }
    public int num { get; set; }

    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        chapter = (int)data["chapter"];
        num = (int)data["num"];
    }
}
