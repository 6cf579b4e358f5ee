/*
 * SimpleSQL row keyed by id. quality and ratio are kept as raw strings, while outRatio and chip
 * are ints.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_monster_copy_level
{
	public Base_monster_copy_level()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name{ get; set;}

	public string quality{ get; set;}

	public int  outRatio{ get; set;}

	public string ratio{ get; set;}

	public int chip{ get; set;}
}
