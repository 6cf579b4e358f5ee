/*
 * Plain row with eid and lv integers, property, skill, epsid, repskill and cost strings, and a
 * float spoint.
 */
using UnityEngine;
using LitJson;

public class Base_equippet_upgrade  {
	
	public int eid { get; set; }
	public int lv { get; set; }
	public string property { get; set; }

	public string skill { get; set; }

	public string epsid { get; set; }

	public string repskill { get; set; }

	public string cost { get; set; }

	public float spoint { get; set; }

}
