/*
 * Renders one worn equip into a detail panel from the bound User_equip. It fills a reused
 * CommonCell icon, the name, a property list and four gem-slot cells, and UpdateUINull blanks all
 * of these. OnClickChangeEquip passes the bound item to whatever handler the owner put in
 * changeEquip.
 */
using System;
using DB;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipInfoCell : UIViewController<User_equip>
{
	[SerializeField] TextMeshProUGUI txtEquipName;
	[SerializeField] TextMeshProUGUI txtEquipProperty;
	[SerializeField] Button btnEquipChange;
	[SerializeField] Transform cCellCon;

	CommonCell cCell;

	[SerializeField] EquipStoneSlotCell[] equipStoneSlotCell;
	public Action<User_equip> changeEquip;
	/// <summary>
	/// Four view-model objects kept across refreshes, so each slot cell is given the same instance
	/// pointed at the current item.
	/// </summary>
	EquipStoneSlotCellVo[] equipStoneSlotCellVo;

	[SerializeField] GameObject red;
	void Start()
	{
	}
	void Update()
	{
	}
	public override void UpdateUI()
	{
		base.UpdateUI();
		btnEquipChange.gameObject.SetActive(false);

		cCellCon.gameObject.SetActive(true);
		if (cCell == null)
		{
			cCell = CommonCell.Create(cCellCon, data);
		}
		else
		{
		    cCell.Data = new CommonCellData(data);
		}

		User_equip equip = Data;
		Base_equip baseEquip = equip.BaseEquip;

		txtEquipName.text = baseEquip.name;
		
		var equipBaseProperty = equip.BaseProperty.ToDictionary();
		var equipAddProperty = (equip.Property - equip.BaseProperty).ToDictionary();
		float rankCoefficient = equip.RankCoefficient;
		string[] txtEquipPropertyString = new string[equipBaseProperty.Keys.Count];
		int count = 0;
		// Each line is key:base value. When RankCoefficient is positive, a green bonus taken from
		// Property minus BaseProperty follows it, or +0 for keys missing from that difference. For
		// example, base 10 and total 15 give "key:10 +5".
		foreach (string key in equipBaseProperty.Keys)
		{
			txtEquipPropertyString[count] = key + ":" + equipBaseProperty[key] + (rankCoefficient > 0 ? " <color=#a5ffa7ff>+" + (equipAddProperty.ContainsKey(key) ? equipAddProperty[key] : "0") + "</color>" : string.Empty);
			count++;
		}

		txtEquipProperty.text = StringExtensions.ToString(txtEquipPropertyString, "\n");
		if (equipStoneSlotCellVo == null)
		{
			equipStoneSlotCellVo = new EquipStoneSlotCellVo[4];
		}
		int userEquipGemsCount = Data.Gems.Count;
		int gemSlots = Data.BaseEquipLv.slot;
		// Every slot cell gets its data, but only indexes below BaseEquipLv.slot stay visible;
		// with slot 2, cells 0 and 1 show and cells 2 and 3 hide.
		for (int i = 0; i < 4; i++)
		{
			if (equipStoneSlotCellVo[i] == null)
			{
				equipStoneSlotCellVo[i] = new EquipStoneSlotCellVo();
			}
			equipStoneSlotCellVo[i].equip = Data;
			equipStoneSlotCellVo[i].position = i;
			
			equipStoneSlotCell[i].Data = equipStoneSlotCellVo[i];
			if (i < gemSlots)
			{
				equipStoneSlotCell[i].gameObject.SetActive(true);
			}
			else
			{
				equipStoneSlotCell[i].gameObject.SetActive(false);
			}
		}
	    
	}

	void UpdateReadMessage()
	{
		// The red marker shows when the user owns any equip of the same career and type with a
		// higher quality than the bound one.
		var equdata = DataPort.equip.GetUserEquipList(Data.BaseEquip.career, Data.BaseEquip.type);
		var index = equdata.FindIndex(d => d.BaseEquip.quality > Data.BaseEquip.quality);
		
		if (red != null)
		{
			red.SetActive(index == -1 ? false : true);
		}

	}

	public override void UpdateUINull()
	{
		base.UpdateUINull();
		btnEquipChange.gameObject.SetActive(false);
		cCellCon.gameObject.SetActive(false);
		txtEquipProperty.text = string.Empty;
		txtEquipName.text = string.Empty;
		foreach (EquipStoneSlotCell item in equipStoneSlotCell)
		{
			item.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		changeEquip = null;
		equipStoneSlotCellVo = null;
	}

	public void OnClickChangeEquip()
	{
		if (changeEquip != null)
		{
			changeEquip(Data);
		}
	}
}
