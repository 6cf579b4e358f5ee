using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One equipment card of the equipment draw result (CardAnimEquipEff): it opens with an effect
/// after a delay, or is shown at once when the animation is skipped.
/// </summary>
public class CardEquip_Cell : MonoBehaviour
{
	[SerializeField]
	private RectTransform cellParent;
	[SerializeField]
	private GameObject fx_open;
	[SerializeField]
	private GameObject fx_frame;

	private CommonCell cell;
	private Coroutine opening;

	/// <summary>
	/// Waits delay seconds, plays the open effect for time seconds, then shows data and calls cb.
	/// </summary>
	public void setDataOpenEff(Base_equip data, float time, float delay, Action cb)
	{
		clear();
		opening = StartCoroutine(OpenEff(data, time, delay, cb));
	}

	private IEnumerator OpenEff(Base_equip data, float time, float delay, Action cb)
	{
		yield return new WaitForSeconds(delay);
		fx_open.SetActive(true);
		yield return new WaitForSeconds(time);
		fx_open.SetActive(false);
		opening = null;
		setData(data);
		if (cb != null)
		{
			cb();
		}
	}

	/// <summary>
	/// Shows the equipment at once.
	/// </summary>
	public void setData(Base_equip data)
	{
		if (cell == null)
		{
			cell = CommonCell.Create(cellParent);
		}
		cell.gameObject.SetActive(true);
		cell.Data = new CommonCellData(data);
		fx_frame.SetActive(true);
	}

	/// <summary>
	/// Shows or hides the frame effect of a shown card, e.g. while a tip covers it.
	/// </summary>
	public void setEffShow(bool isShow)
	{
		fx_frame.SetActive(isShow && cell != null && cell.gameObject.activeSelf);
	}

	/// <summary>
	/// Back to the closed card: no equipment, no effects, no opening under way.
	/// </summary>
	public void clear()
	{
		if (opening != null)
		{
			StopCoroutine(opening);
			opening = null;
		}
		if (cell != null)
		{
			cell.gameObject.SetActive(false);
		}
		fx_open.SetActive(false);
		fx_frame.SetActive(false);
	}
}
