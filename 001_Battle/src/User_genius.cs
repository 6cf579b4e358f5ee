/// <summary>
/// Plain holder for id, gid, lv and isUse as ints, with uid held as a string. It has no parsing or
/// logic.
/// </summary>
public class User_genius
{
    public User_genius()
    {
    }

    public int id
    {
        get;
        set;
    }

    public string uid
    {
        get;
        set;
    }

    public int gid
    {
        get;
        set;
    }

    public int lv
    {
        get;
        set;
    }

    public int isUse
    {
        get;
        set;
    }
}
