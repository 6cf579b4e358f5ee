/*
 * Displays one point shop item: award icon, a name taken from the icon's data, price and a hot
 * marker. It reports clicks through OnClickCell.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PointShopItemCell : UIViewController<PointShopItemCellVo>
{
	private CommonCell cell;
	[SerializeField]
	private Transform trans_cell;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_cost;
	[SerializeField]
	private GameObject isBuy;
	[SerializeField]
	private Text txt_condition;
	[SerializeField]
	private GameObject isHot;
	[SerializeField]
	private Image img_cost;

	public Action<PointShopItemCellVo> OnClickCell;
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}


	void OnDestroy ()
	{
		if (cell != null) {
			cell.Clear ();
		}
		if (OnClickCell != null) {
			OnClickCell = null;
		}
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		string award = Data.baseData.award;

		// An award with no ':' is given ':1', so 'x' becomes 'x:1'; the count is hidden.
		CommonCellData ccc = new CommonCellData (award.IndexOf(":")==-1?award+":1":award);
		ccc.hideNum = true;
		// The CommonCell is created on the first update and only rebound afterwards.
		if (cell == null) {
			cell = CommonCell.Create (trans_cell, ccc);
		} else {
			cell.Data = ccc;
		}
		txt_name.text = cell.Data.name;
		//装备名称改由cell赋与
		txt_cost.text = Func.Obj2StringNumber (Data.baseData.price);
		// Only a hot value of 1 shows the marker.
		isHot.SetActive (Data.baseData.hot == 1 ? true : false);
	}

	public void OnBtnClickCell(){
		if (OnClickCell != null) {
			OnClickCell (Data);
		}
	}
}
