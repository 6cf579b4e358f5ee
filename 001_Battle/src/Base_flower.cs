/*
 * Plain row with id, openVip and price integers and name, give and gain strings.
 */
using UnityEngine;
using LitJson;

public class Base_flower  {
	
	public int id{ get; set; }
	public string name{ get; set; }
	public int openVip{ get; set; }
	public int price{ get; set; }
	public string give{ get; set; }
	public string gain { get; set; }

}
