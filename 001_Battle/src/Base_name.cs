/*
 * SimpleSQL row keyed by id that holds three name strings, name1 to name3.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_name
{
	public Base_name()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name1{ get; set;}
	public string name2 { get; set; }
	public string name3 { get; set; }
}
