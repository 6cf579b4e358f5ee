/// <summary>
/// Plain row tying a skill level to a sort value, the minimum role level it requires and a cost
/// text. Nothing here parses the cost.
/// </summary>
public class Base_skill_lv
{
    public Base_skill_lv()
    {
        
    }
    
    /** 
     * 等级
     */
    public int lv
    {
        get;
        set;
    }
    
    /**
     * 技能属性加成
     */
    public int sort
    {
        get;
        set;
    }
    
    /**
     * 达到该等级角色的最低等级
     */
    public int roleLv
    {
        get;
        set;
    }
    
    /**
     * Array
     */
    public string cost
    {
        get;
        set;
    }
}
