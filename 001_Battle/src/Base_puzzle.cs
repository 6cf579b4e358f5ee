/*
 * Plain puzzle row keyed by id, holding type, condition text open, its parameter, award and sort
 * order.
 */
using DB;
using SimpleSQL;

public class Base_puzzle
{
	private string _info = string.Empty;
	
	public Base_puzzle()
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
	 * 类型
	 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * 达成条件
	 type: 1:vip离主线的间隔, 2:boss的值, 
	 */
	public string open
	{
		get;
		set;
	}
	
	/**
	 * 达成条件参数
	 */
	public string param
	{
		get;
		set;
	}
	
	/**
	 * 奖励
	 */
	public string award
	{
		get;
		set;
	}
	
	/**
	 * 顺序
	 */
	public int sort
	{
		get;
		set;
	}
	
	/** 蛋 */
	public string info{
		 // Returns open as it is, so info and open always give the same string.
		 get
		 {
		 	return open;
		 }
	}
}
