/*
 * Plain holder for trade data, with players kept as a single string; nothing here fills it from
 * JSON.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_trade
{
	public User_trade ()
	{
	}

	public String uid {
		get;
		set;
	}

    public int cd {
		get;
		set;
	}

    public int time
    {
		get;
		set;
	}

    public int num
    {
		get;
		set;
	}

    public String players
    {
		get;
		set;
	}
}
