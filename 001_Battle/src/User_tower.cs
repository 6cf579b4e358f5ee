/*
 * Holds one tower record read from a LitJson object. setData copies only the keys that are
 * present, so absent fields keep their earlier values, or their defaults after construction. This
 * lets a partial update be applied to an existing instance.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_tower {

	public int 	id;
	public int 	uid;
	public string 	name;
	public int 	fight;
	public int 	rank;

	public int 	part;
	public int 	layer;
	public int 	maxLayer;
	public int 	num;
	public int 	box;
	public int 	isGet;

	public int 	passlayer;
	public bool isPass;
	public int 	oldpart;

	public User_tower (LitJson.JsonData data)
	{
		setData (data);
	}

	public void setData(LitJson.JsonData data)
	{
		if(data.Keys.Contains("id"))
		{
			// The (int) casts need the JSON value to be an integer; LitJson throws on other types.
			id = (int)data ["id"];
		}
		if(data.Keys.Contains("uid"))
		{
			uid = (int)data ["uid"];
		}
		if(data.Keys.Contains("name"))
		{
			name = (string)data ["name"];
		}
		if(data.Keys.Contains("fight"))
		{
			fight = (int)data ["fight"];
		}
		if(data.Keys.Contains("rank"))
		{
			rank = (int)data ["rank"];
		}
		if(data.Keys.Contains("part"))
		{
			part = (int)data ["part"];
		}
		if(data.Keys.Contains("layer"))
		{
			layer = (int)data ["layer"];
		}
		if(data.Keys.Contains("maxLayer"))
		{
			maxLayer = (int)data ["maxLayer"];
		}
		if(data.Keys.Contains("num"))
		{
			num = (int)data ["num"];
		}
		if(data.Keys.Contains("box"))
		{
			box = (int)data ["box"];
		}
		if(data.Keys.Contains("isGet"))
		{
			// isGet is stored as 1 or 0; Boolean.Parse accepts "true" or "false" in any letter
			// case and throws on any other text.
			isGet = Boolean.Parse (data ["isGet"].ToString ()) ? 1: 0;
		}
		if(data.Keys.Contains("passlayer"))
		{
			passlayer = (int)data ["passlayer"];
		}
		if(data.Keys.Contains("isPass"))
		{
			isPass = (bool)data ["isPass"];
		}
		if(data.Keys.Contains("oldpart"))
		{
			// Parsing the text form means that both a JSON number and a numeric string such as "3"
			// work.
			oldpart = int.Parse (data ["oldpart"].ToString ());
		}
	}


}
