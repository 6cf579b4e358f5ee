/*
 * Shows one slot in the reroll table. It shows a property cell once the slot has a value, a
 * placeholder otherwise, and a highlight when selected. A click reports the slot and the cell's
 * world position to the owner.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class EquipPetWashPropertyCell : UIDataController<EquipPetWashPropertyCellVo>, IPointerClickHandler
{
	[SerializeField]
	private EquipPetPropertyCell cell_property;
	[SerializeField]
	private GameObject obj_select;
	[SerializeField]
	private GameObject obj_haveWash;
	public Action<EquipPetWashPropertyCellVo, Vector3> OnClickSelect;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		obj_select.SetActive (Data.isSelect);
		if (HaveWash ())
		{
			cell_property.gameObject.SetActive (true);
			obj_haveWash.gameObject.SetActive (false);
			EquipPetPropertyCellVo vo = null;
			// The existing value object is reused and its fields are overwritten.
			if (cell_property.Data == null)
			{
				vo = new EquipPetPropertyCellVo ();
			} else
			{
				vo = cell_property.Data;
			}
			vo.ue = Data.uep;
			vo.lv = Data.lv;
			vo.position = Data.position;
			cell_property.Data = vo;
		} else
		{
			cell_property.gameObject.SetActive (false);
			obj_haveWash.gameObject.SetActive (true);
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (this.OnClickSelect != null && IsSelectable ())
		{
			this.OnClickSelect (Data, this.transform.position);
		}
	}

	private bool IsSelectable ()
	{
		Base_equippet_upgrade upgrade = Data.uep.BaseEquipPetUpgrade;
		// Only slots at or below the level of the pet's current upgrade row can be picked.
		if (Data.lv <= upgrade.lv)
		{
			return true;
		}
		return false;
	}

	private bool HaveWash ()
	{
	
		// proeprty holds one comma-separated value per level, starting at lv 1; lv 3 reads element
		// 2. A value of "0" counts as no value.
		return Data.uep.proeprty.ToArray (',', true, true) [Data.lv - 1] != "0";
	}
}

public class EquipPetWashPropertyCellVo
{
	public User_equippet uep;
	public int lv;
	public bool isSelect;
	public int position;
}
