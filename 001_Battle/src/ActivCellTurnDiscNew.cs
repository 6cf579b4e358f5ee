using System;
using UnityEngine;

/// <summary>
/// One slot of the secret turntable (ActivTurnDiscNew): its prize, whether the player picks it now (IsSelect) and whether it was
/// picked before (IsSelectOld). Clicking a slot not picked before toggles the pick.
/// </summary>
public class ActivCellTurnDiscNew : MonoBehaviour
{
	[SerializeField] private RectTransform cellParent;
	[SerializeField] private GameObject selectMark;
	[SerializeField] private GameObject oldMark;

	private CommonCell cell;
	private int index;
	private bool isSelect;
	private Action<ActivCellTurnDiscNew> onClick;

	public bool IsSelect
	{
		get { return isSelect; }
		set
		{
			isSelect = value;
			selectMark.SetActive(value);
		}
	}

	public bool IsSelectOld { get; private set; }

	public int Index()
	{
		return index;
	}

	/// <summary>
	/// award is the prize entry, state 1 marks a slot picked before, _index the slot's place.
	/// </summary>
	public void setData(string award, int state, int _index, Action<ActivCellTurnDiscNew> _onClick)
	{
		index = _index;
		onClick = _onClick;
		if (cell == null)
		{
			cell = CommonCell.Create(cellParent);
		}
		cell.Data = new CommonCellData(award);
		IsSelectOld = state == 1;
		oldMark.SetActive(IsSelectOld);
		IsSelect = false;
	}

	public void OnClickCell()
	{
		if (IsSelectOld)
		{
			return;
		}
		IsSelect = !IsSelect;
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
