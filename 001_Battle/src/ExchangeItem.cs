/*
 * Lists exchange offers in a grid and runs the purchase flow. Start requests ShopExcharge.getData,
 * and on reply UpdateItem copies the cached exchange data from DataPort into the title strip and
 * the grid. A cell click opens the buy dialog.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItem : GridDataListController<ExchangeItemCellVo>
{
	[SerializeField]
	private ExchangeItemTitle exchangeItemTitle;

	public static ExchangeItem Instance;

	protected override void Awake()
	{
		base.Awake();
		ExchangeItem.Instance = this;
	}

	private void Start()
	{
		this.InitData();
	}

	private void InitData()
	{
		JsonData jsonData = new JsonData();
		SocketController.api("ShopExcharge.getData", jsonData, delegate(JsonData d)
		{
			this.UpdateItem(true);
		}, true);
	}

	/// <summary>
	/// Does nothing until the cached exchange data exists. _isTop chooses between scrolling back to
	/// the top and reloading at the current position.
	/// </summary>
	public void UpdateItem(bool _isTop = true)
	{
		if (DataPort.exchange.exchangeItemVo == null)
		{
			return;
		}
		this.exchangeItemTitle.SetData(DataPort.exchange.exchangeItemVo.listItem);
		this.dataList = DataPort.exchange.exchangeItemVo.items;
		if (_isTop)
		{
			this.ReloadToTop();
		}
		else
		{
			this.Reload();
		}
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		ExchangeItemCell component = cell.GetComponent<ExchangeItemCell>();
		component.Data = this.dataList[i];
		component.OnClickCallBack = new Action<ExchangeItemCellVo, string>(this.OnClickCallBack);
	}

	private void OnClickCallBack(ExchangeItemCellVo obj, string tipType)
	{
		// A non-empty tipType blocks the purchase and only shows that tip. The last argument is
		// the remaining count, n_m minus n_c; for example, 5 and 2 give 3. After a successful
		// exchange, any awards are shown and the grid reloads in place.
		Exchange.instance.ShowBuy(obj, delegate(int _num)
		{
			if (!tipType.Equals(""))
			{
				DataPort.tip.ViewSys(tipType, false);
				return;
			}
			JsonData jsonData = new JsonData();
			jsonData["exid"] = int.Parse(obj.exid);
			jsonData["num"] = _num;
			SocketController.api("ShopExcharge.excharge", jsonData, delegate(JsonData d)
			{
				if (d.Keys.Contains("addWards"))
				{
					DataPort.tip.ViewAwardList(d["addWards"].ToString(), null);
				}
				this.UpdateItem(false);
			}, true);
		}, int.Parse(obj.n_m) - int.Parse(obj.n_c));
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		ExchangeItem.Instance = null;
	}
}
