/*
 * A serializable SimpleSQL row keyed by id, with name stored as an int and three named id
 * constants 1 to 3.
 */
using System;
using LitJson;
using SimpleSQL;
using UnityEngine;

[Serializable]
public class Base_tower
{
	public const int ID_SPAR = 1;
	public const int ID_REVIVE = 2;
	public const int ID_RIDE = 3;
	
    public Base_tower(){}
	[PrimaryKey]
	public int id {get; set;}
	public int name {get; set;}
	public int price {get; set;}
	public int pro {get; set;}
}
