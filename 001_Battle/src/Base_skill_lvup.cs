/*
 * Skill level-up row for each career, holding point and gold costs as text and a reviveOp text.
 */
using System.Collections.Generic;

public class Base_skill_lvup
{
    public Base_skill_lvup()
    {
        
    }
    
    /**
     * 技能等级
     */
    public int lv
    {
        get;
        set;
    }
    
    /**
     * 职业
     */
    public int career
    {
        get;
        set;
    }
    
    /**
     * 升级所需点数
     */
    public string skillCost
    {
        get;
        set;
    }
    
    /**
     * 升级所需的金币 
     */
    public string cost
    {
        get;
        set;
    }
    
    Dictionary<int, string> _dicCost;
    
    public Dictionary<int, string> DicCost
    {
        get
        {
            // Built once on first read: each '|' piece of cost is stored under its zero-based
            // position, so "100|200" gives {0: "100", 1: "200"}. Changes made to cost afterwards
            // are ignored.
            if (_dicCost == null)
            {
                _dicCost = new Dictionary<int, string>();
                var ary = cost.ToArray('|');
                for (var i = 0; i < ary.Length; ++i)
                {
                    _dicCost.Add(i, ary[i]);
                }
            }
            return _dicCost;
        }
    }
    
    /**
     * 最低复活锚点
     */
    public string reviveOp
    {
        get;
        set;
    }
}
