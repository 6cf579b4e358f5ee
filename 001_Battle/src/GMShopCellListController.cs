/*
 * Lists GM shop entries in a grid, building every row from instance template 0. Entries in
 * FindBuyType group 0 come first, then group 1, each sorted by ascending id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GMShopCellListController : GridDataListController<GMShopCellVo>
{
	protected override void Awake ()
	{
		base.Awake ();
		GetInstanceObj= (int d) => {
			return 0; 
		};
	}
	protected override void OnNewCell (RectTransform cell, int i)
	{
		base.OnNewCell (cell, i);
	}
	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		base.OnUpdateCell (cell, i);
		var ins =	cell.GetComponent<GMShopCell> ();
		// The handler and data are reassigned on each update, since rows are recycled.
		ins.OnClickCell = OnClickBuy;
		ins.Data = dataList [i];
	}
	private void OnClickBuy(GMShopCellVo obj){
		if(Exchange.instance!=null){
			Exchange.instance.ShowBuy (obj);
		}
	}
	public void SetData(List< Base_Shop_GM> listCells){
		List<GMShopCellVo> newData = new List<GMShopCellVo> ();
		for (int i = 0; i < listCells.Count; i++) {
			GMShopCellVo cell = new GMShopCellVo ();
			cell.baseData = listCells [i];
			newData.Add (cell);
		}
		//未购买
		List<GMShopCellVo> nhave = newData.FindAll ((d) => { return FindBuyType (d, 0); });
		//已购买,但可持续购买
		List<GMShopCellVo> have	 = newData.FindAll ((d) => { return FindBuyType (d, 1); });
		nhave.Sort ((x, y) => {

			return	x.baseData.id.CompareTo (y.baseData.id);
		});
		have.Sort ((x,y)=>{
			return	x.baseData.id.CompareTo (y.baseData.id);
		});
		newData.Clear ();
		newData.AddRange (nhave);
		newData.AddRange (have);
		dataList=newData;
	}


	/// <summary>
	/// Group 0 holds max 0 entries and max&gt;0 entries that IsItemHave reports true. Group 1 holds
	/// max&gt;0 entries reported false, and a negative max fits neither and is dropped. E.g. ids 3
	/// (max 0), 2 (max 1, false) and 1 (max 2, true) are ordered 1, 3, 2.
	/// </summary>
	private bool FindBuyType(GMShopCellVo vo,int btype){
		bool isHave = DataPort.exchange.shopGM.IsItemHave (vo.baseData.id);
		int bt = vo.baseData.max ;
		if (bt == 0) {
			return btype==0?true:false;
		} else if(bt > 0) {
			if (btype == 0)
				return isHave == true ? true : false;
			else
				return isHave == true ? false : true;
		}
		return false;
	}
}
