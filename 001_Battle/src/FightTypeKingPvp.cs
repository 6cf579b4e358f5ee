/*
 * Records each side's remaining health at the end of a king PvP fight as comma-separated ratios,
 * one per pet in start order. Every slot starts at "0". A stage role overwrites the first slot
 * whose pet pid equals its eid.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightTypeKingPvp
{
	public static string atkHpStr;

	public static string defHpStr;

	public static void FightEnd()
	{
		List<string> atkHps = new List<string>();
		List<string> defHps = new List<string>();
		FightStartKingPvP fightStartKingPvp = GameInfo.fightSType.fightStartKingPvp;
		foreach (User_pet current in fightStartKingPvp.pets)
		{
			atkHps.Add("0");
		}
		foreach (User_pet current2 in fightStartKingPvp.enemy)
		{
			defHps.Add("0");
		}
		int i = 0;
		int count = GameInfo.SelfSideStageObjects.RoleList.Count;
		while (i < count)
		{
			RoleBase roleBase = GameInfo.SelfSideStageObjects.RoleList[i];
			int j = 0;
			int count2 = fightStartKingPvp.pets.Count;
			while (j < count2)
			{
				if (roleBase.Data.eid == fightStartKingPvp.pets[j].pid)
				{
					// hp over maxHp with two decimals, so 350 of 500 gives "0.70". A pet with no
					// matching role stays "0".
					float hpRatio = roleBase.Data.hp / roleBase.Data.maxHp;
					atkHps[j] = hpRatio.ToString("#0.00");
					break;
				}
				j++;
			}
			i++;
		}
		int k = 0;
		int count3 = GameInfo.OpponentStageObjects.RoleList.Count;
		while (k < count3)
		{
			RoleBase roleBase2 = GameInfo.OpponentStageObjects.RoleList[k];
			int j = 0;
			int count4 = fightStartKingPvp.enemy.Count;
			while (j < count4)
			{
				if (roleBase2.Data.eid == fightStartKingPvp.enemy[j].pid)
				{
					float hpRatio = roleBase2.Data.hp / roleBase2.Data.maxHp;
					defHps[j] = hpRatio.ToString("#0.00");
					break;
				}
				j++;
			}
			k++;
		}
		// The lists are joined with commas, for example "0.70,0,1.00".
		FightTypeKingPvp.atkHpStr = StringExtensions.ToString(atkHps.ToArray(), ",");
		FightTypeKingPvp.defHpStr = StringExtensions.ToString(defHps.ToArray(), ",");
	}
}
