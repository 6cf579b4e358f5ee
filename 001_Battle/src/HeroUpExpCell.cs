/*
 * Shows one item cost: a clickable CommonCell for the item and text comparing the owned count with
 * the required count.
 */
using UnityEngine;
using Weak;
using UnityEngine.UI;
using TMPro;
using System;

public class HeroUpExpCellVo
{
	public string cost;
}

public class HeroUpExpCell : UIDataController<HeroUpExpCellVo>
{
	[SerializeField] private RectTransform rect_trans;
	[SerializeField] private TextMeshProUGUI txt_cost;

	private CommonCell cell;

    public Action<HeroUpExpCellVo> OnClickCell;

	public override void UpdateUI()
	{
		base.UpdateUI();

		if (cell == null)
		{
			cell = CommonCell.Create(rect_trans);
			cell.onPointerDown = c => { };
			cell.onPointerUp = c => { };
			cell.onPointerClick = c => {
				// Example: cost "i_5:3" splits into "i" and "5:3", so item "5" is opened; the
				// required count 3 comes from the text after the colon.
				string[] arr = Data.cost.ToArray('_');
				string[] item_num = arr[1].ToArray(':');

				HeroUpExpController.Instance.OpenItem(item_num[0]);
			};
		}

		CommonCellData ccd = new CommonCellData(Data.cost);
		cell.Data = ccd;

		int _num = Func.str2NumberInt(Data.cost.ToArray(':')[1]);
        int _has = DataPort.item.GetUserHasNum(Data.cost);

        txt_cost.text = Func.FormatItemNum(_has, _num, 99, "red");
	}


	void OnDestroy()
	{
		OnClickCell = null;
	}
}
