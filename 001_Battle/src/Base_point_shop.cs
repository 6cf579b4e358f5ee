/*
 * Holds a point shop offer that either starts empty or is filled from LitJson.
 */
using LitJson;
using SimpleSQL;

public class Base_point_shop
{
	public Base_point_shop()
	{
		
	}

	public Base_point_shop(JsonData jdata)
	{
		SetData(jdata);
	}
	public int id
	{
		get;
		set;
	}
	
	public string award
	{
		get;
		set;
	}
	
	public int payType
	{
		get;
		set;
	}
	
	public int price
	{
		get;
		set;
	}
	
	public int hot
	{
		get;
		set;
	}
	
	public int isShow
	{
		get;
		set;
	}
	
	/// <summary>
	/// All six keys are required and are read with exact-type casts, so payType here must be a JSON
	/// integer, although Base_shop keeps payType as a string.
	/// </summary>
	public void SetData(JsonData jdata)
	{
		id = (int)jdata["id"];
		award = (string)jdata["award"];
		payType = (int)jdata["payType"];
		price = (int)jdata["price"];
		hot = (int)jdata["hot"];
		isShow = (int)jdata["isShow"];
	}
}
