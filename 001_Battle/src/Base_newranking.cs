/*
 * Ranking entry filled from LitJson by its constructor, with sort as its SimpleSQL primary key.
 */
using UnityEngine;
using SimpleSQL;
using LitJson;

public class Base_newranking
{

	public Base_newranking(JsonData data) 
	{
		SetData (data);
	}

	[PrimaryKey]
	public int sort{ get; set;}
	public int od{ get; set;}
	public int ed{ get; set;}
	public int type{ get; set;}
	public int endtime{ get; set;}
	public string name{ get; set;}
	public string info{ get; set;}

	/// <summary>
	/// Only keys present in the JSON are copied. Absent ones keep their earlier values, so calling
	/// SetData again updates part of an entry. The (int) casts need JSON integers, not numeric
	/// strings.
	/// </summary>
	public void SetData(JsonData data)  
	{
		if (data.Contains ("sort"))
			sort = (int)data ["sort"];
		if (data.Contains ("od"))
			od = (int)data ["od"];
		if (data.Contains ("ed"))
			ed = (int)data ["ed"];
		if (data.Contains ("type"))
			type = (int)data ["type"];
		if (data.Contains ("endtime"))
			endtime = (int)data ["endtime"];
		if (data.Contains ("name"))
			name = data ["name"].ToString();
		if (data.Contains ("info"))
			info = data ["info"].ToString();
	}
}
