/*
 * Exchange record for an activity shop item. Assigning aid, which SetData does, also looks up the
 * matching Base_activityShop in DataPort.activity.baseActShop. Writing _aid directly skips that
 * lookup and leaves baseData as it was.
 */
using GM;
using LitJson;

public class User_activityShop
{
    public User_activityShop(JsonData d)
    {
        SetData(d);
    }

    public int id
    {
        set;
        get;
    }
    public int uid
    {
        set;
        get;
    }

    public int _aid { get; set; }
    public int aid
    {
        set
        {
            _aid = value;
            SetBaseData();
        } 
        get
        {
            return _aid;
        }
    }

    public int cur//已经兑换的次数
    {
        set;
        get;
    }
    //扩展
    public Base_activityShop baseData
    {
        get;
        private set;
    }
    
    public void SetData(JsonData d)
    {
        id = (int)d["id"];
        uid = (int)d["uid"];
        aid = (int)d["aid"];
        cur = (int)d["cur"];
    }
    
    /// <summary>
    /// Scans the list linearly and keeps the first entry whose id equals aid; baseData becomes null
    /// when no entry matches.
    /// </summary>
    private void SetBaseData()
    {
        foreach (Base_activityShop bd in DataPort.activity.baseActShop)
        {
            if (bd.id == aid)
            {
                baseData = bd;
                return;
            }
        }
        
        baseData = null;
    }

    //  int
    //  id
    //  主键

    //int
    //uid
    //用户ID

    //int
    //aid
    //兑换道具策划ID

    //int
    //cur
    //已经兑换的次数
}
