/*
 * SimpleSQL row keyed by id that gives an award string for the rank range rank_s to rank_e under
 * aid.
 */
using UnityEngine;
using SimpleSQL;

public class Base_peak_athletic
{

	public Base_peak_athletic()
	{
	
	}

	[PrimaryKey]
	public int id{ get; set; }
	public int aid{ get; set; }
	public int rank_s{get; set; }
	public int rank_e{ get; set; }
	public string award{ get; set; }

	public string info{ get; set; }

}
