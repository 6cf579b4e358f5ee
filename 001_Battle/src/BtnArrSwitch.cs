/*
 * Turns an array of button objects into a single-selection group. Each button gets a click
 * listener that calls onClickBtn with its index. setBtnStatus shows the "enabled" child of the
 * chosen button and the "disabled" child of the others, and the matching action runs only when the
 * selection changes. Buttons listed in the filter run their action without touching the selection.
 * Each button object needs children named "disabled" and "enabled", and actionArr is indexed by
 * the same positions as btnArr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BtnArrSwitch
{
	/// <summary>
	/// Current 0-based selection, with -1 meaning none.
	/// </summary>
	private int cID = -1;

	private GameObject[] btnArr;

	private Action[] actionArr;

	private int selectID = -1;

	/// <summary>
	/// Holds 1-based button numbers; null means no filter.
	/// </summary>
	private List<int> filterIDs;

	public int currID => cID;

	public BtnArrSwitch(GameObject[] _btnArr, Action[] _actionArr, int[] _filter = null)
	{
		if (_filter != null)
		{
			filterIDs = new List<int>();
			for (int i = 0; i < _filter.Length; i++)
			{
				filterIDs.Add(_filter[i]);
			}
		}
		btnArr = _btnArr;
		actionArr = _actionArr;
		if (btnArr != null && actionArr != null)
		{
			// Every button starts in the disabled look with cID -1, so the first initSelect counts
			// as a change.
			ClearBtnStatus();
			initEvent();
		}
	}

	/// <summary>
	/// _selectID is 1-based and clamped to 0..Length; 0 becomes index -1, which clears the selection
	/// without running an action.
	/// </summary>
	public void initSelect(int _selectID = 1)
	{
		if (btnArr != null && actionArr != null)
		{
			if (_selectID < 0)
			{
				_selectID = 0;
			}
			if (_selectID > btnArr.Length)
			{
				_selectID = btnArr.Length;
			}
			selectID = _selectID - 1;
			onClickBtn(selectID);
		}
	}

	private void initEvent()
	{
		for (int i = 0; i < btnArr.Length; i++)
		{
			Button button = btnArr[i].gameObject.GetComponent<Button>();
			if (button == null)
			{
				// Adds a Button where one is missing, so every object can take a listener.
				button = btnArr[i].gameObject.AddComponent<Button>();
			}
			btnAddEvent(button, i);
		}
	}

	private void btnAddEvent(Button _btn, int id)
	{
		// id is a parameter copy, so each listener keeps its own index instead of sharing the loop
		// variable.
		_btn.onClick.AddListener(delegate
		{
			onClickBtn(id);
		});
	}

	private void onClickBtn(int id)
	{
		if (setBtnStatus(id) && id >= 0)
		{
			actionArr[id]();
		}
	}

	public bool setBtnStatus(int id)
	{
		if (filterIDs != null)
		{
			for (int i = 0; i < filterIDs.Count; i++)
			{
				// For example, a filter of {3} makes index 2 run its action and return false,
				// leaving cID and the visuals unchanged.
				if (id + 1 == filterIDs[i])
				{
					actionArr[id]();
					return false;
				}
			}
		}
		// Clicking the selected button again changes nothing and does not rerun its action.
		if (cID == id)
		{
			return false;
		}
		for (int j = 0; j < btnArr.Length; j++)
		{
			GameObject gameObject = btnArr[j].transform.Find("disabled").gameObject;
			GameObject gameObject2 = btnArr[j].transform.Find("enabled").gameObject;
			if (id == j)
			{
				gameObject.SetActive(false);
				gameObject2.SetActive(true);
			}
			else
			{
				gameObject.SetActive(true);
				gameObject2.SetActive(false);
			}
		}
		cID = id;
		return true;
	}

	/// <summary>
	/// Skips the same-index check, reapplying the visuals and rerunning the current action.
	/// </summary>
	public void selectAgain()
	{
		if (cID != -1)
		{
			for (int i = 0; i < btnArr.Length; i++)
			{
				GameObject gameObject = btnArr[i].transform.Find("disabled").gameObject;
				GameObject gameObject2 = btnArr[i].transform.Find("enabled").gameObject;
				if (cID == i)
				{
					gameObject.SetActive(false);
					gameObject2.SetActive(true);
				}
				else
				{
					gameObject.SetActive(true);
					gameObject2.SetActive(false);
				}
			}
			actionArr[cID]();
		}
	}

	public void ClearBtnStatus()
	{
		cID = -1;
		for (int i = 0; i < btnArr.Length; i++)
		{
			GameObject gameObject = btnArr[i].transform.Find("disabled").gameObject;
			GameObject gameObject2 = btnArr[i].transform.Find("enabled").gameObject;
			gameObject.SetActive(true);
			gameObject2.SetActive(false);
		}
	}

	public void ClearFilterIDs(int[] ids)
	{
		if (filterIDs == null)
		{
			return;
		}
		for (int i = 0; i < ids.Length; i++)
		{
			for (int j = 0; j < filterIDs.Count; j++)
			{
				if (filterIDs[j] == ids[i])
				{
					filterIDs.RemoveAt(j);
					// Steps back after a removal so the element that shifted into slot j is
					// checked too.
					j--;
				}
			}
		}
		if (filterIDs.Count == 0)
		{
			// An emptied list becomes null, so setBtnStatus skips the filter loop.
			filterIDs = null;
		}
	}

	public void onRemove()
	{
		for (int i = 0; i < btnArr.Length; i++)
		{
			Button component = btnArr[i].gameObject.GetComponent<Button>();
			component.onClick.RemoveAllListeners();
		}
	}
}
