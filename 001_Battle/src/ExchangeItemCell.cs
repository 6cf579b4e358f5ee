/*
 * Draws one exchange offer: the reward icon and name, the cost item with its price, and how many
 * exchanges remain out of the maximum. On click it picks the first reason the exchange cannot
 * proceed and passes the offer and that text, empty when there is none, to OnClickCallBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItemCell : UIViewController<ExchangeItemCellVo>
{
	[SerializeField]
	private Transform transIcon;

	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtPrice;

	[SerializeField]
	private GameObject needItem;

	[SerializeField]
	private GameObject isBuy;

	[SerializeField]
	private Text txtCondition;

	private CommonCell cell;

	private CommonCell cellNeedItem;

	private User_item userItem;

	public Action<ExchangeItemCellVo, string> OnClickCallBack;

	public override void UpdateUI()
	{
		base.UpdateUI();
		CommonCellData commonCellData = new CommonCellData(this.Data.Iid, 0);
		// Icon cells are created once and afterwards only given new data, so a reused cell does
		// not add children again.
		if (this.cell == null)
		{
			this.cell = CommonCell.Create(this.transIcon, commonCellData);
		}
		else
		{
			this.cell.Data = commonCellData;
		}
		// The cost item id gets a ":0" suffix, and its number stays visible.
		CommonCellData commonCellData2 = new CommonCellData(this.Data.needIid + ":0", 0);
		commonCellData2.hideNum = false;
		if (this.cellNeedItem == null)
		{
			this.cellNeedItem = CommonCell.Create(this.needItem.transform, commonCellData2);
		}
		else
		{
			this.cellNeedItem.Data = commonCellData2;
		}
		this.txtName.text = this.cell.Data.name;
		this.txtPrice.text = Func.Obj2StringNumber(this.Data.needNum, -1);
		this.isBuy.SetActive(false);
		int num = int.Parse(this.Data.n_m) - int.Parse(this.Data.n_c);
		this.txtCondition.text = Language.Get(384, new string[]
		{
			num.ToString(),
			this.Data.n_m
		}, '#');
		this.userItem = DataPort.item.GetUserBag(commonCellData2.baseId);
	}

	public void OnBtnClickCell()
	{
		string text = "";
		// Reaching the maximum count takes priority. The missing-cost-item message is used only
		// when no text was set yet, and a missing bag entry counts as having too few.
		if (int.Parse(this.Data.n_c) >= int.Parse(this.Data.n_m) && text.Equals(""))
		{
			text = Language.Get(385, null, '#');
		}
		if (this.userItem == null || this.userItem.num < int.Parse(this.Data.needNum))
		{
			if (text.Equals(""))
			{
				text = Language.Get(386, new string[]
				{
					this.cellNeedItem.Data.name
				}, '#');
			}
		}
		if (this.OnClickCallBack != null)
		{
			this.OnClickCallBack(this.Data, text);
		}
	}
}
