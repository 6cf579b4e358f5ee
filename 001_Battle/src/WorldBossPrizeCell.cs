/*
 * Shows one reward tier: a title for the rank range and a nested list of reward icons. The award
 * string is split on commas, and each part becomes one CommonCellData. The list is reloaded 0.1
 * seconds later through Invoke instead of immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WorldBossPrizeCell : DataListController<CommonCellData> {
	[SerializeField] private Text txtName;
	
	private Base_worldboss_award basePrizeRank;
	
	public void SetContent(Base_worldboss_award _basePrizeRank)
	{
		basePrizeRank = _basePrizeRank;
		// An equal start and end gives a single-rank title: 4 and 4 uses boss_des_tips_50 with
		// "4". Otherwise both bounds go to boss_des_tips_51.
		if (basePrizeRank.start == basePrizeRank.end)
		{
			txtName.text = Language.Get("boss_des_tips_50",new []{basePrizeRank.start.ToString()});
		}
		else
		{
			txtName.text = Language.Get("boss_des_tips_51",new []{basePrizeRank.start.ToString(),basePrizeRank.end.ToString()});
		}
		List<CommonCellData> cellDataList = new List<CommonCellData>();
		string[] prizeArr = basePrizeRank.award.ToArray(',',pure:true);
		for (int i = 0; i < prizeArr.Length; i++)
		{
			cellDataList.Add(new CommonCellData(prizeArr[i]));
		}
		
		dataList =  cellDataList;
		// Invoke finds ShowPrize by its name string, so renaming that method stops the delayed
		// Reload.
		Invoke("ShowPrize",0.1f);
	}

	void ShowPrize()
	{
		Reload();
	}
	protected override void OnUpdateCell(RectTransform cell, int i) {
		CommonCellContainer ccc = cell.GetComponent<CommonCellContainer>();
		ccc.SetContent(dataList[i]);

	}
}
