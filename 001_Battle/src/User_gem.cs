/*
 * Holds one owned gem stack (id, owner uid, gid, count) and looks up its base definition lazily
 * from DataPort.gem.ListBaseGem by gid. SetData and the constructors clear that cached definition,
 * so a changed gid is looked up again.
 */
using LitJson;

public class User_gem
{
    private Base_gem baseData;
    private JsonData jsonData;

    public User_gem(JsonData jsonData)
    {
        this.SetData(jsonData);
    }

    public User_gem(int gid, int num)
    {
        this.gid = gid;
        this.num = num;
        this.baseData = null;
    }

    public User_gem(int uid, int gid, int num)
    {
        this.uid = uid;
        this.gid = gid;
        this.num = num;
        this.baseData = null;
    }

    public User_gem()
    {
        this.baseData = null;
    }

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

    public int gid
    {
        get;
        set;
    }

    public int num
    {
        get;
        set;
    }

    public Base_gem BaseGem
    {
        get
        {
            if (this.baseData == null)
            {
                // List.Find returns null when no base gem has this gid, so the lookup is retried
                // on every access until one matches.
                this.baseData = DataPort.gem.ListBaseGem.Find((Base_gem d) => d.id == this.gid);
            }
            return this.baseData;
        }
    }

    public void SetData(JsonData d)
    {
        // All four keys are required and cast strictly. A missing key or a non-int value throws.
        this.id = (int)d["id"];
        this.uid = (int)d["uid"];
        this.gid = (int)d["gid"];
        this.num = (int)d["num"];
        this.baseData = null;
    }

    public User_gem Copy()
    {
        // The cached base gem is not carried over, so the copy looks it up again on first use.
        return new User_gem
        {
            id = this.id,
            uid = this.uid,
            gid = this.gid,
            num = this.num
        };
    }
}
