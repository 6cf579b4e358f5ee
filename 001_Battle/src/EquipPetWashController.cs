/*
 * Runs the screen where one property slot of an equipped pet is rerolled. UpdateUI rebuilds
 * listData from the pet's upgrade rows and reloads a horizontal table. Clicking a cell stores its
 * position in curIndex and shows the reroll cost. OnClickWash checks the throttle, the selection
 * and the materials, and asks for confirmation when the stars are full. It then sends the request,
 * whose callback plays an effect at the clicked cell and redraws.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class EquipPetWashController : UIViewController<EquipPetWashVo>
{
	[SerializeField]
	private EquipPetInfoController info;
	[SerializeField]
	private TableView tableView;
	[SerializeField]
	private GameObject obj_pref;

	[SerializeField]
	private GameObject obj_cost_pref;
	private List<CheckItem> listCheckItems = new List<CheckItem> ();
	[SerializeField]
	private RectTransform rect_cost;
	[SerializeField]
	private GameObject[] eff_fx;
	[SerializeField]
	private AudioClip[] audio_fx;
	private SuperEquipWishCell curSelectCell;
	/// <summary>
	/// Position of the selected slot, or -1 for none. HandlerData assigns positions 0, 1, 2 in list
	/// order, so this value is also an index into listData.
	/// </summary>
	private int curIndex = -1;
	private List<EquipPetWashPropertyCellVo> listData = new List<EquipPetWashPropertyCellVo> ();
	private bool isFirst;
	private Vector3 eff_position;

	protected override void Awake ()
	{
		base.Awake ();
		tableView.delegateNumberOfCells = t =>
		{
			return listData.Count;
		};
		tableView.delegateSizeOfIndex = (t, i) =>
		{
			return 66f;
		};
		tableView.delegateTransformOfIndex = (t, i) =>
		{
			RectTransform trans = t.DequeueReusabelCell (i);
			EquipPetWashPropertyCell cell = null;
			if (trans == null)
			{
				trans = GameObject.Instantiate (obj_pref).gameObject.GetComponent<RectTransform> ();
				cell = trans.gameObject.GetComponent<EquipPetWashPropertyCell> ();
			} else
			{
				cell = trans.gameObject.GetComponent<EquipPetWashPropertyCell> ();
			}
			// The table reuses cells, so the handler is attached only once per cell instance.
			if (cell.OnClickSelect == null)
			{
				cell.OnClickSelect = OnClickSelect;
			}
			// Selection is recomputed on every build, so a reused cell never keeps an old
			// highlight.
			if (listData [i].position == curIndex)
			{
				listData [i].isSelect = true;
			} else
			{
				listData [i].isSelect = false;
			}
			cell.Data = listData [i];
			return trans;
		};
	}

	private void OnClickSelect (EquipPetWashPropertyCellVo vo, Vector3 v)
	{
		eff_position = v;
		curIndex = vo.position;
		tableView.ReloadData (TableView.ViewDirection.Horizontal, false);
		UpdateCost (DataPort.BaseInit.equipPet_sepcRefresh);
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		// curIndex is reset only on the first UpdateUI. A redraw after a reroll therefore keeps
		// the selected slot and its cost.
		if (!isFirst)
		{
			isFirst = true;
			curIndex = -1;
		}
		EquipPetInfoVo vo = new EquipPetInfoVo ();
		vo.uep = Data.uep;
		info.Data = vo;
		if (curIndex != -1)
		{
			UpdateCost (DataPort.BaseInit.equipPet_sepcRefresh);
		}
		HandlerData ();
		tableView.ReloadData (TableView.ViewDirection.Horizontal, false);
	}

	public void OnClickWash ()
	{
		if (!DataPort.timeDelay.IsTimeDelayComplete ("epw", "washrf", 1))
		{
			return;
		}
		if (curIndex == -1)
		{
			DataPort.tip.ViewSys (Language.Get (53048), false);
			return;
		}
		if (!IsMatEnough ())
		{
			DataPort.tip.ViewAnswerGo (Language.Get (230), Language.Get (4), () =>
			{
				OnClickBuyWash ();
			});
			return;
		}

		// When the star data is full for the selected level, the request is sent only after the
		// player confirms.
		if (DataPort.equippet.IsStarFull (Data.uep, listData [curIndex].lv))
		{
			DataPort.tip.ViewAnswer (Language.Get (53053), CallForApi);
		} else
		{
			CallForApi ();
		}
	}

	private void CallForApi ()
	{
		// The request sends the level minus one. The slot at lv 3 sends spec 2, the same index
		// HaveWash reads from proeprty.
		int idx = listData [curIndex].lv - 1;
		CallForApi (idx);
	}

	private void CallForApi (int idx)
	{
		JsonData jd = new JsonData ();
		jd ["eid"] = Data.uep.id;
		jd ["spec"] = idx;
		SocketController.api ("EquipPet.equip_specRefresh", jd, d =>
		{
			DataPort.timeDelay.SetTimeDelayComplete ("epw", "washrf");
			// The pooled effect is released after delayTime 3 and placed at the world position the
			// clicked cell reported.
			GameObject obj = ObjectPoolManager.Spawn (eff_fx [0]);
			obj.AddComponent<ObjectDestroyInPool> ().delayTime = 3;
			obj.transform.parent = transform;
			obj.transform.position = eff_position;
			obj.transform.localScale = new Vector3 (1, 1, 1);
			M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D (audio_fx [0]);
			UpdateUI ();
		}, true);
	}

	private void OnClickBuyWash ()
	{
		// The first ':'-separated part of equipPet_sepcRefresh is split on '_', and its second
		// token is parsed as the item id. That same first part, with single quotes doubled for the
		// SQL literal, finds the shop row whose award matches.
		string[] array = DataPort.BaseInit.equipPet_sepcRefresh.ToArray (':');
		string[] itemArr = array [0].ToArray ('_');
		int bid = int.Parse (itemArr [1]);
		Base_item baseItem = DataPort.item.ListBaseItem.Find (d => d.id == bid);
		TipBuyVo TBV = new TipBuyVo ();
		Base_shop baseShop = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_shop> ("base_shop", "award='" + array [0].Replace ("'", "''") + "'", string.Empty);
		TBV.name = baseItem.name;
		TBV.content = baseItem.info;
		TBV.currency = CommonAPI.Str2CurrencyType (baseShop.payType);
		TBV.originData = baseItem;
		TBV.baseId = baseShop.id;
		TBV.price = baseShop.price;
		TBV.onSuccess = () =>
		{
			UpdateUI ();
		};
		DataPort.tip.ViewBuy (TBV);

	}

	public void OnClickClose ()
	{
		MainController.CloseUI ("EquipPetWash");
	}

	private void HandlerData ()
	{
		listData.Clear ();
		// Example: rows at lv 0, lv 1, lv 2 with a skill, and lv 3 give two entries: lv 1 at
		// position 0 and lv 3 at position 1.
		List<Base_equippet_upgrade> listBase = Data.uep.ListsBaseUpgrade;
		int position = 0;
		for (int i = 0; i < listBase.Count; i++)
		{
			//排除1级0属性记录
			if (listBase [i].lv == 0)
			{
				continue;
			}
			//排除天赋
			if (!string.IsNullOrEmpty (listBase [i].skill) && listBase [i].skill != "-1")
			{
				continue;
			}
			EquipPetWashPropertyCellVo vo = new EquipPetWashPropertyCellVo ();
			vo.uep = Data.uep;
			vo.lv = listBase [i].lv;
			vo.position = position;
			listData.Add (vo);
			position++;
		}
	}

	private bool IsMatEnough ()
	{
	
		return DataPort.equippet.IsCheckMatEnough (DataPort.BaseInit.equipPet_sepcRefresh);
	}

	private void StartAnimation (Vector3 positon, System.Action OnComplete)
	{
	}

	private void OnAnimationEnd ()
	{
		UpdateUI ();
	}

	public void UpdateCost (string value)
	{
		rect_cost.gameObject.SetActive (true);
		// The cost string is split on ','. Each part fills one pooled CheckItem with a cap of
		// 9999, extra parts create new items, and unused items are hidden.
		string[] matsAry = value.ToArray (',', true, true);
		int idx = 0;
		for (; idx < matsAry.Length; idx++)
		{
			CheckItemVo vo = new CheckItemVo ();
			vo.Cost = matsAry [idx];
			vo.MaxNum = 9999;
			CheckItem cit = null;
			if (idx >= listCheckItems.Count)
			{
				GameObject clone = (GameObject)GameObject.Instantiate (obj_cost_pref);
				cit = clone.GetComponent<CheckItem> ();
				cit.transform.SetParent (rect_cost, false);
				listCheckItems.Add (cit);
			} else
			{
				cit = listCheckItems [idx];
				cit.gameObject.SetActive (true);
			}
			cit.Data = vo;
		}
		for (; idx < listCheckItems.Count; idx++)
		{
			listCheckItems [idx].gameObject.SetActive (false);
		}
	}

	private void OnDestroy ()
	{
		if (listCheckItems != null)
		{
			listCheckItems.Clear ();
		}
	}
}

public class EquipPetWashVo
{
	public User_equippet uep;
}
