/*
 * SimpleSQL row for monster data, keyed by id.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_monster
{
	public Base_monster()
	{
	}

	/// <summary>
	/// Returns the literal table name, so callers can query base_monster without repeating the
	/// string.
	/// </summary>
	public static string GetTableName()
	{
		return "base_monster";
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name{ get; set;}

	public int quality{ get; set;}
	
	public int untie{ get; set;}
	
	public int card{ get; set;}
	
	public int chapter{ get; set;}
	
	public int price{ get; set;}

	public int groupid { get; set; }
	
	public string info{ get; set;}
	
	public string urlPic{ get; set;}
}
