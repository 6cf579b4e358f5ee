/*
 * SimpleSQL row for a note keyed by id. It holds times both as ints (time_s, time_e) and as
 * strings (date_s, date_e), plus an isSwitch flag.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_note
{
	public Base_note()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string title{ get; set;}

	public string content{ get; set;}

	public int breakTime{ get; set; }

	public int time_s{ get; set; }

	public int time_e{ get; set; }

	public string date_s{ get; set; }

	public string date_e{ get; set; }
	
	public bool isSwitch{ get; set; }
}
