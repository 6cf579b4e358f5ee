/*
 * Notice entry read from LitJson in the constructor.
 */
using UnityEngine;
using System;
using SimpleSQL;
using LitJson;

[Serializable]
public class Base_noticeAct
{

	public Base_noticeAct(JsonData data) 
	{
		setData (data);
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string pic{ get; set;}

	public int openlv{ get; set; }
	
	public string func{ get; set; }
	
	/// <summary>
	/// Unlike the Contains-guarded readers, this requires every key. A missing key or a JSON value
	/// of the wrong type makes the read throw.
	/// </summary>
	public void setData(JsonData data)  
	{
		id = (int)data ["id"];
		pic = (string)data ["pic"];
		openlv = (int)data ["openlv"];
		func = (string)data ["func"];
	}
}
