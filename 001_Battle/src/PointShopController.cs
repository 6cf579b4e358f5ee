/*
 * Shows the point shop grid and the player's point balance. OnBeforeShow loads rows with isShow=1
 * from base_point_shop, and a cell click opens a point-priced buy tip that refreshes the balance
 * on success. Each reload also rewrites the balance. OnClickGoToSnatch asks the server for plan
 * data and opens the snatch activity if one has started.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DB;
using UnityEngine.UI;
using System;
public class PointShopController : GridDataListController<PointShopItemCellVo>
{
	[SerializeField]
	private RectTransform rectTrans;

	/// <summary>
	/// Server time of the last snatch request; -1 lets the first click through.
	/// </summary>
	private int time = -1;

	[SerializeField]
	private Text txt_point;

	[SerializeField]
	private Button btn_point;
	public static PointShopController Instance;
	/// <summary>
	/// Lets the server callback tell whether the panel was destroyed while waiting.
	/// </summary>
	private bool isDestroy=false;

	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}

	private bool isToSever=false;
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Fallback: clears the pending flag 8 seconds after a request if no reply has done so.
	/// </summary>
	void WaitForServer(){
		isToSever = false;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		if (dataList != null) {
			dataList.Clear ();
		}
		dataList = null;
		Instance = null;
		if(IsInvoking("WaitForServer")){
			CancelInvoke("WaitForServer");
		}
		isDestroy = true;
	}

	protected override void OnNewCell (RectTransform cell, int i)
	{
		base.OnNewCell (cell, i);
	}

	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		base.OnUpdateCell (cell, i);
		var ins = cell.GetComponent<PointShopItemCell> ();
		// The handler is set only once per cell, since cells are recycled.
		if (ins.OnClickCell == null) {
			ins.OnClickCell = OnClickPointShopCell;
		}
		ins.Data = dataList [i];
	}

	void OnClickPointShopCell(PointShopItemCellVo vo){
		TipBuyVo buyVo = new TipBuyVo ();
		buyVo.baseId = vo.baseData.id;
		buyVo.currency = Currency.Point;
		buyVo.price = vo.baseData.price;

		// An award without ':' gets ':1' appended, as in PointShopItemCell.
		CommonCellData ccc = new CommonCellData (vo.baseData.award.IndexOf(":")==-1?vo.baseData.award+":1":vo.baseData.award);
		buyVo.originData = ccc;
		buyVo.name = ccc.name;
		buyVo.content = ccc.info;
		buyVo.onSuccess = () => {
			SetPointText();
		};
		DataPort.tip.ViewBuy (buyVo);
	}

	public override void Reload ()
	{
		base.Reload ();

		SetPointText ();
	}
	public override void ReloadToTop ()
	{
		base.ReloadToTop ();
		SetPointText ();
	}
	public override void ReloadToTopWithAnimation ()
	{
		base.ReloadToTopWithAnimation ();
		SetPointText ();
	}

	public void SetPointText(){
		txt_point.text = Func.Obj2StringNumber (DataPort.user.data.point);
	}
	//刷新数据
	protected override void OnBeforeShow ()
	{
		base.OnBeforeShow ();
		if (dataList == null) {
			dataList = new List<PointShopItemCellVo> ();
		}
		dataList.Clear ();
		var base_points = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_point_shop> ("base_point_shop", "isShow=1", string.Empty);

		for (int i = 0; i < base_points.Count; i++) {

			PointShopItemCellVo vo = new PointShopItemCellVo ();
			vo.baseData = base_points [i];
			dataList.Add (vo);
		}
		ReloadToTop ();
	}
	public void OnClickGoToSnatch(){
		// Needs more than 1 unit of server time since the last request and no request pending.
		if (Singleton.Instance.curServerTime - time > 1 && !isToSever) {
			time = Singleton.Instance.curServerTime;
			isToSever = true;
			Invoke ("WaitForServer", 8f);
			SocketController.api ("Plan.getData", new JsonData (), (d) => {
				if (isDestroy) {
					return;
				}
				isToSever = false;
				DataPort.activity.LoadBasePlan (d ["list"]);
				List<Base_plan> plans = DataPort.activity.listPlan;
				var p = plans.Find((dd) => {
					// A plan counts when its start time_s is not after the current server time and
					// its type is SingleSnatch.
					return int.Parse (dd.time_s) <= Singleton.Instance.curServerTime && dd.type == (int)PlanEnum.SingleSnatch;
				});
				if (p != null) {
					//打开夺宝活动的关联窗口
					MainController.OpenUI ("ActivityYY", null, "snatch");
					// Closes the Exchange panel if it is open, otherwise the standalone PointShop.
					if (UIViewManager.FindPanel ("Exchange")) {
						MainController.CloseUI ("Exchange");
					} else {
						MainController.CloseUI ("PointShop");
					}
				} else {
					DataPort.tip.ViewSys (Language.Get (22015));
				}
			}, true);
		}
	}
}
