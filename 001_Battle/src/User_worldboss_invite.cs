/*
 * Builds a world boss invite from JSON. id, uid, fid, accept and datetime are required ints, and
 * the friend's name, lv and roleId are filled only when a friend object is present.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_worldboss_invite
{
	public User_worldboss_invite(LitJson.JsonData data)
	{
		SetData (data);
	}

	public int id { get; set; }

	public int uid { get; set; }

	public int fid{ get; set; }

	public int accept{ get; set; }

	public int datetime{ get; set; }

	public string name { get; set; }

	public int lv{ get; set; }

	public int roleId { get; set; }

	public void SetData (LitJson.JsonData data)
	{
		id = (int)data ["id"];
		uid = (int)data ["uid"];
		fid = (int)data ["fid"];
		accept = (int)data ["accept"];
		datetime = (int)data ["datetime"];
		// Once friend is present, it must contain all three of name, lv and roleId; lv and roleId
		// may be numbers or numeric strings.
		if (data.Keys.Contains ("friend"))
		{
			name = data ["friend"] ["name"].ToString ();
			lv = int.Parse (data ["friend"] ["lv"].ToString ());
			roleId = int.Parse (data ["friend"] ["roleId"].ToString ());
		}
	}
}
