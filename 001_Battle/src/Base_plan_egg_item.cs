/*
 * Plain data row for an item, holding name, type, quality, description, price text, source text
 * and picture path. There is no parsing and there are no derived values; price is kept as a
 * string.
 */
using LitJson;
using DB;
using SimpleSQL;

public class Base_plan_egg_item
{
	
		/**
		 * id
		 */
	public int id
	{
		get;
		set;
	}
	
	/**
	 * 名称
	 */
	public string name
	{
		get;
		set;
	}
	
	/**
	 * 类型为4  type(1.宠物，2.装备、4.计划)
	 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * 品质
	 */
	public int quality
	{
		get;
		set;
	}

	/**
	 * 描述
	 */
	public string info
	{
		get;
		set;
	}
	
	/**
	 * 价格
	 */
	public string price
	{
		get;
		set;
	}
	
	/**
	 * 获取途径
	 */
	public string source
	{
		get;
		set;
	}

	/**
	 * 图片
	 */
	public string urlPic
	{
		get;
		set;
	}
	
	public Base_plan_egg_item()
	{
		
	}
}
