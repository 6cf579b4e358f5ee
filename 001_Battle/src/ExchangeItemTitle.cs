/*
 * Shows a row of item id strings, one ExchangeItemTitleCell each, reloading whenever SetData gives
 * a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExchangeItemTitle : DataListController<string>
{
	public void SetData(List<string> _listData)
	{
		this.dataList = _listData;
		this.Reload();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		cell.GetComponent<ExchangeItemTitleCell>().SetData(this.dataList[i]);
	}
}
