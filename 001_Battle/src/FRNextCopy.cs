/*
 * Starts the next copy fight from the result screen. NextCopy asks DataPort.copy to begin fight
 * ftId, and goFightCB closes the current battle scene before checking the reply, so a reply whose
 * ok is not 1 still leaves it closed. On success it stores the half award list, registers the
 * player's level as the Role fight property and loads the battle scene.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FRNextCopy
{
	public static FRBtnCommon NextCopyBtnCommon;

	public static ResultBtnState StateCopy = ResultBtnState.ToTown;

	public static int ftId = 0;

	public static void goFightCB(JsonData p)
	{
		GameInfo.CloseBattleScene(true);
		if (((IDictionary)p).Contains("ok") && (int)p["ok"] != 1)
		{
			return;
		}
		GameInfo.listAwards = new List<string>(StringExtensions.ToArray(p["halfAward"].ToString(), '&', true, true));
		User_copy bean = DataPort.copy.GetCopyBuyID(FRNextCopy.ftId);
		FightBasePropertyData fightBasePropertyData = new FightCommonPropertyData();
		Dictionary<string, object> di = new Dictionary<string, object>
		{
			{
				"plv",
				DataPort.user.GetUser().plv
			}
		};
		fightBasePropertyData.SetData(di);
		DataPort.fightProperty.Add("Role", FightStartTypeEnum.Common, fightBasePropertyData);
		// FT defaults to 0 when the reply lacks that key.
		int dataint = 0;
		if (((IDictionary)p).Contains("FT"))
		{
			dataint = int.Parse(p["FT"].ToString());
		}
		GameInfo.LoadBattleScene(bean, dataint);
		FRNextCopy.StateCopy = ResultBtnState.ToTown;
	}

	public static void NextCopy()
	{
		DataPort.copy.GoFightApi(FRNextCopy.ftId, new Action<JsonData>(FRNextCopy.goFightCB));
	}

	public static void Refresh()
	{
		if (FRNextCopy.NextCopyBtnCommon)
		{
			FRNextCopy.NextCopyBtnCommon.NextCopyReset();
		}
	}
}
