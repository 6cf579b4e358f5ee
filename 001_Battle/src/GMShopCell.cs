/*
 * Shows one GM shop entry: its award icon, name, price and how many are left. On click it passes
 * its data on after a GM VIP level check and an IsItemHave check.
 */
using UnityEngine;
using System;

public class GMShopCellVo
{
	public Base_Shop_GM baseData;

	public GMShopCellVo ()
	{
	}
}

public class GMShopCell : UIDataController<GMShopCellVo>
{
	[SerializeField]
	private RectTransform rect_cell;
	[SerializeField]
	private LanguageLabel txt_cost;
	[SerializeField]
	private LanguageLabel txt_least;
	[SerializeField]
	private LanguageLabel txt_name;
	[SerializeField]
	private GameObject obj_overBuy;
	private CommonCell cell;
	public Action<GMShopCellVo> OnClickCell;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		// The CommonCell is created once and reused on later updates.
		cell =cell ?? CommonCell.Create(rect_cell);
		// An award without ':' gets ':' and max appended before being parsed.
		string award = Data.baseData.award.Contains(":") ? Data.baseData.award : Data.baseData.award + ":" + Data.baseData.max;
		CommonCellData ccc = new CommonCellData (award);
		ccc.hideNum = true;
		cell.Data = ccc;
		txt_name.text = Data.baseData.info;

		txt_cost.text = Func.NumAddUintComm (Data.baseData.price, true, 1);

		int bt = Data.baseData.max;
		if (bt == 0) {
			obj_overBuy.SetActive (false);
			txt_least.text = Language.Get (300);
		} else if (bt == 1 || bt > 1) {
			User_shop_gm ld = DataPort.exchange.shopGM.listUserShopGM.Find ((ds) => {
				return ds.BaseData.id == Data.baseData.id;
			});
			if (ld != null) {
				if (ld.surplus > 0) {
					obj_overBuy.SetActive (false);
					txt_least.text = Language.Get (299, Func.NumAddUint (ld.surplus, true));
				} else {
					obj_overBuy.SetActive (true);
					txt_least.text = "<color=red>"+Language.Get (299, "0")+"</color>";
				}
			} else {
				obj_overBuy.SetActive (false);
				if (Data.baseData.max > 0) {
					txt_least.text = Language.Get (299, Func.NumAddUint (Data.baseData.max, true));
				}
			}
		}



	}
	private void OnDestroy(){
		if (cell != null) {
			cell.Clear ();
		}
		cell = null;
	}
	public void OnClickBtnCell(){
		// The click is dropped with a tip when the VIP GM level is too low.
		if (!DataPort.vip.IsUserVipAchieveByGMLv (Data.baseData.group_gm)) {
			DataPort.tip.ViewSys (Language.Get (306));

			return;
		}
		//是否售罄判断
		if (!DataPort.exchange.shopGM.IsItemHave(Data.baseData.id)) {
			return;
		}
		if(OnClickCell!=null){
			OnClickCell (Data);
		}
	}
}
