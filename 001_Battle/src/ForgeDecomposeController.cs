/*
 * Lists unequipped equipment for decomposition, lets the player mark items one at a time or in
 * bulk, and shows a cost of 100 gold per marked item. UpdateUI rebuilds DataList from the
 * equipment store, sorts it and refreshes the grid. Cell callbacks and the bulk buttons keep two
 * records of the selection in step: dicCellNum, read when cells are drawn, and
 * listSelectCommonCellData, read for the cost, the preview and the request. Confirming goes
 * through a reward preview, then an optional gem warning, then the server call; after the reply
 * the selection is cleared and the list rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ForgeDecomposeController : GridDataListController<CommonCellData>
{
	protected List<TipMaterialCell> listTipMaterialCell = new List<TipMaterialCell>();
	protected List<CommonCellData> listSelectCommonCellData = new List<CommonCellData>();
	/// <summary>
	/// Maps each listed equipment id to its shown count, 0 or 1. OnUpdateCell indexes it directly,
	/// so every id in DataList needs an entry before Reload.
	/// </summary>
	protected Dictionary<int, int> dicCellNum = new Dictionary<int, int>();

	[SerializeField]
	protected Text txtCost;
	// 取消按钮
	[SerializeField]
	protected Button btnCancel;
	[SerializeField]
	protected Button btnOneAdd;

	protected override void OnAfterShow()
	{
		base.OnAfterShow();
		UpdateUI();
	}

	/// <summary>
	/// Orders by quality ascending, then level descending, then rank descending. Each difference is
	/// reduced to -1, 0 or 1 before weighting.
	/// </summary>
	protected void SortDataList()
	{
		// 判断品质是不是一样的？ 品质>  等级> 突破
		DataList.Sort((left, right) =>
		{
			User_equip _left = left.originData as User_equip;
			User_equip _right = right.originData as User_equip;

			int qualitySort = _left.BaseEquip.quality - _right.BaseEquip.quality;
			int lvSort = _left.lv - _right.lv;
			int rankSort = _left.rank - _right.rank;

			int dLv = qualitySort < 0 ? -1 : (qualitySort == 0 ? 0 : 1); // 1品质 前
			int dQu = lvSort > 0 ? -1 : (lvSort == 0 ? 0 : 1);	// 等级
			int dBt = rankSort > 0 ? -1 : (rankSort == 0 ? 0 : 1);	// 突破

			// The weights 100, 10 and 1 let quality decide first. For example, left quality 2
			// against right quality 3 gives -100, and level and rank add at most 11, so the result
			// is -1.
			int paraSum = dLv * 100 + dQu * 10 + dBt;
			return paraSum < 0 ? -1 : (paraSum == 0 ? 0 : 1);
		});
	}

	public void UpdateUI()
	{
		DataList.Clear();
		List<User_equip> userData = DataPort.equip.GetAllUserEquip();
		// Position 0 keeps only items that are not worn.
		userData = userData.FindAll(d => d.position == 0);	// 未装备

		for (int i = 0; i < userData.Count; i++)
		{
			CommonCellData _ccData = new CommonCellData(userData[i], 0);
			int _baseId = userData[i].id;
			DataList.Add(_ccData);
			// Existing entries are kept, so a selection survives a rebuild; only newly seen ids
			// start at 0.
			if (dicCellNum.ContainsKey(userData[i].id) == false)
			{
				dicCellNum.Add(userData[i].id, 0);
			}
		}
		SortDataList();
		UpdateCost();
		UpdateBtn();
		Reload();
	}
	void UpdateBtn()
	{
		// With anything selected, the cancel button replaces the bulk-add button.
		bool cancel = listSelectCommonCellData.Count > 0 ? true : false;
		btnCancel.gameObject.SetActive(cancel);
		btnOneAdd.gameObject.SetActive(!cancel);
	}
	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);
		TipMaterialCell tc = cell.GetComponent<TipMaterialCell>();
		// Callbacks are wired once per created cell and are not redone when the cell is reused.
		tc.onAddNum = OnAddMaterialNum;
		tc.onClearNum = OnClearMaterialNum;
	}
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		TipMaterialCell tc = cell.GetComponent<TipMaterialCell>();
		CommonCellData ccData = DataList[i];
		tc.Data = ccData;
		// Cells are recycled, so the count is reapplied from dicCellNum on every update.
		tc.SetSelectNumber(dicCellNum[(ccData.originData as User_equip).id]);
	}
	void OnAddMaterialNum(TipMaterialCell tc)
	{
		WeakTip.NextStep("XXOOa", false);
		CommonCellData ccData = tc.Data;
		int _baseId = (tc.Data.originData as User_equip).id;
		dicCellNum[_baseId] = 1;
		tc.SetSelectNumber(1);
		// Adding an item already in the list does not add it twice, so the cost counts it once.
		int sIndex = listSelectCommonCellData.FindIndex( d=> (d.originData as User_equip).id == (tc.Data.originData as User_equip).id);
		if (sIndex == -1)
		{
			listSelectCommonCellData.Add(ccData);
		}
		UpdateCost();
		UpdateBtn();
	}

	void OnClearMaterialNum(TipMaterialCell tc)
	{
		CommonCellData ccData = tc.Data;
		int _baseId = (tc.Data.originData as User_equip).id;
		dicCellNum[_baseId] = 0;
		tc.SetSelectNumber(0);
		int sIndex = listSelectCommonCellData.FindIndex(d => (d.originData as User_equip).id == (tc.Data.originData as User_equip).id);
		if (sIndex != -1)
		{
			listSelectCommonCellData.RemoveAt(sIndex);
		}
		UpdateCost();
		UpdateBtn();
	}

	public void OnClickOneClear()
	{
		WeakTip.NextStep("XXOOa", false);
		ClearAndUpdate();
	}

	public void OnClickOneAdd()
	{
		WeakTip.NextStep("XXOOa", false);

		Dictionary<int, int> dic = new Dictionary<int, int>();
		dicCellNum.Clear();
		foreach (int key in dicCellNum.Keys)
		{
			dic.Add(key, dicCellNum[key]);
		}
		dicCellNum.Clear();
		foreach (int key in dic.Keys)
		{
			dicCellNum.Add(key, dic[key]);
		}
		// Bulk add picks every listed item of quality 1 or 2.
		List<CommonCellData> listCD = DataList.FindAll(d => ((d.originData as User_equip).BaseEquip.quality == 1
		|| (d.originData as User_equip).BaseEquip.quality == 2));

		// Replaces any earlier selection rather than adding to it. UpdateUI then gives every
		// unpicked id a 0 entry again.
		listSelectCommonCellData.Clear();
		foreach (CommonCellData ccData in listCD)
		{
			dicCellNum[(ccData.originData as User_equip).id] = 1;
			listSelectCommonCellData.Add(ccData);
		}
		UpdateUI();
	}

	public void OnClickOpenConfirmUI()
	{
		if (listSelectCommonCellData.Count <= 0)
		{
			DataPort.tip.ViewSys("请添加装备进行分解", false);
			return;
		}
		// The gold check uses the same rate as UpdateCost, 100 per selected item.
		if (DataPort.user.GetUser().gold < (100 * listSelectCommonCellData.Count))
		{
			DataPort.tip.ViewSys("分解费用不足", false);
			return;
		}

		// 处理界面数据
		string[] outArray = ForgeForluma.DecompRemider(listSelectCommonCellData).ToArray(',', true, true);
		List<CommonCellData> _data = new List<CommonCellData>();
		foreach (string strLoop in outArray)
		{
			_data.Add(new CommonCellData(strLoop, 0));
		}

		// 加载确认界面
		TipForgeDecomposeConfirmVo tipForgeDecomposeConfirmVo = new TipForgeDecomposeConfirmVo();
		tipForgeDecomposeConfirmVo.data = _data;
		// Confirm runs only when the player accepts the preview screen.
		tipForgeDecomposeConfirmVo.OnConfirm = Confirm;
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
			"TipForgeDecomposeConfirm",
			ViewState.Show,
			tipForgeDecomposeConfirmVo,
			false,
			false,
			false,
			null,
			false);
	}

	[HideInInspector]
	public List<CommonCellData> DataList { get {
			// Creates the list on first access, so callers never see null.
			if (dataList == null)
			{
				dataList = new List<CommonCellData>();
			}
			return dataList;
		}

		set {  dataList = value; } }

	void Confirm()
	{
		List<User_equip> equipDataList = new List<User_equip>();

		foreach (CommonCellData ccData in listSelectCommonCellData)
		{
			User_equip _user_equip = ccData.originData as User_equip;
			equipDataList.Add(_user_equip);
		}
		// If any selected equipment holds gems, a warning screen is shown and its confirm calls
		// ToServer; otherwise the request goes out at once.
		List<User_gem> gemDataList = DataPort.gem.GetUserGemByEquips(equipDataList);
		if (gemDataList.Count > 0)
		{
			var vo = new TipStoneConfirmVo();
			vo.gemData = gemDataList;
			vo.OnConfirm = ToServer;
			UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipStoneConfirm", ViewState.Show, vo, false, false, false, null, false);
			return;
		}
		ToServer();
	}
	void ToServer()
	{
		JsonData _json = new JsonData();

		List<string> _keylist = new List<string>();
		foreach (CommonCellData ccData in listSelectCommonCellData)
		{
			// Each item is sent as "ue_<id>:1", joined by commas; for example, ids 5 and 9 give
			// "ue_5:1,ue_9:1".
			_keylist.Add($"ue_{(ccData.originData as User_equip).id}:1");
		}
		string _keyStr = string.Join(",", _keylist.ToArray());
#pragma warning disable CS0618 // 类型或成员已过时
		_json["sub"] = _keyStr;
#pragma warning restore CS0618 // 类型或成员已过时
		SocketController.api("Composite.Decomposite", _json, (JsonData j) =>
		{
			DataPort.tip.ViewAwardList((string)j["addWards"], null);
			// Runs only on the server reply, so the selection stays until the decomposition comes
			// back.
			ClearAndUpdate();
		}, true);
	}

	void UpdateCost()
	{
		// For example, three selected items show 300.
		txtCost.text = (100 * listSelectCommonCellData.Count).ToString();
	}
	void ClearAndUpdate()
	{
		// Both records are cleared before UpdateUI, so every listed id gets a fresh 0 entry.
		listSelectCommonCellData.Clear();
		dicCellNum.Clear();
		UpdateUI();
	}
}
