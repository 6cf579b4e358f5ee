/*
 * Runs an upgrade panel for one User_equip: it previews the level-up cost and stats, shows refine
 * progress across a row of sliders, and switches between injecting refine dust and attempting a
 * breakthrough with lucky-paper items. UpdateUI rebuilds the view from data and from the
 * base_equip_refine rows for the current and next rank. Clicks on material cells then change the
 * per-cell counts in sldNumMat along with curRefineExp or breakThroughProb. The button handlers
 * send Equip.* socket requests, and their callbacks redraw through UpdateUI, either directly or at
 * the end of the RoutineRefineProgress animation. UpdateUI must run before any material or refine
 * click, because those clicks read bERefine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI = UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using DarkTonic.MasterAudio;

public class EquipUpgradeController : UIViewController<User_equip>
{
	[SerializeField]
	UI.Text[] txtsLv;
	[SerializeField]
	UI.Text[] txtsRank;
	[SerializeField]
	UI.Text[] txtsPropertyLvUp;
	[SerializeField]
	UI.Text[] txtsPropertyRefine;
	[SerializeField]
	UI.Text txtGoldLvUp;
	[SerializeField]
	UI.Slider[] slidsRefine;
	[SerializeField]
	EquipListCell equipListCell;
	[SerializeField]
	GameObject[] preEff;

	[SerializeField]
	LanguageLabel txtBtnRefine;

	[SerializeField]
	TextMeshProUGUI txtBreakthroughProb;
	[SerializeField]
	UI.Text txtBreakthroughProbNum;
	[SerializeField]
	UI.Text txtBreakthroughCoin;
	[SerializeField]
	GameObject btnOneKey;
	[SerializeField]
	List<TipMaterialCell> cellsTipMat;
	[SerializeField]
	UI.Text txtRefineEnergy;
	[SerializeField]
	UI.Image imgLvUpCritNum;
	[SerializeField]
	Sprite[] spLvUpCritNum;
	public TabController tabController;
	[SerializeField]
	Sprite[] spRefineMat;
	[SerializeField]
	UI.Image[] imgRefineMat;
	[SerializeField]
	GameObject red;
	[SerializeField]
	Transform flyTarget;
	[SerializeField]
	GameObject flyNumPre;
	[SerializeField]
	TextMeshProUGUI[] txtBottleNum;



	/// <summary>
	/// Mode flag set only by UpdateUIBreakThroughReady and UpdateUIBreakThroughNotReady. It decides
	/// which item table the material cells show (ITEM_LUCKY_PAPER or ITEM_EQUIP_REFINE_DUST) and
	/// which request OnEquipRefineClick sends.
	/// </summary>
	bool isBreakThrough;
	/// <summary>
	/// Base success chance from bERefine.prob plus the prob of each selected lucky paper. Values of
	/// 1 or more are displayed as 100%.
	/// </summary>
	float breakThroughProb;
	/// <summary>
	/// Refine row for the equip's current quality and rank; its exp is the energy needed to fill
	/// every slider. bERefineNext is null when no higher rank exists, and the handlers treat that
	/// as fully refined.
	/// </summary>
	Base_equip_refine bERefine;
	Base_equip_refine bERefineNext;
	/// <summary>
	/// Selected count per material cell, indexed like cellsTipMat, imgRefineMat and the BaseIDSet
	/// item arrays. It is reset to zero whenever the cells are rebuilt.
	/// </summary>
	int[] sldNumMat;
	/// <summary>
	/// Current energy plus the exp of the selected dust. It is reset to data.energy at the end of
	/// UpdateUI, so a refine click can detect that nothing was selected.
	/// </summary>
	int curRefineExp;
	/// <summary>
	/// Slot position captured in UpdateUI, so that the equip for this slot can be reloaded after
	/// the equip list closes.
	/// </summary>
	int oriPosition = -1;

	protected override void Awake()
	{
		base.Awake();
		// The array is sized once from the serialized cell list, so every later index into it
		// comes from cellsTipMat.IndexOf.
		sldNumMat = new int[cellsTipMat.Count];
		for (int i = 0; i < cellsTipMat.Count; i++)
		{
			cellsTipMat[i].onAddNum = OnClickTipMatCellAddNum;
			cellsTipMat[i].onClearNum = OnClickTipMatCellClearName;
			sldNumMat[i] = 0;
		}
	}

	public void onClickEquipUp()
	{
		WeakTip.NextStep("TEquipUp", false);
	}
	public void onClickEquipStrong()
	{
		WeakTip.NextStep("XXOOa", false);
	}
	void OnClickTipMatCellAddNum(TipMaterialCell c)
	{
		int idx = cellsTipMat.IndexOf(c);
		User_item ui = c.Data.originData as User_item;
		Base_item bi = ui.BaseItem;
		// Only one lucky paper may be selected in total. If any cell already has a count, the
		// click only shows the 12003 tip.
		if (isBreakThrough)
		{
			bool flag = false;
			for (int i = 0; i < sldNumMat.Length; i++)
			{
				if (sldNumMat[i] > 0)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				DataPort.tip.ViewSys(Language.Get(12003), false);
			}
			else
			{
				sldNumMat[idx] += 1;
				if (bi.propertyData != null)
				{
					// Each click adds one item's prob. For example, with base 0.4 and a paper prob
					// of 0.1, the display goes from 40% to 50%.
					UpdateUIBreakThroughProbability(float.Parse(bi.propertyData["prob"].ToString()));
					c.SetSelectNumber(sldNumMat[idx]);
				}
			}
		}
		else
		{
			// Extra dust is refused once the selection already reaches the rank's exp. A single
			// item can still push curRefineExp past it, and the label clamps the display.
			if (curRefineExp >= bERefine.exp)
			{
				DataPort.tip.ViewSys(Language.Get(12004), false);
			}
			else
			{
				int num = sldNumMat[idx] + 1;
				// The count is capped at the owned quantity ui.num.
				if (num > ui.num)
				{
					DataPort.tip.ViewSys(Language.Get(12005), false);
				}
				else
				{
					sldNumMat[idx] += 1;
					if (bi.propertyData != null)
					{
						UpdateUIRefineExp((int)bi.propertyData["exp"]);
						c.SetSelectNumber(sldNumMat[idx]);
					}
				}
			}
		}
	}
	void OnClickTipMatCellClearName(TipMaterialCell c)
	{
		int idx = cellsTipMat.IndexOf(c);
		// The old count is saved before zeroing, so the whole contribution can be removed at once.
		// For example, 3 dust of exp 20 subtracts 60.
		int num = sldNumMat[idx];
		sldNumMat[idx] = 0;
		Base_item bi = (c.Data.originData as User_item).BaseItem;
		if (isBreakThrough)
		{
			if (bi.propertyData != null)
			{
				UpdateUIBreakThroughProbability(-float.Parse(bi.propertyData["prob"].ToString()) * num);
				c.SetSelectNumber(0);
			}
		}
		else if (bi.propertyData != null)
		{
			UpdateUIRefineExp(-(int)bi.propertyData["exp"] * num);
			c.SetSelectNumber(0);
		}
	}

	public void OnClickMatAdd(int idx)
	{
		if (isBreakThrough)
		{
			// idx picks from the same table the cells currently display, so a given button shows a
			// lucky paper in breakthrough mode and dust otherwise.
			var id = BaseIDSet.ITEM_LUCKY_PAPER[idx];
			var bi = DB.DBManager.I.DBH.GetBaseData<Base_item>(id);
			DataPort.tip.ViewData(bi);
		}
		else
		{
			var id = BaseIDSet.ITEM_EQUIP_REFINE_DUST[idx];
			var bi = DB.DBManager.I.DBH.GetBaseData<Base_item>(id);
			DataPort.tip.ViewData(bi);
		}
	}

	public override void UpdateUI()
	{
		WeakTip.NextStep("EquipUpgrade", false);
		base.UpdateUI();
		// The position is recorded on every redraw, so OnEquipListDidHide and the master checks
		// use the slot shown last.
		oriPosition = data.position;
		equipListCell.Data = data;
		txtsLv[0].text = "L" + data.lv;

		var bp = data.BaseProperty;
		var dicP = bp.ToDictionary(false);
		// At the configured maximum level, both columns show the current level and values, and the
		// cost is "0".
		if (data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
		{
			txtsLv[1].text = "L" + data.lv;
			txtGoldLvUp.text = "0";

			var keysArr = new string[dicP.Keys.Count];
			var valsArr = new string[dicP.Keys.Count];

			var i = 0;
			foreach (var k in dicP.Keys)
			{
				keysArr[i] = k + ": " + dicP[k];
				valsArr[i] = dicP[k];
				i++;
			}
			// Each array becomes one multi-line text through the ToString("\n") extension. The
			// left block holds "key: value" and the right block holds the values.
			txtsPropertyLvUp[0].text = keysArr.ToString("\n");
			txtsPropertyLvUp[1].text = valsArr.ToString("\n");
		}
		else
		{
			txtsLv[1].text = "L" + (data.lv + 1);
			var bEL = data.BaseEquipLv;
			// The cost grows geometrically with level. For example, coin 100, coe 1.1 and lv 3
			// give (int)(100 × 1.1²) = 121.
			var base_equip_lv_coin = (int)(bEL.coin * Mathf.Pow(bEL.coe, data.lv - 1));
			txtGoldLvUp.text = base_equip_lv_coin.ToString();

			// A copy with lv+1 supplies the next-level properties without changing data. The keys
			// come from the current dictionary, so dicPLv1 must contain the same keys.
			var uEQipLv1 = data.Copy();
			uEQipLv1.lv++;
			var propertyLv1 = uEQipLv1.BaseProperty;
			var dicPLv1 = propertyLv1.ToDictionary(false);

			var keysArr = new string[dicP.Keys.Count];
			var valsArrLv1 = new string[dicP.Keys.Count];

			var i = 0;
			foreach (var k in dicP.Keys)
			{
				keysArr[i] = k + ": " + dicP[k];
				valsArrLv1[i] = dicPLv1[k];
				i++;
			}
			txtsPropertyLvUp[0].text = keysArr.ToString("\n");
			txtsPropertyLvUp[1].text = valsArrLv1.ToString("\n");
		}

		txtsRank[0].text = "品质：" + data.rank.ToString();
		// Both rows are looked up by quality and rank. The next-rank row only serves to detect
		// that a further refine rank exists.
		bERefine = DB.DBManager.I.DBH.SelectFirstDB<Base_equip_refine>("base_equip_refine", "`quality`=" + data.BaseEquip.quality + " AND `rank`=" + data.rank, string.Empty);
		bERefineNext = DB.DBManager.I.DBH.SelectFirstDB<Base_equip_refine>("base_equip_refine", "`quality`=" + data.BaseEquip.quality + " AND `rank`=" + (data.rank + 1), string.Empty);

		// The coe entries are used from index 1 onward to label the bottle texts below.
		var coes = bERefine.coe.ToArray('|', true, true);
		if (bERefineNext == null)
		{
			txtsRank[1].text = data.rank.ToString();
			var i = 0;
			foreach (var k in dicP.Keys)
			{
				// The property texts are used as three columns offset by 0, 2 and 4: current
				// bonus, next bonus, and a third column that is always cleared.
				txtsPropertyRefine[i].text = k + "：+" + (data.RankCoefficient * 100f).ToString("f1") + "%";
				txtsPropertyRefine[i + 2].text = "+" + (data.RankCoefficient * 100f).ToString("f1") + "%";
				txtsPropertyRefine[i + 4].text = string.Empty;
				i++;
			}
			// When fully refined, all sliders are full and the cells become plain sprites, so no
			// material can be selected.
			foreach (var s in slidsRefine)
			{
				s.value = 1;
			}
			i = 0;
			for (; i < cellsTipMat.Count; i++)
			{
				cellsTipMat[i].gameObject.SetActive(false);
				imgRefineMat[i].gameObject.SetActive(true);
				imgRefineMat[i].sprite = spRefineMat[i];
			}
			foreach (var tx in txtBottleNum)
			{
				tx.gameObject.SetActive(false);
			}
		}
		else
		{
			txtsRank[1].text = (data.rank + 1).ToString();
			// A copy with energy 0 and rank+1 gives the coefficient the next rank would have,
			// without touching data.
			var uEquipRefineNext = data.Copy();
			uEquipRefineNext.energy = 0;
			uEquipRefineNext.rank++;
			var rankCN = uEquipRefineNext.RankCoefficient;
			var i = 0;
			foreach (var k in dicP.Keys)
			{
				txtsPropertyRefine[i].text = k + "：+" + (data.RankCoefficient * 100f).ToString("f1") + "%";
				txtsPropertyRefine[i + 2].text = "+" + (rankCN * 100f).ToString("f1") + "%";
				txtsPropertyRefine[i + 4].text = string.Empty;
				i++;
			}

			// Progress fraction of the rank. EQUIP_REFINE_EXP_TOTAL holds cumulative thresholds
			// and EQUIP_REFINE_EXP_SPAN holds segment widths. For example, with thresholds {0.5,
			// 1}, spans {0.5, 0.5} and rankPer 0.7, slider 0 is full, slider 1 gets (0.7-0.5)/0.5
			// = 0.4, and the loop breaks.
			var rankPer = 1f * data.energy / bERefine.exp;
			i = 0;
			var length = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
			for (; i < length; i++)
			{
				if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
				{
					slidsRefine[i].value = (rankPer - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
					for (var j = i + 1; j < length; j++)
					{
						slidsRefine[j].value = 0;
					}
					break;
				}
				slidsRefine[i].value = 1;
			}
			// The loop ends with i == length only when rankPer has reached every threshold. Only
			// then is the panel switched to breakthrough mode.
			if (i == length)
			{
				UpdateUIBreakThroughReady(bERefine);
			}
			else
			{
				UpdateUIBreakThroughNotReady();
			}

			// Each bottle shows the increase in coe over the previous entry, in whole percent. For
			// example, coe entries ?, 0.05 and 0.12 give "+5" and "+7". The first bottle uses
			// coes[1] as it stands.
			i = 1;
			for (; i < coes.Length; i++)
			{
				txtBottleNum[i - 1].gameObject.SetActive(true);
				if (i == 1)
				{
					var weight = double.Parse(coes[i]);
					var k = (int)(weight * 100);
					txtBottleNum[i - 1].text = "+" + k;
				}
				else
				{
					var weight = double.Parse(coes[i]);
					var w = (int)(weight * 100);
					var frontWeight = double.Parse(coes[i - 1]);
					var w1 = (int)(frontWeight * 100);
					txtBottleNum[i - 1].text = "+" + (w - w1);
				}
			}
		}
		curRefineExp = data.energy;
		// A span of 0 only redraws the energy label after curRefineExp has been reset.
		UpdateUIRefineExp(0);
		this.UpdateRed();
	}

	/// <summary>
	/// The red marker is shown when CommonAPI.GetRecommonBaseEquip returns an equip for the main
	/// role's career, this equip's type and this position, from the list ordered by fight power.
	/// </summary>
	void UpdateRed()
	{
		var position = this.Data.position;
		var type = this.Data.BaseEquip.type;
		var roleMain = DataPort.pet.GetRoleMain();
		var career = roleMain.BasePet.career;
		var list = DataPort.equip.GetUserEqlipListOrderByFightPower(career, type, true);
		var equip = CommonAPI.GetRecommonBaseEquip(list, career, type, position);
		if (equip != null)
		{
			this.red.SetActive(true);
		}
		else
		{
			this.red.SetActive(false);
		}
	}

	/// <summary>
	/// Injection mode: it shows the one-key button, hides the breakthrough texts, and fills the
	/// cells with owned refine dust. Unowned dust shows as a scaled sprite from spRefineMat[i].
	/// </summary>
	void UpdateUIBreakThroughNotReady()
	{
		btnOneKey.SetActive(true);
		txtBreakthroughProb.gameObject.SetActive(false);
		txtBreakthroughProbNum.gameObject.SetActive(false);
		txtBreakthroughCoin.gameObject.SetActive(false);
		txtBtnRefine.text = "注 入";
		isBreakThrough = false;
		for (int i = 0; i < cellsTipMat.Count; i++)
		{
			var uItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIP_REFINE_DUST[i]);
			if (uItem != null)
			{
				cellsTipMat[i].gameObject.SetActive(true);
				cellsTipMat[i].Data = new CommonCellData(uItem, 0);
				cellsTipMat[i].SetSelectNumber(0);
				imgRefineMat[i].gameObject.SetActive(false);
			}
			else
			{
				cellsTipMat[i].gameObject.SetActive(false);
				imgRefineMat[i].gameObject.SetActive(true);
				imgRefineMat[i].sprite = spRefineMat[i];
				imgRefineMat[i].GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;
			}
			sldNumMat[i] = 0;
		}
	}
	/// <summary>
	/// Breakthrough mode: breakThroughProb restarts from the row's prob, and the cost is written
	/// into txtBreakthroughCoin. OnEquipRefineClick later parses that text for the gold check.
	/// Unowned papers use the sprites from spRefineMat offset by 5.
	/// </summary>
	void UpdateUIBreakThroughReady(Base_equip_refine bERefine)
	{
		txtBreakthroughProb.gameObject.SetActive(true);
		txtBreakthroughProbNum.gameObject.SetActive(true);
		breakThroughProb = bERefine.prob;
		UpdateUIBreakThroughProbability(0);
		btnOneKey.SetActive(false);
		txtBtnRefine.text = "突破";
		txtBreakthroughCoin.gameObject.SetActive(true);
		txtBreakthroughCoin.text = bERefine.coin.ToString();
		isBreakThrough = true;
		for (int i = 0; i < cellsTipMat.Count; i++)
		{
			var uItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_LUCKY_PAPER[i]);
			if (uItem != null)
			{
				cellsTipMat[i].gameObject.SetActive(true);
				cellsTipMat[i].Data = new CommonCellData(uItem, 0);
				cellsTipMat[i].SetSelectNumber(0);
				imgRefineMat[i].gameObject.SetActive(false);
			}
			else
			{
				cellsTipMat[i].gameObject.SetActive(false);
				imgRefineMat[i].gameObject.SetActive(true);
				imgRefineMat[i].sprite = spRefineMat[i + 5];
			}
			sldNumMat[i] = 0;
		}
	}

	/// <summary>
	/// Callers pass signed deltas: 0 redraws, a positive value adds a selection, a negative value
	/// removes one. The shown value is clamped to bERefine.exp.
	/// </summary>
	void UpdateUIRefineExp(int span)
	{
		curRefineExp += span;
		txtRefineEnergy.text = LanguageKit.GetLabel("精炼值") + ":" + Mathf.Min(curRefineExp, bERefine.exp) + "/" + bERefine.exp;
	}
	void UpdateUIBreakThroughProbability(float span)
	{
		breakThroughProb += span;
		txtBreakthroughProb.text = LanguageKit.GetLabel("突破") + LanguageKit.GetLabel("成功率") + ":";
		txtBreakthroughProbNum.text = breakThroughProb >= 1 ? "100%" : breakThroughProb.ToString("p0");
	}

	public void OnChangeClick()
	{
		var be = data.BaseEquip;
		// The slot, career and type are passed to the list view. A listener on its Hide state
		// reloads this panel's equip when the list closes.
		UIViewSwitcher.LoadToState(transform.parent, "EquipList", ViewState.Show, new Dictionary<string, int>() { { "position", oriPosition }, { "career", be.career }, { "type", be.type } }, true, true, false, (o) =>
		{
			var uiM = o.GetComponent<UIView>();
			uiM.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnEquipListDidHide);
		});
	}
	void OnEquipListDidHide()
	{
		// The equip is looked up by the slot saved in oriPosition, so a replacement chosen in the
		// list becomes Data.
		Data = DataPort.equip.GetUserEquipList(oriPosition, data.BaseEquip.career, data.BaseEquip.type);
	}
	public void OnUnequipClick()
	{
		var json = new LitJson.JsonData();
		json.SetJsonType(LitJson.JsonType.Object);

		json["eid"] = Data.id;
		// On reply the whole view is hidden by its GameObject name.
		SocketController.api("Equip.unEquip", json, (j) =>
		   {
			   UIViewSwitcher.SetState(gameObject.name, ViewState.Hide);
		   });
	}
	//点击等级升级
	public void OnEquipLvUpClick(int time)
	{
		var userLv = DataPort.user.Role.lv;
		// The equip level may not exceed twice the role level.
		var lvMax = userLv * 2;
		if (data.lv >= lvMax)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("达到等级上限"));
		}
		else
		{
			var gold = DataPort.user.data.gold;
			// The cost uses the one-level price shown in txtGoldLvUp multiplied by time. It is a
			// client-side check only; the server decides the actual level-up.
			var coin = int.Parse(txtGoldLvUp.text) * time;
			if (gold < coin)
			{
				DataPort.tip.ViewSys(LanguageKit.GetLabel("金币不足"));
			}
			else
			{

				var lvOri = data.lv;
				var uEquipOri = this.data.Copy();


				var json = new LitJson.JsonData();
				json.SetJsonType(LitJson.JsonType.Object);
				json["id"] = data.id;
				json["num"] = time;

				List<User_equip> listOldEquip = new List<User_equip>();
				var isMaster = false;

				var listEquip = DataPort.equip.GetUserEquipList(this.Data.position);

				var oldStrengthenLv = 0;
				var roleLv = DataPort.user.GetUser().lv;

				// The master comparison applies only when six equips sit at this position and the
				// role level opens the feature. The old tier is the lowest level divided by the
				// configured range. A quotient of -1 turns the comparison off.
				if (listEquip.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv))
				{
					isMaster = true;
					oldStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(listEquip, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange);
					if (oldStrengthenLv == -1)
					{
						isMaster = false;
					}
					foreach (var equip in listEquip)
					{
						listOldEquip.Add(equip.Copy());
					}
				}
				SocketController.api("Equip.EquipLvUp", json, (j) =>
				{
					MasterAudio.PlaySound("EquipUpgrade");
					// The view is redrawn from data before the effects and result popup, so the
					// popup and this panel show the new level.
					UpdateUI();
					WeakTip.NextStep("XXOOa", false);
					ObjectPoolManager.Spawn(preEff[0], equipListCell.GetComCellContainer(), 5.0f);
					Teach.StepNext(14);
					// A batch upgrade (time > 1) opens the result view with the pre-upgrade copy,
					// the current data and the raw response. Master tier fields are added only
					// when the tier increased.
					if (time > 1)
					{ //一键强化，弹UI

						var dic = new Dictionary<string, object>();

						if (isMaster)
						{
							var listEquip1 = DataPort.equip.GetUserEquipList(this.Data.position);
							var newStrengthenLV = DataPort.equipMaster.GetLowStrengthenEquipLv(listEquip1, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange);
							var change = newStrengthenLV - oldStrengthenLv;
							if (change > 0)
							{ //缘分提升有改变
								dic["master_type"] = (int)EquipMasterType.strengthen;
								dic["career"] = this.Data.BaseEquip.career;
								dic["equipMaster_oldLv"] = oldStrengthenLv;
								dic["equipMaster_newLv"] = newStrengthenLV;
							}
						}

						dic["user_equip_pre"] = uEquipOri;
						dic["user_equip"] = data;
						dic["json"] = j;

						UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpLvSucceed", ViewState.Show, dic);
					}
					else if (((IDictionary)j).Contains("crit"))
					{ //暴击装备强化之后，数值的飘动
						// The server's crit value plus one gives the multiplier. Only 2 and 3 have
						// sprites; other values show nothing.
						var critNum = (int)j["crit"] + 1;
						if (critNum == 2)
						{
							imgLvUpCritNum.sprite = spLvUpCritNum[0];
							imgLvUpCritNum.transform.parent.gameObject.SetActive(true);
							// Invoke finds the method by name, so renaming ImageLvUpCritNumHide
							// silently stops the hide.
							Invoke("ImageLvUpCritNumHide", 1.5f);
						}
						else if (critNum == 3)
						{
							imgLvUpCritNum.sprite = spLvUpCritNum[1];
							imgLvUpCritNum.transform.parent.gameObject.SetActive(true);
							Invoke("ImageLvUpCritNumHide", 1.5f);
						}
					}
				});
			}
		}
	}
	
	void ImageLvUpCritNumHide()
	{
		imgLvUpCritNum.transform.parent.gameObject.SetActive(false);
	}
	public void OnOneKeyClick()
	{
		if (bERefineNext == null)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("精炼等级已满"));
		}
		else
		{
			var json = new LitJson.JsonData();
			json.SetJsonType(LitJson.JsonType.Object);
			json["eid"] = data.id;
			int[] sld = new int[BaseIDSet.ITEM_EQUIP_REFINE_DUST.Length];
			for (int i = 0; i < sld.Length; i++)
			{
				sld[i] = 0;
			}
			// The energy still missing to fill the rank is covered in two passes over copies of
			// the owned dust, so the bag itself is never changed here.
			int expLack = bERefine.exp - data.energy;
			var listItemESOrigin = DataPort.item.GetAllEquipRefineDust();
			List<User_item> listItemES = new List<User_item>();
			foreach (var item in listItemESOrigin)
			{
				listItemES.Add(item.Copy());
			}
			// The first pass, in descending iid order, takes as many whole items as fit without
			// exceeding the gap. An item whose stock runs out is dropped from the list.
			listItemES.Sort((x, y) => y.iid.CompareTo(x.iid));
			for (int i = 0; i < listItemES.Count; i++)
			{
				var uItem = listItemES[i];
				var indexItem = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, uItem.iid);
				if (uItem.BaseItem.propertyData != null && uItem.BaseItem.propertyData.Keys.Contains("exp"))
				{
					var itemExp = (int)uItem.BaseItem.propertyData["exp"];
					// For example, with a gap of 250, dust A (exp 100, 5 owned) and dust B (exp
					// 10, 3 owned): A takes 2 and leaves 50. B would need 5, so it takes its 3 and
					// is removed, leaving 20.
					var expCurItemCount = expLack / itemExp;
					if (expCurItemCount > uItem.num)
					{ //超出，剩余数量不够
						expCurItemCount = uItem.num;
						listItemES.RemoveAt(i);
						i--;
					}
					expLack -= expCurItemCount * itemExp;
					uItem.num -= expCurItemCount;
					if (expCurItemCount > 0)
					{
						sld[indexItem] += expCurItemCount;
					}
				}
			}
			// The second pass, in ascending iid order, adds single items until the gap is closed
			// and may overshoot. Continuing the example, one more A makes the gap -80, for a total
			// of 3 A and 3 B.
			listItemES.Sort((x, y) => x.iid.CompareTo(y.iid));
			for (int i = 0; i < listItemES.Count && expLack > 0; i++)
			{
				var uItem = listItemES[i];
				var indexItem = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, uItem.iid);
				if (uItem.BaseItem.propertyData != null && uItem.BaseItem.propertyData.Keys.Contains("exp"))
				{
					var itemExp = (int)uItem.BaseItem.propertyData["exp"];
					while (expLack > 0 && uItem.num > 0)
					{
						expLack -= itemExp;
						uItem.num -= 1;
						sld[indexItem]++;
					}
				}
			}

			string str = string.Empty;
			for (int i = 0; i < sld.Length; i++)
			{
				if (sld[i] > 0)
					str += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sld[i];
			}
			// The request lists items as "i_<id>:<count>" joined by commas. Substring(1) drops the
			// leading comma. When nothing was chosen, no request is sent.
			str = str.Length > 0 ? str.Substring(1) : string.Empty;
			if (str.Length > 0)
			{
				json["iids"] = str;
				// The progress before the request is kept so the animation can start from the old
				// segment.
				float rankPerOri = 1f * data.energy / bERefine.exp;
				SocketController.api("Equip.GrownUpEquip", json, (j) =>
				{
					// Input is blocked here and unblocked at the end of RoutineRefineProgress, so
					// the coroutine must always be started after ViewBlock.
					DataPort.tip.ViewBlock();
					UpdateUIBreakThroughNotReady();
					StartCoroutine(RoutineRefineProgress(rankPerOri));
				});
			}
		}

	}

	public void OnEquipRefineClick()
	{
		if (bERefineNext == null)
		{
			DataPort.tip.ViewSys(LanguageKit.GetLabel("精炼等级已满"));
		}
		else
		{
			if (isBreakThrough)
			{ // 显示突破
				// The gold check reads the breakthrough cost from the text set by
				// UpdateUIBreakThroughReady.
				if (DataPort.user.data.gold < int.Parse(txtBreakthroughCoin.text))
				{
					DataPort.tip.ViewSys(LanguageKit.GetLabel("金币不足"));
					return;
				}
			}
			else if (curRefineExp == data.energy)
			{
				DataPort.tip.ViewSys(LanguageKit.GetLabel("请选择注入材料"));
				return;
			}

			var json = new LitJson.JsonData();
			json.SetJsonType(LitJson.JsonType.Object);
			json["eid"] = data.id;

			var url = string.Empty;
			var str = string.Empty;
			if (isBreakThrough)
			{
				url = "Equip.BreakThroughEquip";
				for (int i = 0; i < sldNumMat.Length; i++)
				{
					if (sldNumMat[i] > 0)
						str += ",i_" + BaseIDSet.ITEM_LUCKY_PAPER[i] + ":" + sldNumMat[i];
				}
			}
			else
			{
				url = "Equip.GrownUpEquip";
				for (int i = 0; i < sldNumMat.Length; i++)
				{
					if (sldNumMat[i] > 0)
						str += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sldNumMat[i];
				}
			}
			str = str.Length > 0 ? str.Substring(1) : string.Empty;
			json["iids"] = str;


			float rankPerOri = 1f * data.energy / bERefine.exp;
			var rankOri = data.rank; //一次精炼期间只会变化一次，所以和初始值比较
			var isBreakThroughOri = isBreakThrough;
			var uEquipOri = this.data.Copy();

			// The title receiver is closed for the duration of the request.
			// UIViewRefineSucceedAction reopens it after the success view hides.
			DataPort.titleRecevie.Close();

			List<User_equip> listOldEquip = new List<User_equip>();
			var isMaster = false;

			var listEquip = DataPort.equip.GetUserEquipList(this.Data.position);

			var oldStrengthenLv = 0;
			var roleLv = DataPort.user.GetUser().lv;

			if (listEquip.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv))
			{
				isMaster = true;
				// This is the same master tier capture as in level-up, but based on the lowest
				// refine rank and the refine range.
				oldStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(listEquip, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
				if (oldStrengthenLv == -1)
				{
					isMaster = false;
				}
				foreach (var equip in listEquip)
				{
					listOldEquip.Add(equip.Copy());
				}
			}

			SocketController.api(url, json, (j) =>
			{
				// The mode is decided by the flag captured before the request, because the
				// handlers below change isBreakThrough.
				if (isBreakThroughOri)
				{
					if (rankOri == data.rank)
					{ //突破失败
						MasterAudio.PlaySound("EquipBreakthroughFailed");
						UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineFailed");
					}
					else
					{ //突破成功
						MasterAudio.PlaySound("StarUp");
						for (int i = 0; i < slidsRefine.Length; i++)
						{
							ObjectPoolManager.Spawn(preEff[2], slidsRefine[i].transform, 3.0f);
						}

						var dic = new Dictionary<string, object>();

						if (isMaster)
						{ //会改变缘分等级
							var listEquipOther = DataPort.equip.GetUserEquipList(this.Data.position);
							var newStrengthenLV = DataPort.equipMaster.GetLowRefineEquipRank(listEquipOther, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
							var change = newStrengthenLV - oldStrengthenLv;
							if (change > 0)
							{
								dic["master_type"] = (int)EquipMasterType.refine;
								dic["career"] = this.Data.BaseEquip.career;
								dic["equipMaster_oldLv"] = oldStrengthenLv;
								dic["equipMaster_newLv"] = newStrengthenLV;
							}
						}
						dic["user_equip_pre"] = uEquipOri;
						dic["user_equip"] = data;

						// UIViewRefineSucceedAction is passed as the load callback, so the hide
						// listener is attached to the loaded success view.
						UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineSucceed", ViewState.Show, dic, false, false, false, UIViewRefineSucceedAction);
					}
					// Both breakthrough outcomes redraw, which switches the panel to the new
					// rank's mode.
					UpdateUI();
				}
				else
				{
					DataPort.tip.ViewBlock();
					UpdateUIBreakThroughNotReady();
					StartCoroutine(RoutineRefineProgress(rankPerOri));
				}
			});
		}
	}

	void UIViewRefineSucceedAction(GameObject o)
	{
		var uiM = o.GetComponent<UIView>();
		uiM.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
		{
			DataPort.titleRecevie.Open();
			DataPort.titleRecevie.NextStep();
		});
	}

	/// <summary>
	/// Animates the sliders from the segment holding rankPerOri to the one holding the new
	/// progress. Each full segment is filled by 0.02 per frame, about 50 frames, and then gets an
	/// effect and a flying number. Afterwards the last segment fills to targetV, then the panel
	/// redraws and input is unblocked.
	/// </summary>
	IEnumerator RoutineRefineProgress(float rankPerOri)
	{
		var rankPer = 1f * data.energy / bERefine.exp;
		var targetV = 1f;
		var length = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
		// When the progress is beyond every threshold, both indices stay at the last slider and
		// targetV stays 1.
		var idxMin = length - 1;
		var idxMax = length - 1;
		for (int i = 0; i < length; i++)
		{
			if (rankPerOri < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
			{
				idxMin = i;
				break;
			}
		}
		for (int i = 0; i < length; i++)
		{
			if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
			{
				targetV = (rankPer - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
				idxMax = i;
				break;
			}
		}
		for (int i = idxMin; i < idxMax; i++)
		{ //0%~100%
			var v = i == idxMax - 1 ? targetV : 1f;
			MasterAudio.PlaySound("EquipAddDust");
			while (slidsRefine[i].value < 1)
			{
				slidsRefine[i].value += 0.02f;
				yield return null;
			}
			MasterAudio.PlaySound("EquipAddDustSucceed");
			ObjectPoolManager.Spawn(preEff[1], slidsRefine[i].transform, 3.0f);
			var hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
			hfy.transform.SetParent(slidsRefine[i].transform, false);
			hfy.transform.SetParent(slidsRefine[i].transform, false);
			hfy.OnMoveEnd = (d) =>
			{
				Destroy(d.gameObject);
			};

			// The flying number is parsed from the bottle text written in UpdateUI, so that text
			// must hold an integer such as "+5".
			var next = Convert.ToInt32(txtBottleNum[i].text);
			hfy.FlyTo(next, flyTarget, 2f);
		}
		if (slidsRefine[idxMax].value < targetV)
		{
			MasterAudio.PlaySound("EquipAddDust");
		}
		while (slidsRefine[idxMax].value < targetV)
		{
			slidsRefine[idxMax].value += 0.02f;
			yield return null;
		}
		if (targetV >= 1)
		{
			MasterAudio.PlaySound("EquipAddDustSucceed");
			ObjectPoolManager.Spawn(preEff[1], slidsRefine[idxMax].transform, 3.0f);
			var hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
			hfy.transform.SetParent(slidsRefine[idxMax].transform, false);
			hfy.OnMoveEnd = (d) =>
			{
				Destroy(d.gameObject);
			};
			var next = Convert.ToInt32(txtBottleNum[idxMax].text);
			hfy.FlyTo(next, flyTarget, 2f);
		}
		// UpdateUI redraws all sliders from the stored energy, replacing the animated values.
		UpdateUI();
		DataPort.tip.ViewUnblock();
	}

	void OnDestroy()
	{
		// Closing the panel advances the tutorial sequence.
		Teach.StepNext();
	}

}
