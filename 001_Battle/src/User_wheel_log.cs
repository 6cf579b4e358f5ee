/*
 * Holds one wheel log entry, either left empty by the parameterless constructor or filled by
 * SetData, which copies only the keys that are present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using SimpleSQL;

public class User_wheel_log {
	public User_wheel_log ()
	{
	}

	public User_wheel_log (LitJson.JsonData data)
	{
		SetData (data);
	}
	public int id { get; set; }

	public int pid { get; set; }

	public int uid { get; set; }

	public string name { get; set; }

	public int type { get; set; }

	public int time { get; set; }

	public string content { get; set;}

	public void SetData(LitJson.JsonData data)
	{
		// The IDictionary view gives the key check the other records make through Keys.Contains;
		// in LitJson this requires the data to be a JSON object.
		IDictionary dit = data;
		if (dit.Contains("id"))
		{
			// The (int) and (string) casts need matching JSON types, so a number sent as a string
			// fails here.
			id = (int)data ["id"];
		}
		if (dit.Contains("pid"))
		{
			pid = (int)data ["pid"];
		}
		if (dit.Contains("uid"))
		{
			uid = (int)data ["uid"];
		}
		if (dit.Contains("name"))
		{
			name = (string)data ["name"];
		}
		if (dit.Contains("type"))
		{
			type = (int)data ["type"];
		}
		if (dit.Contains("time"))
		{
			time = (int)data ["time"];
		}
		if (dit.Contains("content"))
		{
			content = (string)data ["content"];
		}
	}
}
