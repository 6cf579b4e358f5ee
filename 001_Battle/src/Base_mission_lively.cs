/*
 * SimpleSQL row type keyed by id, pairing a lively value with an award string.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_mission_lively
{
	public Base_mission_lively()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int sort{ get; set; }
	
	public int  lively{ get; set; }
	
	public string award{ get; set;}
}
