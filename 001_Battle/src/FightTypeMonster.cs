/*
 * Multiplies data by the ratio stored under key, returning data unchanged if that fails.
 */
using UnityEngine;

public class FightTypeMonster {
	public static float ProRatio(float data, string key)
	{
		var fs = GameInfo.fightSType.fightStartMonster;
		try
		{
			return data * float.Parse(fs.ratio[key].ToString());
		}
		catch
		{
			return data;
		}
    }
}
