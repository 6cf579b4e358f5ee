using UnityEngine;

/// <summary>
/// The farm's warehouse: the seeds in the bag, each cell a CommonCell; a tip stands in for an
/// empty list.
/// </summary>
public class WarehouseAndSeeds : DataListController<User_item>
{
	[SerializeField] private GameObject seedTip;                    //没有种子

	public void setSeedTip(bool _isShow)
	{
		seedTip.SetActive(_isShow);
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		cell.GetComponent<CommonCell>().Data = new CommonCellData(dataList[i]);
	}
}
