/*
 * Shows the items won in a guild fight as a grid. The list arrives as pipeline data before the
 * view is shown. updataUI sets the count and tip texts, then reloads the grid, and each cell is
 * filled from the matching list entry. The static goodNum can raise the shown total above the list
 * length, and it is reset to -1 when the view is destroyed.
 */
using LitJson;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Guild fight good.
/// 战斗中获得的物品;
/// </summary>
public class GuildFightGood : GridDataListController<GuildFightUI.GuildFightPetVO> {
	[SerializeField]
	private TextMeshProUGUI txtNum;
	[SerializeField]
	private TextMeshProUGUI txtTip;

	///<summary>
	///战斗后获得的物品总数,被请求之前为-1;
	///</summary>
	internal static int goodNum = -1;

	protected override void Awake() {
		// The template cell is flattened to zero width so it stays invisible, and OnNewCell sets
		// the scale back to 1 on each copy.
		prefabCell.SetLocalScaleX(0);
		base.Awake();
	}
	protected override void OnBeforeShow() {
		base.OnBeforeShow();
		object _obj = GetPinelineData();
		if (_obj == null || _obj.GetType() != typeof(List<GuildFightUI.GuildFightPetVO>)) {
			return;
		}
		dataList = _obj as List<GuildFightUI.GuildFightPetVO>;
		updataUI();
	}

	protected override void OnNewCell(RectTransform trans, int i) {
		trans.SetLocalScaleX(1);
	}
	protected override void OnUpdateCell(RectTransform trans, int i) {
		GuildFightUI.GuidlFightGoodCell tcell;

		if (trans == null) {
			trans = Instantiate<RectTransform>(prefabCell).gameObject.GetComponent<RectTransform>();
			trans.SetLocalScaleX(1);
			tcell = trans.gameObject.GetComponent<GuildFightUI.GuidlFightGoodCell>();
		}else {
			tcell = trans.gameObject.GetComponent<GuildFightUI.GuidlFightGoodCell>();
		}
		tcell.setData(dataList[i]);
	}

	public void updataUI() {
		if(dataList == null || dataList.Count == 0) {
			txtNum.text = "x0";
			txtTip.text = Language.Get(23225);
			return;
		}
		txtTip.text = Language.Get(23226);
		// Shows the larger figure: with goodNum 5 and 3 entries it reads x5, and with goodNum -1
		// it reads x3.
		if(goodNum == -1 || goodNum < dataList.Count) {
			txtNum.text = "x" + dataList.Count;
		}else {
			txtNum.text = "x" + goodNum;
		}
		Reload();
	}

	public void onClickClose() {
		MainController.CloseUI("GuildFightGood");
	}
	public override void OnDestroy() {
		base.OnDestroy();
		goodNum = -1;
	}
}
