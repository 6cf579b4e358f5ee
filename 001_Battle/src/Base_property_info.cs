/*
 * Plain SimpleSQL row keyed by id that maps a property key to a short and a long display name,
 * with isPercent stored as an integer flag rather than a bool.
 */
using SimpleSQL;

public class Base_property_info
{
    public Base_property_info()
    {
        
    }
    

    /**
		 * id
		 */
    [SimpleSQL.PrimaryKey]
    public int id
    {
        get;
        set;
    }
    
    /**
		 * 属性键
		 */
    public string key
    {
        get;
        set;
    }
    
    /**
		 * 属性简称
		 */
    public string shortName
    {
        get;
        set;
    }
    
    /**
		 * 属性名称
		 */
    public string longName
    {
        get;
        set;
    }

    /**
		 * 是否百分数
		 */
    public int isPercent
    {
        get;
        set;
    }
}
