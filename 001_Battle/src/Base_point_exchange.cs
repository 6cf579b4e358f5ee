/*
 * Plain row pairing an id and a type with a quantity and its exchange value, with no parsing
 * logic.
 */
using LitJson;
using SimpleSQL;
public class Base_point_exchange
{
	public Base_point_exchange()
	{
		
	}
	
	public int id
	{
		get;
		set;
	}
	
	/**
	 * 类型
	 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * 数量
	 */
	public int num
	{
		get;
		set;
	}
	
	/**
	 * 兑换
	 */
	public int exchange
	{
		get;
		set;
	}
	
	
}
