/*
 * SimpleSQL row keyed by lv rather than id, so each level can appear only once.
 */
using UnityEngine;
using System;
using SimpleSQL;

[Serializable]
public class Base_monster_collect
{
	public Base_monster_collect()
	{
	}

	[PrimaryKey]
	public int lv{ get; set; }

	public int maxNum{ get; set; }
	
	public int  time{ get; set; }
}
