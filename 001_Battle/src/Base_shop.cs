/*
 * Serializable shop offer keyed by id, created either empty or from LitJson.
 */
using System;
using SimpleSQL;
using LitJson;

[Serializable]
public class Base_shop
{

	public Base_shop(){}
	
	public Base_shop(JsonData data)
	{
		SetData(data);
	}
	/**
	 * id
	 */
	[SimpleSQL.PrimaryKey]
	public int id{ get; set; }
	
	/**
	 * 物品类型
	 */
	public int type{ get; set; }
	
	/**
	 * 物品信息
	 */
	public string award{ get; set; }
	
	/**
	 * 物品价格
	 */
	public int price{ get; set; }
	
	/**
	 * 支付方式
	 */
	public string payType{ get; set; }
	
	/**
	 * 是否热销
	 */
	public int hot{ get; set; }
	
	/**
	 *是否显示
	 */
	public int isShow{ get; set; }
	
	/// <summary>
	/// Private, so values can only come in through the JsonData constructor. All seven keys must
	/// exist with the exact JSON type of their casts; otherwise the cast throws and construction
	/// fails part-way.
	/// </summary>
	private void SetData(JsonData data)
	{
		id = (int)data["id"];
		type = (int)data["type"];
		award = (string)data["award"];
		price = (int)data["price"];
		payType = (string)data["payType"];
		hot = (int)data["hot"];
		isShow = (int)data["isShow"];
	}
}
