/*
 * Skill unlock row keyed by id, with level, condition type, count, sort and a prerequisite text.
 * DicNeed turns that text into a map, which IsHavePrevCondition then checks.
 */
using SimpleSQL;
using System.Collections.Generic;

public class Base_skill_open
{
    
    /**
     * 序号
     */
    
    [PrimaryKey]
    public int id
    {
        get;
        set;
    }
    
    /**
     * 开启等级
     */
    public int lv
    {
        get;
        set;
    }
    
    /**
     * 解锁条件类型
     */
    public int type
    {
        get;
        set;
    }
    
    /**
     * 解锁条件数量
     */
    public int num
    {
        get;
        set;
    }
    
    /**
     * 排序
     */
    public int sort
    {
        get;
        set;
    }
    
    /**
     * 前置解锁条件   "相克关卡:柱数目"
     */
    public string need
    {
        get;
        set;
    }
    
    Dictionary<int, int> _dicNeed;
    public Dictionary<int, int> DicNeed
    {
        get{
                if (_dicNeed == null)
                {
                        _dicNeed = new Dictionary<int, int>();
                        // An empty or null need gives an empty map, which makes
                        // IsHavePrevCondition return false.
                        if (!string.IsNullOrEmpty(need))
                        {
                                var ary = need.ToArray(',');
                                for (var i = 0; i < ary.Length; ++i)
                                {
                                    // Each ',' piece must be an integer key:value pair, so
                                    // "3:2,5:1" gives {3: 2, 5: 1}. A repeated key makes
                                    // Dictionary.Add throw ArgumentException, and a piece without
                                    // ':' throws IndexOutOfRangeException.
                                    var subAry = ary[i].ToArray(':');
                                    _dicNeed.Add(int.Parse(subAry[0]), int.Parse(subAry[1]));
                                }
                        }
                }
                return _dicNeed;
        }
    }
	
	public bool IsHavePrevCondition()
	{
		return DicNeed.Count > 0;
	}

}
