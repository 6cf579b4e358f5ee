/*
 * Represents one plan exchange offer, built from a LitJson object whose values SetData copies.
 */
using SimpleSQL;
using LitJson;


/**
 * 计划兑换store1
id
content
type
step
cur
max
awards
originalPrice
curPrice
vip
 */
public class Base_planShop
{
	public Base_planShop(JsonData d)
	{
		SetData(d);
	}
	[PrimaryKey]
	public int id
	{
		get;
		set;
	}
	
	public string content
	{
		get;
		set;
	}
	
	public int type
	{
		get;
		set;
	}
	
	public int step
	{
		get;
		set;
	}
	
	public int cur
	{
		get;
		set;
	}
	
	public int max
	{
		get;
		set;
	}
	
	public string awards
	{
		get;
		set;
	}
	
	public int originalPrice
	{
		get;
		set;
	}
	
	public int curPrice
	{
		get;
		set;
	}
	
	public int vip
	{
		get;
		set;
	}
	
	public int spar
	{
		get;
		set;
	}
	
	/// <summary>
	/// The ten fields up to vip are read with no presence check, so each must exist with the exact
	/// JSON type of its cast. Only spar is optional; when it is absent it keeps its previous value,
	/// which is 0 on a new object.
	/// </summary>
	public void SetData(JsonData d)
	{
		 id = (int)d["id"];
		 content = (string)d["content"];
		 type = (int)d["type"];
		 step = (int)d["step"];
		 cur = (int)d["cur"];
		 max = (int)d["max"];
		 awards = (string)d["awards"];
		 originalPrice = (int)d["originalPrice"];
		 curPrice = (int)d["curPrice"];
		 vip = (int)d["vip"];
		 
		if (d.Keys.Contains("spar"))
		{
			spar = (int)d["spar"];
		}
	}
}
