/*
 * Fills each grid cell with a gem from dataList and forwards the cell's click to onClickCell,
 * which is cleared on destroy.
 */
using System;
using UnityEngine;

public class HeroPetGodWearGem : GridDataListController<User_gem>
{
	public Action<CommonCell> onClickCell;

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		GodStoneBagCell godStoneBagCell = cell.GetComponent<GodStoneBagCell>();
		godStoneBagCell.setData(new CommonCellData(dataList[i]));
		// Assigning rather than adding the handler means a reused cell keeps only one handler.
		godStoneBagCell.CommomCell.onPointerClick = OnCellPointerClick;
	}

	private void OnCellPointerClick(CommonCell obj)
	{
		onClickCell?.Invoke(obj);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		onClickCell = null;
	}
}
