/*
 * Shows a grid of candidate materials passed in through the UI pipeline and lets the player pick
 * up to a limit, picking the same entry more than once if wanted. Picks are kept as a per-baseId
 * count for the cell badges and a flat list with one entry per pick. On confirm, the list goes to
 * the caller's callback and the view closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ForgeMaterialData
{
	public List<CommonCellData> dataList;
	public int limitNum;
	public Action<List<CommonCellData>> callBackListData;
	public string title;
	/// <summary>
	/// Controls only whether the image next to the count text is shown.
	/// </summary>
	public bool isShowNeedNum = true;
}

public class ForgeMaterial : GridDataListController<CommonCellData>
{
	[SerializeField] private Text txtNeedNum;
	[SerializeField] private Image imgTxt;
	[SerializeField] private TMPro.TextMeshProUGUI txtTitle;

	private ForgeMaterialData vo;
	private int curNum;
	private List<CommonCellData> listData;
	/// <summary>
	/// Counts picks per baseId, keyed by its string form.
	/// </summary>
	private Dictionary<string, int> addHeroPid = new Dictionary<string, int>();

	/// <summary>
	/// Resets all pick state on every entry, so earlier picks never carry over.
	/// </summary>
	public void OnBeforeEnterState()
	{
		base.OnBeforeShow();
		vo = UIViewPipeline.Get("ForgeMaterial", false) as ForgeMaterialData;
		txtTitle.text = vo.title;
		imgTxt.gameObject.SetActive(vo.isShowNeedNum);
		listData = new List<CommonCellData>();
		curNum = 0;
		addHeroPid.Clear();
		dataList = vo.dataList;
		Reload();
		SetNeedNum();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		var item = cell.GetComponent<ForgeMaterialCell>();
		item.SetContent(dataList[i], SelectCallBack, UnSelectCallBack);
		if (addHeroPid.ContainsKey(dataList[i].baseId.ToString()))
		{
			item.SetSelectNumber(addHeroPid[dataList[i].baseId.ToString()]);
		}
		else
		{
			item.SetSelectNumber(0);
		}
	}
	private void SelectCallBack(ForgeMaterialCell obj)
	{
		// Picks beyond limitNum are ignored without feedback.
		if (curNum >= vo.limitNum)
		{
			return;
		}
		curNum++;
		if (addHeroPid.ContainsKey(obj.Data.baseId.ToString()))
		{
			addHeroPid[obj.Data.baseId.ToString()]++;
		}
		else
		{
			addHeroPid.Add(obj.Data.baseId.ToString(), 1);
		}
		// One entry per pick, so the same baseId can appear several times.
		listData.Add(obj.Data);
		obj.SetSelectNumber(addHeroPid[obj.Data.baseId.ToString()]);
		SetNeedNum();
	}
	private void UnSelectCallBack(ForgeMaterialCell obj)
	{
		if (curNum <= 0)
		{
			return;
		}
		curNum--;
		for (int i = 0, imax = listData.Count; i < imax; ++i)
		{
			// Removes only the first entry with the matching baseId.
			if (listData[i].baseId == obj.Data.baseId)
			{
				listData.RemoveAt(i);
				break;
			}
		}
		// The key exists here because the cell calls back only when its count is above 0.
		addHeroPid[obj.Data.baseId.ToString()]--;
		obj.SetSelectNumber(addHeroPid[obj.Data.baseId.ToString()]);
		SetNeedNum();

	}

	private void SetNeedNum()
	{
		txtNeedNum.text = Language.Get(32017, new string[] { curNum.ToString(), vo.limitNum.ToString() }, '#');
	}

	public void OnClickConfirm()
	{
		if (vo.callBackListData != null)
		{
			// The callback may receive an empty list.
			vo.callBackListData(listData);
		}
		MainController.CloseUI("ForgeMaterial", false);
	}
}
