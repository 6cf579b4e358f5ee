/// <summary>
/// Level row for a person type, with guild and role level requirements, cost text and two
/// '|'-separated property texts that propertyData reads.
/// </summary>
public class Base_science_person_lv
{
	public Base_science_person_lv()
	{
		
	}
	
	/**
	 * id
	 */
	public int id
	{
		get;
		set;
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
	 * 职业
	 */
	public int type
	{
		get;
		set;
	}
	
	public int guildLv
	{
		get;
		set;
	}
	
	public int rolelv
	{
		get;
		set;
	}
	
	/**
	 * 消耗数量
	 */
	public string cost
	{
		get;
		set;
	}
	
	
	/**
	 * 属性
	 */
	public string property
	{
		get;
		set;
	}

	/** 补充属性 */
	public string property2
	{
		get;
		set;
	}

	/// <summary>
	/// Cached pieces of property and property2, filled on first use by propertyData.
	/// </summary>
	string[] _prop;
	string[] _prop2;

	/// <summary>
	/// Index 0 reads property and index 1 reads property2; any other index falls back to property
	/// and shares its cache. sort is a zero-based position, so with property "a|b|c", sort 1 gives
	/// "b" and sort 5 gives an empty string.
	/// </summary>
	public string propertyData(int sort, int index = 0)
	{
		string p;
		string[] ary=null;
		switch (index)
		{
			case 0:
				p = property;
				if (_prop != null)
				{
					ary = _prop;
				}
				else
				{
					ary = p.ToArray('|');
					_prop = ary;
				}
					
				break;
			case 1:
				p = property2;
				if (_prop2 != null)
				{
					ary = _prop2;
				}
				else
				{
					ary = p.ToArray('|');
					_prop2 = ary;
				}
				
				break;
			default:
					p = property;
					ary = p.ToArray('|');
					if (_prop != null)
					{
						ary = _prop;
					}
					else
					{
						ary = p.ToArray('|');
						_prop = ary;
					}
				break;
		}
		
		if ( ary.Length > 0 && ary.Length > sort)
		{
			return ary[sort];
		}
		else
		{
				return string .Empty;
		}
	}
}
