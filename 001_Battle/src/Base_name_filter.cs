/*
 * SimpleSQL row keyed by id with a single fname string.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_name_filter
{
	public Base_name_filter()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string fname{ get; set;}
}
