/*
 * Fills one player's row in the battle result by choosing the background sprite and name text from
 * the row index, then listing that player's team groups as KOBBattleResultCellC rows. Reload runs
 * 0.1 seconds later through Invoke of DelayTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class KOBBattleResultCell : DataListController<List<FSTeamVo>>
{
	#region Private Property
	[SerializeField]
	LanguageLabel txtName;

	[SerializeField]
	Image imgBg;

	[SerializeField]
	Sprite[] sprBg;
	#endregion
	public void SetContent(List<List<FSTeamVo>> _listData, int _index)
	{
		// The index picks from sprBg directly, so sprBg needs one entry per row, which is two
		// here.
		imgBg.sprite = sprBg[_index];
		if (_index == 0)
		{
			txtName.text = Language.Get(54018, new string[] { DataPort.kingOfBattle.KOB16record.user1.userName });
		}
		else
		{
			txtName.text = Language.Get(54018, new string[] { DataPort.kingOfBattle.KOB16record.user2.userName });
		}

		dataList = _listData;
		Invoke("DelayTime", 0.1f);

	}

	private void DelayTime()
	{
		Reload();
	}



	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		KOBBattleResultCellC cellScr = cell.GetComponent<KOBBattleResultCellC>();
		cellScr.SetContent(dataList[i], i);
	}
}
