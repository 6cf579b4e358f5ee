/*
 * Plain serializable row for a ranked prize event, holding priority o, start s and end e as
 * integers, along with name, type, award text, description and a show flag. Nothing here checks s
 * against e.
 */
using System;
using SimpleSQL;
[Serializable]
public class Base_prize_rank
{
	public Base_prize_rank()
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
	 * 优先级
	 */
	public int o
	{
		get;
		set;
	}
	
	/**
	 * 起始时间
	 */
	public int s
	{
		get;
		set;
	}
	
	/**
	 * 结束时间
	 */
	public int e
	{
		get;
		set;
	}
	
	/**
	 * 活动名称
	 */
	public string name
	{
		get;
		set;
	}
	
	/**
	 * 活动类型
	 */
	public int type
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
	 * 介绍
	 */
	public string info
	{
		get;
		set;
	}
	
	public int isShow
	{
		get;
		set;
	}
}
