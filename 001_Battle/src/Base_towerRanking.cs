/*
 * A serializable row keyed by id that pairs a minRank to maxRank range with box, award and show
 * values.
 */
using System;
using SimpleSQL;
using UnityEngine;

[Serializable]
public class Base_towerRanking
{

    public Base_towerRanking(){}
	[PrimaryKey]
	public int id {get; set;}
	public int minRank {get; set;}
	public int maxRank {get; set;}
	public int box {get; set;}
	public string award {get; set;}
	public string show {get; set;}
}
