/*
 * SimpleSQL row keyed by id describing an entry with a name pair, open type, level and VIP level
 * thresholds, tip and icon ints, a tween target, a view name and an icon string.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_openFunc
{
	public Base_openFunc()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int typeID{get;set;}

	public string name{ get; set;}

	public string name2{ get; set;}

	public int openType{ get; set;}
	
	public int mid{ get; set;}
	
	public int lv{ get; set;}
	
	public int vipLv{ get; set;}
	
	public int tip{ get; set;}
	
	public int tipNext{ get; set;}

	public int weakTip{ get; set;}

    public int beforState { get; set; }
	
	public int enterType{ get; set;}
	
	public int tipico{ get; set;}

	public int lockico { get; set; }

	public string tweenTo{ get; set;}

	public string viewName{ get; set; }

	public string ico{ get; set; }

	public string info{ get; set;}
}
