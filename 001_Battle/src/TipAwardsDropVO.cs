using UnityEngine;

/// <summary>
/// Awards that drop from transSpawn to transGround before they are collected.
/// </summary>
public class TipAwardsDropVO
{
	public string awards;
	public Transform transSpawn;
	public Transform transGround;
	public int dropPosType;
}
