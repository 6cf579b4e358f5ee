/*
 * A monster exchange record for one user, read from JSON with all four keys required.
 */
using LitJson;
using DB;

public class User_monster
{
    public User_monster(JsonData data)
    {
        SetData(data);
    }
    /// <summary>
    /// 主键
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 基础ID
    /// </summary>
    public int mid { get; set; }

    /// <summary>
    /// 剩余兑换次数
    /// </summary>
    public int num { get; set; }
    /// <summary>
    /// 基础数据
    /// </summary>
    public Base_monster baseData
    {
        get
        {
            // The list is searched on every read with no caching. It returns the first entry whose
            // id equals mid, or null when none matches.
            return DataPort.monsterC.listBaseMonster.Find(delegate(Base_monster p)
            {
                return p.id == mid;
            });
        }
    }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        mid = (int)data["mid"];
        num = (int)data["num"];
    }
}
