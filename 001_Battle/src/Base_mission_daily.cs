/*
 * Maps one row of a daily-mission table through SimpleSQL, with id as the primary key. The public
 * parameterless constructor lets the ORM create rows.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_mission_daily
{
	public Base_mission_daily()
	{
	}

    [PrimaryKey]
	public int id{ get; set; }  

	public int sort{ get; set; }
	
	public string name{ get; set;}

	public int c_id{ get; set;}
	
	public int lv{ get; set;}
	
	public int num{ get; set;}
	
	public string jump{ get; set;}
	
	public string award{ get; set;}
	
	public int isShow{ get; set;}

	public string info{ get; set;}

}
