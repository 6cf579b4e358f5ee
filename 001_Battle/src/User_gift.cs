/*
 * Maps a JSON gift record onto id, uid, iid and num, with id marked as the SimpleSQL primary key.
 */
using SimpleSQL;
using LitJson;

public class User_gift
{
    public User_gift(JsonData data)
    {
        this.SetData(data);
    }

    [PrimaryKey]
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

    public int iid
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public void SetData(JsonData data)
    {
        // Every key must be present and hold an int, or the cast throws.
        this.id = (int)data["id"];
        this.uid = (int)data["uid"];
        this.iid = (int)data["iid"];
        this.num = (int)data["num"];
    }
}
