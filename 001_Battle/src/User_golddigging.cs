/// <summary>
/// Plain data holder with no parsing. uid is a string, while pid, dignum, click, goldcount and
/// golddiggingtime are ints.
/// </summary>
public class User_golddigging
{
    public User_golddigging()
    {
    }

    public string uid
    {
        get;
        set;
    }

    public int pid
    {
        get;
        set;
    }

    public int dignum
    {
        get;
        set;
    }

    public int click
    {
        get;
        set;
    }

    public int goldcount
    {
        get;
        set;
    }

    public int golddiggingtime
    {
        get;
        set;
    }
}
