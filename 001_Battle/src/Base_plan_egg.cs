/*
 * Describes one egg entry with interval days, quality, type, two award strings, two cost strings
 * and a plan id. SetData copies these from LitJson, either through the JsonData constructor or
 * after the empty constructor.
 */
using System;
using System.Collections;
using LitJson;
using SimpleSQL;

public class Base_plan_egg {

//id|间隔天数|品质|类型(0,1)|奖励1|奖励2|消耗1|消耗2

	/**
	 * id
	 */
	public int id
	{
		get;
		set;
	}
	

	/**
	 * 间隔天数
	 */
	public int days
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
	 * 类型(0.宠物，1.装备)
	 */
	public int type
	{
		get;
		set;
	}

	/**
	 * 奖励
	 */
	public string award1
	{
		get;
		set;
	}

	/**
	 * 奖励2
	 */
	public string award2
	{
		get;
		set;
	}
	
	
	/**
	 * 消耗
	 */
	public string cost1
	{
		get;
		set;
	}
	
	/**
	 * 消耗
	 */
	public string cost2
	{
		get;
		set;
	}
	
	/**
	 * 计划表 id
	 */
	public int pid
	{
		get;
		set;
	}
	
	public Base_plan_egg()
	{
		
	}
	
	public Base_plan_egg(JsonData data)
	{
		SetData(data);
	}

	/// <summary>
	/// Each key is optional, and an absent one keeps the current value. Present values use explicit
	/// LitJson casts, so an id sent as the string "5" instead of the number 5 throws
	/// InvalidCastException rather than converting.
	/// </summary>
	public void SetData(JsonData data)
	{
		if (((IDictionary)data).Contains("id"))
		{
			id = (int)(data["id"]);
		}
		if (((IDictionary)data).Contains("days"))
		{
			days = (int)(data["days"]);
		}
		if (((IDictionary)data).Contains("quality"))
		{
			quality = (int)(data["quality"]);
		}
		if (((IDictionary)data).Contains("type"))
		{
			type = (int)(data["type"]);
		}
		if (((IDictionary)data).Contains("award1"))
		{
			award1 = (string)(data["award1"]);
		}
		if (((IDictionary)data).Contains("award2"))
		{
			award2 = (string)(data["award2"]);
		}
		
		if (((IDictionary)data).Contains("cost1"))
		{
			cost1 = (string)(data["cost1"]);
		}
		if (((IDictionary)data).Contains("cost2"))
		{
			cost2 = (string)(data["cost2"]);
		}
		if (((IDictionary)data).Contains("pid"))
		{
			pid = (int)(data["pid"]);
		}
	}
}
