/*
 * Lists the player's King of Battle teams. OnBeforeShowC reads KOBFormationInfoData from
 * UIViewPipeline; type 1 shows the qualifying teams with rank and total damage, and any other type
 * shows the ready-stage teams without them. SetContent is passed to each row as its callback, so a
 * row can redraw the whole list.
 */
using System;
using UnityEngine;

public class KOBFormationInfo : DataListController<FSTeamVo>
{
	#region Private Property
	[SerializeField]
	LanguageLabel txtRank;

	[SerializeField]
	LanguageLabel txtHurt;
	#endregion

	#region Private Property
	KOBFormationInfoData kobFormationInfoData;
	#endregion

	#region MonoBehaviour Lifecycle

	#endregion

	#region Public Function
	public void OnBeforeShowC()
	{
		kobFormationInfoData = (KOBFormationInfoData)UIViewPipeline.Get("KOBFormationInfo", false);
		SetContent();
	}

	public void SetContent()
	{
		txtRank.text = string.Empty;
		txtHurt.text = string.Empty;
		if (kobFormationInfoData.type == 1)
		{
			// A negative myRecord shows text 54024 in place of a rank.
			txtRank.text = (DataPort.kingOfBattle.KOBQualifyingData.myRecord < 0) ? Language.Get(54024) : Language.Get(54025, new string[] { DataPort.kingOfBattle.KOBQualifyingData.myRecord.ToString() });
			int i = 0, n = DataPort.kingOfBattle.KOBQualifyingData.myTeam.Count;
			float hurt = 0;
			for (i = 0; i < n; i++)
			{
				hurt += DataPort.kingOfBattle.KOBQualifyingData.myTeam[i].hurt;
			}

			// A damage sum below zero is shown as 0.
			hurt = (hurt < 0) ? 0 : hurt;
			txtHurt.text = Language.Get(54026, new string[] { Func.NumAddUintComm(hurt) });
			dataList = DataPort.kingOfBattle.KOBQualifyingData.myTeam;
		}
		else
		{
			dataList = DataPort.kingOfBattle.KOBReadyData.myTeam;
		}

		Reload();
	}

	#endregion
	#region Private Function
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		KOBFormationInfoCell cellScr = cell.GetComponent<KOBFormationInfoCell>();
		cellScr.SetContent(dataList[i], i, SetContent, kobFormationInfoData);
	}
	#endregion
}

/// <summary>
/// type 0 makes the team rows open the formation editor; other values make them start a battle.
/// </summary>
public class KOBFormationInfoData
{
	public int type;
}
