/*
 * One hit's outcome, with flags starting false, amounts zero and the name empty.
 */
using System;

public class HurtVo
{
	public bool miss = false;
	public bool destroy = false;
	public bool crit = false;
	public int hurt = 0;
	public int anger = 0;
	public int hitRecover = 0;
	public string name = string.Empty;
    public Battle.Enum.HitType hitType;
}
