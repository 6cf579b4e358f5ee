/*
 * Builds a VIP record from JSON. SetData reads every key without checking, so a missing id, uid,
 * isGet or dailyGet makes it fail.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_vip {

	public User_vip (LitJson.JsonData json)
	{
		SetData (json);
	}

	[PrimaryKey]
	public long id {get;set;}
	public int uid {get;set;}
	public string[] isGet {get;set;}
	public bool dailyGet {get;set;}

	public void SetData(LitJson.JsonData json)
	{
		// id is read as an int and then widened into the long property.
		id = (int)json["id"];
		uid = int.Parse(json ["uid"].ToString ());
		isGet = json ["isGet"].ToString ().ToArray (',', true, true);
		dailyGet = (Boolean)json ["dailyGet"];
	}
}
