/*
 * Holds one guild science entry (sid, level, experience) and lazily loads its base row from
 * base_guild_science by id. Reset drops the cached row, and Copy leaves it out.
 */
using DB;

public class User_guild_science
{
    private Base_guild_science baseData;

    public User_guild_science()
    {
    }

    public User_guild_science(int sid, int lv, int exp)
    {
        this.sid = sid;
        this.lv = lv;
        this.exp = exp;
    }

    public int sid
    {
        get;
        set;
    }

    public int lv
    {
        get;
        set;
    }

    public int exp
    {
        get;
        set;
    }

    public Base_guild_science BaseGuildScience
    {
        get
        {
            if (this.baseData == null)
            {
                this.baseData = DBManager.I.DBH.SelectFirstDB<Base_guild_science>("base_guild_science", "id=" + this.sid, string.Empty);
            }
            return this.baseData;
        }
    }

    public int Count()
    {
        // lv indexes ListCount directly, so it must stay below ListCount's length; IsLvTop checks
        // exactly that.
        return int.Parse(this.BaseGuildScience.ListCount[this.lv]);
    }

    public void Reset()
    {
        this.baseData = null;
    }

    public User_guild_science Copy()
    {
        return new User_guild_science
        {
            sid = this.sid,
            lv = this.lv,
            exp = this.exp
        };
    }

    public bool IsLvTop()
    {
        // With 5 ListCount entries, lv 4 is not top and Count reads entry 4, while lv 5 is top.
        return this.lv + 1 > this.BaseGuildScience.ListCount.Length;
    }
}
