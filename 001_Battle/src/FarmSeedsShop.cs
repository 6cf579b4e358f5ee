using UnityEngine;

/// <summary>
/// The farm's seed shop: the seeds that can be bought, each cell a CommonCell.
/// </summary>
public class FarmSeedsShop : DataListController<Base_item>
{
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		cell.GetComponent<CommonCell>().Data = new CommonCellData(dataList[i]);
	}
}
