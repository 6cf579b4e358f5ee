/*
 * Shows an item icon with the number of that item in the player's bag, without the icon's own
 * number.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItemTitleCell : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI txtNum;

	[SerializeField]
	private Transform transIcon;

	private CommonCell cell;

	private User_item userItem;

	public void SetData(string _str)
	{
		CommonCellData commonCellData = new CommonCellData(_str + ":0", 0);
		commonCellData.hideNum = true;
		if (this.cell == null)
		{
			this.cell = CommonCell.Create(this.transIcon, commonCellData);
		}
		else
		{
			this.cell.Data = commonCellData;
		}
		this.userItem = DataPort.item.GetUserBag(this.cell.Data.baseId);
		// With no bag entry the text is 0. Counts above 999 are capped, so 1500 shows "999+" while
		// 999 shows "999".
		if (this.userItem == null)
		{
			this.txtNum.text = "0";
		}
		else
		{
			this.txtNum.text = ((this.userItem.num <= 999) ? this.userItem.num.ToString() : "999+");
		}
	}
}
