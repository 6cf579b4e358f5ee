/*
 * Plain data holder pairing a current hp value with the Isimplement flag.
 */
using UnityEngine;

 public class RageData
{
	public float currentHp;
	public bool Isimplement;
}
