/*
 * Serializable row with a SimpleSQL primary key id, min and max integers, and an award string.
 */
using UnityEngine;
using LitJson;
using SimpleSQL;

[System.Serializable]
public class Base_flower_ranking  {
	
	[PrimaryKey]
	public int id{ get; set; }
	public int min{ get; set; }
	public int max{ get; set; }
	public string award{ get; set; }

}
