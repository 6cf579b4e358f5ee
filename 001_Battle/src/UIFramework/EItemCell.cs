using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of a shop list: icon, name, price with its currency, the hot mark and the bought mark.
/// A click asks to buy it through OnClickBuy, or through the Exchange panel's buy dialog when no
/// OnClickBuy is set; a bought item takes no click.
/// </summary>
public class EItemCell : MonoBehaviour
{
	[SerializeField]
	private Transform iconParent;

	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Image imgPriceType;

	[SerializeField]
	private Text txtPrice;

	[SerializeField]
	private GameObject hot;

	[SerializeField]
	private GameObject bought;

	public Action<ExchangeItemData, int> OnClickBuy;

	private CommonCell cell;
	private ExchangeItemData data;
	private int index;

	public void Show(ExchangeCellType type, ExchangeItemData _data, int _index)
	{
		data = _data;
		index = _index;
		CommonCellData cd = new CommonCellData(data.award);
		if (cell == null)
		{
			cell = CommonCell.Create(iconParent, cd);
		}
		else
		{
			cell.Data = cd;
		}
		txtName.text = cell.Data.name;
		imgPriceType.sprite = DataPort.func.MoneyIcon(data.priceType);
		txtPrice.text = Func.Obj2StringNumber(data.price, -1);
		if (hot != null)
		{
			hot.SetActive(data.hot == 1);
		}
		SetBought();
	}

	/// <summary>
	/// Marks the item bought after a purchase.
	/// </summary>
	public void AfterBuy()
	{
		data.AfterBuy();
		SetBought();
	}

	private void SetBought()
	{
		if (bought != null)
		{
			bought.SetActive(data.isBuy == 1);
		}
	}

	public void OnClick()
	{
		if (data.isBuy == 1)
		{
			return;
		}
		if (OnClickBuy != null)
		{
			OnClickBuy(data, index);
		}
		else if (Exchange.instance != null)
		{
			Exchange.instance.ShowBuy(data, index);
		}
	}
}
