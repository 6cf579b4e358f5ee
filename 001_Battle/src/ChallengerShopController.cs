/*
 * Runs the Challenger exchange shop panel. UpdateUI requests the item list, DataCallBack fills a
 * pooled set of item cells, and SetTop writes the refresh time, remaining refreshes and cost.
 * While enabled, UpdateTime polls each second. Once data has arrived and the shop reports a
 * refresh is due, it fires the stored TimeToUpdate action and requests the list again. The
 * isToJava flag is raised for each request and lowered by the callback, which keeps the timer from
 * stacking requests.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using DB;
using TMPro;

public class ChallengerShopVo
{
	//时间回调
	public Action TimeToUpdate;

	public void OnDestroy ()
	{

		TimeToUpdate = null;
	}


}

public class BaseChallengerShopController : UIViewController<ChallengerShopVo>
{
	[SerializeField]
	protected LanguageLabel txt_updateTime;
	[SerializeField]
	protected LanguageLabel txt_refreshNum;
	[SerializeField]
	protected TextMeshProUGUI txt_refreshCost;
	[SerializeField]
	protected Transform trans_container;
	[SerializeField]
	protected GameObject[] obj_cell;
	public static BaseChallengerShopController Instance;
	private List<EItemCell> cellList = new List<EItemCell>();
	public Action TimeToUpdateUIA;
	/// <summary>
	/// Stays false until the first list arrives, so UpdateTime does nothing before then.
	/// </summary>
	private bool hasData;
	//是否正在和serve交互,锁店铺刷新按钮

	private bool isToJava = false;

	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}
	public virtual void OnEnable(){
		// Polling starts on enable and stops in OnDisable, so a hidden panel never starts a timed
		// refresh.
		InvokeRepeating ("UpdateTime", 0f, 1f);
	}
	public virtual void OnDisable(){
		CancelInvoke ("UpdateTime");
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		//请求数据
		DataPort.exchange.GetPagingChallengerItems (DataCallBack, "0");
		// Only the first non-null action is kept; a later Data with another TimeToUpdate does not
		// replace it.
		if (TimeToUpdateUIA == null && Data.TimeToUpdate != null) {
			TimeToUpdateUIA = Data.TimeToUpdate;
		}
	}
	protected void DataCallBack (List<ExchangeItemData> list)
	{
		if (!hasData) {
			hasData = true;
		}
		isToJava = false;
		int i;
		// Cells are reused by index: with 5 cached cells and 7 items, cells 0-4 are reactivated
		// and 2 new ones are instantiated and cached.
		for (i = 0; i < list.Count; i++) {
			EItemCell cell = null;
			if (i < cellList.Count) {
				cell = cellList [i];
				cell.gameObject.SetActive (true);
			} else {
				var loadCell = GetLoadCell ();
				loadCell = GameObject.Instantiate (loadCell);
				cell = loadCell.GetComponent<EItemCell> ();
				cell.transform.SetParent (trans_container, false);
				cell.gameObject.SetActive (true);
				cell.OnClickBuy=OnClickBuy;
				cellList.Add (cell);
			}
			cell.Show (ExchangeCellType.Challenger, list [i],i);
		}
		//是否刷新缓存列表。

		for (; i < cellList.Count; i++) {
			if (cellList [i] != null) {
				cellList [i].gameObject.SetActive (false);
			}
		}
		//刷新界面与时间
		SetTop();

	}
	protected virtual void SetTop(){
		var shopData = DataPort.exchange.GetShopData (ExchangeCellType.Challenger);

		var base_vip = DataPort.vip.SelectFirstBase (DataPort.user.data.vip);
		//更新时间
		txt_updateTime.text = Language.Get (22001,shopData.TimeString);
		//更新次数
		txt_refreshNum.text = Language.Get (22007) + (base_vip.challengerTimes - shopData.RefreshNum) + "/" + base_vip.challengerTimes;
		//更新消费
		txt_refreshCost.text =shopData.RefreshMoney.ToString()+" "+Language.Get (27);
	}
	public virtual GameObject GetLoadCell(){
		return obj_cell[0];
	}

	public virtual void OnDestroy ()
	{

		if (cellList != null) {
			cellList.ForEach ((d) => {
				GameObject.Destroy (d.gameObject);
			});
			cellList.Clear ();
		}
		Instance = null;
		TimeToUpdateUIA = null;
		
		if (Data != null) {
			Data.OnDestroy ();
		}
		
	}

	public virtual void OnClickRefresh(){
		if (!DataPort.timeDelay.IsTimeDelayComplete("Shop", "ChallengerShop", 2)) {
			return;
		}
		//请求刷新
		var shopData = DataPort.exchange.GetShopData (ExchangeCellType.Challenger);
		var base_vip	= DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		// Spar is checked before the refresh count, so a player short on both sees the spar
		// message.
		if (DataPort.user.data.spar < shopData.RefreshMoney) {
			DataPort.tip.ViewSys (Language.Get(14));
		} else if (shopData.RefreshNum >= base_vip.challengerTimes) {
			DataPort.tip.ViewSys (Language.Get (22013));
		} else {
			isToJava = true;
			DataPort.exchange.GetPagingChallengerItems ((dataList) => {
				isToJava = false;
				//体验优化，弹出提升提示
				DataPort.tip.ViewSys (Language.Get (22014));
				DataCallBack (dataList);
			}, "1");
		}

	}
	public  void UpdateTime(){
		if (!hasData) {
			return;
		}
		bool ide = DataPort.exchange.isTimeToRefresh (ExchangeCellType.Challenger);
		// Skips while a request is pending; DataCallBack lowers the flag when the list comes back.
		if (ide && !isToJava) {
			TimeToUpdateUI ();
			DataPort.exchange.GetPagingChallengerItems (DataCallBack, "2");
			isToJava = true;
		}
	}
	private void TimeToUpdateUI(){
		if (TimeToUpdateUIA != null) {
			TimeToUpdateUIA ();
		}
	}


	public virtual void AfterBuy (int index)
	{
		if (index < cellList.Count) {
			cellList [index].AfterBuy ();
		}
	}

	public void OnClickBuy(ExchangeItemData data,int index){
		if (Exchange.instance != null) {
			Exchange.instance.ShowBuy (data, index);
		}
	}
}

public class ChallengerShopController:BaseChallengerShopController
{

}
