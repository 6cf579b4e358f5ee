/*
 * Drives the pet equipment strengthen screen. UpdateUI shows the current stats and previews the
 * next level by copying the item with lv + 1. It also lists the materials that the current level's
 * upgrade row costs. OnClickStrengthen throttles clicks and sends the request when the materials
 * suffice, redrawing in the server callback; otherwise it offers to leave for another screen. Cost
 * entries are pooled CheckItem instances reused across redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;

public class EquipPetStrengthenController : UIViewController<User_equippet>
{
	[SerializeField]
	private RectTransform trans_cell;
	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_propertyBase;
	[SerializeField]
	private Text txt_propertyBefore;
	[SerializeField]
	private Text txt_propertyAfter;
	[SerializeField]
	private Text txt_skillOpen;
	private CommonCell cell_equip;
	[SerializeField]
	private RectTransform trans_cost;
	[SerializeField]
	private Button btn_cost;
	[SerializeField]
	private GameObject obj_next;
	[SerializeField]
	private Transform rect_cost;
	[SerializeField]
	private GameObject obj_cost_pref;
	/// <summary>
	/// Pool of cost items. It only grows, and entries beyond the current cost list are hidden.
	/// </summary>
	private List<CheckItem> listCheck = new List<CheckItem> ();
	private string cost = string.Empty;
	[SerializeField]
	private GameObject obj_top;
	[SerializeField]
	private GameObject obj_infoNext;
	[SerializeField]
	private GameObject obj_cost;
	[SerializeField]
	private GameObject[] obj_eff;
	[SerializeField]
	private AudioClip[] audio_fx;
	private bool isCanUpgrade;
	private bool isUpgradeTop;
	private int curTime = -1;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		if (cell_equip == null)
		{
			cell_equip = CommonCell.Create (trans_cell);
		}
		cell_equip.Data = new CommonCellData (Data);
		txt_propertyBase.text = Data.BaseProperty.ToStringArray (":+", false).ToString (" / ");
		txt_propertyBefore.text = Data.BaseProperty.ToStringArray (":", false).ToString ("\n");
		// Level 0 shows the bare name; otherwise lv 3, for example, appends +3.
		txt_name.text = Data.BaseEquipPet.name + (Data.lv == 0 ? string.Empty : ("+" + Data.lv));
		// The copy is raised one level, so its upgrade row and properties preview the next step
		// without changing Data. A null row for the copy means the current level is the top.
		User_equippet next = Data.Copy ();
		next.lv++;
		Base_equippet_upgrade lastUpgrade = Data.BaseEquipPetUpgrade;
		Base_equippet_upgrade newUpgrade = next.BaseEquipPetUpgrade;
		if (newUpgrade != null)
		{
			isCanUpgrade = true;
			isUpgradeTop = false;
			obj_top.SetActive (false);
			obj_cost.SetActive (true);
			EquippetBaseData ebd = Data.ListEquippetBaseData.Find (d => d.lv == newUpgrade.lv);
			if (ebd != null)
			{
				if (newUpgrade.spoint - lastUpgrade.spoint > 0)
				{
					// When spoint rises, the text shows (spoint + 1) * 100 as a whole number;
					// spoint 0.5 gives 150.
					int per = ((int)((newUpgrade.spoint + 1) * 100));
					txt_skillOpen.text = Language.Get (53056, new string[] { per.ToString () });
				} else
				{
					switch (ebd.type)
					{
					case 0:
						{
							txt_skillOpen.gameObject.SetActive (false);
						}
						break;
					case 1:
						{
							txt_skillOpen.gameObject.SetActive (true);
							txt_skillOpen.text = Language.Get (53035, new string[] { (ebd.index + 1).ToString () });
						}
						break;
					}
				}
			} else
			{
				txt_skillOpen.gameObject.SetActive (false);
			}
			txt_propertyAfter.text = next.BaseProperty.ToStringArray (":", false).ToString ("\n");
			obj_next.SetActive (true);
			if (cell_equip == null)
			{
				cell_equip = CommonCell.Create (trans_cell);
			}
			btn_cost.gameObject.SetActive (true);
			// The cost comes from the current level's row, not the next one's. It is kept for the
			// material check on click.
			cost = lastUpgrade.cost;
			obj_infoNext.SetActive (true);
			UpdateItemChecks (lastUpgrade.cost);

		} else
		{
			isCanUpgrade = false;
			isUpgradeTop = true;
			obj_top.SetActive (true);
			obj_cost.SetActive (false);
			obj_next.SetActive (false);
			trans_cost.gameObject.SetActive (false);
			btn_cost.gameObject.SetActive (false);
			obj_infoNext.SetActive (false);
			UpdateItemChecks (string.Empty);
		}
	}

	public void OnDestroy ()
	{
		if (cell_equip != null)
		{
			cell_equip.Clear ();
		}
		cell_equip = null;
	}

	public void OnClickStrengthen ()
	{
		// Clicks are ignored until the time delay for these keys completes. The success callback
		// calls SetTimeDelayComplete on the same keys.
		if (!DataPort.timeDelay.IsTimeDelayComplete ("equippetStr", "str", 2))
		{
			return;
		}
		if (isUpgradeTop)
		{
			DataPort.tip.ViewSys (Language.Get (53007), false);
			return;
		}
		if (DataPort.equippet.IsStrengthenMatEnough (cost))
		{
			JsonData jd = new JsonData ();
			jd ["eid"] = Data.id;
			SocketController.api ("EquipPet.equip_strengthen", jd, d =>
			{

				DataPort.timeDelay.SetTimeDelayComplete ("equippetStr", "str");
				ObjectPoolManager.Spawn (obj_eff [0], trans_cell, 2);
				M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D (audio_fx [0]);
				UpdateUI ();
			}, true);

		} else
		{
			// If materials are short, confirming closes this screen plus HeroPetProperty and
			// HeroPet, then opens TowerDespair.
			DataPort.tip.ViewAnswerGo (Language.Get (231), Language.Get (4), () =>
			{
				MainController.CloseUI ("EquipPetStrengthen");
				MainController.CloseUI ("HeroPetProperty");
				MainController.CloseUI ("HeroPet");
				MainController.OpenUI ("TowerDespair");
			});
		}
	}

	public void OnClickCloseUI ()
	{
		MainController.CloseUI ("EquipPetStrengthen");
	}

	/// <summary>
	/// Example: a cost of three items followed by a cost of two reuses the first two items and
	/// hides the third. A longer cost instantiates new items under rect_cost.
	/// </summary>
	private void UpdateItemChecks (string value)
	{
		string[] matsAry = value.ToArray ();
		int idx = 0;
		for (; idx < matsAry.Length; idx++)
		{
			CheckItemVo vo = new CheckItemVo ();
			vo.Cost = matsAry [idx];
			vo.MaxNum = 9999;
			CheckItem cit = null;
			if (idx >= listCheck.Count)
			{
				GameObject clone = (GameObject)GameObject.Instantiate (obj_cost_pref);
				cit = clone.GetComponent<CheckItem> ();
				cit.transform.SetParent (rect_cost, false);
				listCheck.Add (cit);
			} else
			{
				cit = listCheck [idx];
				cit.gameObject.SetActive (true);
			}
			cit.Data = vo;
		}
		for (; idx < listCheck.Count; idx++)
		{
			listCheck [idx].gameObject.SetActive (false);
		}
	}
}
