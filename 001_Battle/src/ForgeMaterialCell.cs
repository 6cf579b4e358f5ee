/*
 * One grid cell for material picking. It wraps a CommonCell that is created on first use and
 * forwards taps as select and its clear button as unselect to the callbacks the owner supplies.
 * The owner sets the shown count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ForgeMaterialCell : MonoBehaviour
{
	[SerializeField] private Text txtNum;
	[SerializeField] private GameObject btnClear;

	private CommonCell cCell;
	private CommonCellData data;
	private Action<ForgeMaterialCell> selectBack;
	private Action<ForgeMaterialCell> unSelectBack;
	private int num;

	public void SetContent(CommonCellData _data, Action<ForgeMaterialCell> _selectBack, Action<ForgeMaterialCell> _unSelectBack)
	{
		data = _data;
		selectBack = _selectBack;
		unSelectBack = _unSelectBack;
		// Created once per cell and reused when the cell is given new data.
		if (cCell == null)
		{
			cCell = CommonCell.Create(transform);
			cCell.transform.SetAsFirstSibling();
			cCell.onPointerClick = OnClickSelect;
		}
		cCell.Data = data;
	}

	public void SetSelectNumber(int _num)
	{
		var tempBool = false;
		num = _num;
		// A count of 0 hides the badge and the clear button and leaves the old text in place.
		if (num == 0)
		{
			tempBool = false;
		}
		else
		{
			tempBool = true;
			txtNum.text = num.ToString();
		}
		// SetActive is called only when the state actually changes.
		if (tempBool != txtNum.transform.parent.gameObject.activeSelf)
		{
			txtNum.transform.parent.gameObject.SetActive(tempBool);
		}
		if (tempBool != btnClear.activeSelf)
		{
			btnClear.SetActive(tempBool);
		}
	}

	public CommonCellData Data { get { return data; } }

	private void OnClickSelect(CommonCell obj)
	{
		if (selectBack != null)
		{
			selectBack(this);
		}
	}

	public void OnClickUnSelect()
	{
		// Unselect is ignored when nothing is picked.
		if (num <= 0)
		{
			return;
		}
		if (unSelectBack != null)
		{
			unSelectBack(this);
		}
	}
}
