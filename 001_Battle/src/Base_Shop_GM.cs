/*
 * Holds one shop row with id, type, award text, price, purchase limit, payment type, group,
 * visibility, VIP and unlock level. It is filled from a LitJson object either at construction or
 * by a later SetData call. The parameterless constructor leaves every property at its default, 0
 * or null, until SetData runs.
 */
using System;
using LitJson;
using SimpleSQL;



	/**
	 * 等级礼包
	 */
public class Base_Shop_GM
{
	public Base_Shop_GM()
	{
		
	}
	
	public Base_Shop_GM(JsonData jd)
	{
		SetData(jd);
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
	 * type
	 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * award
	 */
	public string award
	{
		get;
		set;
	}
	
	
	/**
	 * price
	 */
	public int price
	{
		get;
		set;
	}

	/**
	 * max
	 */
	public int max
	{
		get;
		set;
	}

	/**
	 * payType
	 */
	public string payType
	{
		get;
		set;
	}
	
	
	/**
	 * info
	 */
	public string info
	{
		get;
		set;
	}
	
	/**
	 * group_gm
	 */
	public int group_gm
	{
		get;
		set;
	}
	
	
	/**
	 * isShow
	 */
	public int isShow
	{
		get;
		set;
	}
	
	
	/**
	 * vip
	 */
	public int vip
	{
		get;
		set;
	}
	
	/**
	 * 开启等级
	 */
	public int showLv
	{
		get;
		set;
	}
	
	/// <summary>
	/// Copies only the keys present in jd, so an absent key keeps the property's current value.
	/// Each present value must already be the JSON integer or string its explicit cast expects,
	/// because LitJson casts do not convert between types.
	/// </summary>
	public void SetData(JsonData jd)
	{
		if (jd.Keys.Contains("id"))
		{
			id = (int)(jd["id"]);
		}
		if (jd.Keys.Contains("type"))
		{
			type = (int)(jd["type"]);
		}
		if (jd.Keys.Contains("award"))
		{
			award = (string)(jd["award"]);
		}
		if (jd.Keys.Contains("price"))
		{
			price = (int)(jd["price"]);
		}
		if (jd.Keys.Contains("max"))
		{
			max = (int)(jd["max"]);
		}
		if (jd.Keys.Contains("payType"))
		{
			payType = (string)(jd["payType"]);
		}
		if (jd.Keys.Contains("info"))
		{
			info = (string)(jd["info"]);
		}
		if (jd.Keys.Contains("group_gm"))
		{
			group_gm = (int)(jd["group_gm"]);
		}
		if (jd.Keys.Contains("isShow"))
		{
			isShow = (int)(jd["isShow"]);
		}
		if (jd.Keys.Contains("vip"))
		{
			vip = (int)(jd["vip"]);
		}
		if (jd.Keys.Contains("showLv"))
		{
			showLv = (int)(jd["showLv"]);
		}
	}
}
