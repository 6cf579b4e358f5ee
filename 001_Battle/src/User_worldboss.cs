/*
 * Builds a world boss damage record from JSON. id, uid, fid, hurt and datetime are required, while
 * name, lv and roleId come from an optional nested friend object.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_worldboss
{
	public User_worldboss(LitJson.JsonData data)
	{
		SetData (data);
	}

	public int id {set;get;}
	public int uid {set;get;}
	public int fid {set;get;}
	public string name {get;set;}
	public int hurt {set;get;}
	public int datetime {set;get;}
	public int lv {get;set;}
	public int roleId {get;set;}

	public void SetData (LitJson.JsonData data)
	{
		id = (int)data ["id"];
		uid = (int)data ["uid"];
		fid = (int)data ["fid"];
		hurt = (int)data ["hurt"];
		datetime = (int)data ["datetime"];
		// Without friend, name stays null and lv and roleId stay 0; lv and roleId are parsed from
		// text, so either numbers or numeric strings work.
		if (data.Keys.Contains ("friend"))
		{
			name = data ["friend"] ["name"].ToString ();
			lv = int.Parse (data ["friend"] ["lv"].ToString ());
			roleId = int.Parse (data ["friend"] ["roleId"].ToString ());
		}
	}
}
