/*
 * Shows a character's property panel. setData loads the experience rows for the character's base
 * id, then picks the row for the next level and the first row from there on that carries unlock
 * text. updataUI fills the three talent level labels and the next-level line. Those labels, and
 * the talent rows the click handlers look up and pass to the tip cell, come from
 * DataPort.maid.GetBestNew (or its predecessor entry), not from the data passed in. setData must
 * run before any click handler, since the handlers read voBaseNew, which updataUI sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

// 角色-好感度
namespace Maid
{
	public class CellMaidProperty : MonoBehaviour 
	{
		[SerializeField]
		private TextMeshProUGUI[] txtLvs; // 等级
		[SerializeField]
		private Text txtNextAdd; // 升级后
		[SerializeField]
		private CellTipInfo tipObj;
		[SerializeField]
		private GameObject hpSlide;

		
		private User_maid vo; // 在好感界面初始化时传进来的数据
		private User_maid voBaseNew; // 当前设定后的数据

		/// <summary>
		/// Experience row for vo.lv + 1; it stays null when no such row exists, and the next-level
		/// line is then left empty.
		/// </summary>
		private Base_maidExp exp;
		
		private List<Base_maidExp> listExp;
		private string info;
		
		/// <summary>
		/// Anchored positions for the text and slider: the old pair is used below max level, the
		/// max pair at or above it.
		/// </summary>
		private Vector2 oldVectTxt = new Vector2(0, -435);
		private Vector2 maxVectTxt = new Vector2(0, -487);
		private Vector2 oldVectSlide = new Vector2(107, -473);
		private Vector2 maxVectSlide = new Vector2(107, -560);
		
		// Use this for initialization
		void Start () 
		{
			
		}

		public void setData(User_maid _vo)
		{
			vo = _vo;
			exp = null;
			// The query filters only by base id; the loop below also matches each row's mid
			// against vo.mid.
			listExp = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_maidExp>("base_maid_exp", "mid=" + vo.baseData.id, "");
			int len = listExp.Count;
			info = string.Empty;
			// Example: vo.lv = 3 makes the lv 4 row the exp row, then rows are scanned forward in
			// list order from it; if the first non-empty info is at lv 6, info becomes the
			// localized text with "6", a comma and that info. Setting j and i to len ends both
			// loops after the first match.
			for(int i = 0; i < len; i++)
			{
				if (listExp[i].mid == vo.mid && listExp[i].lv == vo.lv + 1) {
					exp = listExp[i];
					for(int j = i; j < len; j++) {
						if (listExp[j].info != null && listExp[j].info.Length > 0) {
							info = Language.Get(31031, new string[] { listExp[j].lv.ToString() }) + "," + listExp[j].info;
							j = len;
						}
					}
					i = len;
				}
			}

			updataUI();
		}
		
		// 设定后的数据是取中配表最大级别的数据
		private void updataUI()
		{		
			// This runs before the vo null check, so voBaseNew is set for the click handlers even
			// when vo is null. An entry at level 0 with a nonzero preid is replaced by the entry
			// found for that preid.
			voBaseNew = DataPort.maid.GetBestNew();
			
			if(voBaseNew.lv == 0 && voBaseNew.baseData.preid != 0)
			{
				voBaseNew = DataPort.maid.GetDataBuyBaseID(voBaseNew.baseData.preid);
			}
			
			if (vo == null) {
				return;
			}

			txtLvs[0].text = Language.Get(47) + voBaseNew.goldlv;
			txtLvs[1].text = Language.Get(47) + voBaseNew.giftlv;
			txtLvs[2].text = Language.Get(47) + voBaseNew.boxlv;
			
			// Reaching baseData.max switches to centered max text and the lower max positions;
			// below it the layout returns to the original positions.
			if (vo.lv >= vo.baseData.max) {
				txtNextAdd.alignment = TextAnchor.MiddleCenter;
				txtNextAdd.text = Language.Get(31032);
				RectTransform rtText = txtNextAdd.GetComponent<RectTransform>();
				rtText.anchoredPosition = maxVectTxt;
				RectTransform rtSlide = hpSlide.GetComponent<RectTransform>();
				rtSlide.anchoredPosition = maxVectSlide;
			} else {
				if (exp != null) {
					txtNextAdd.alignment = TextAnchor.MiddleLeft;
					txtNextAdd.text = Language.Get(31033) + exp.getProInfo() + "    " + info;
				} else {
					txtNextAdd.text = string.Empty;
				}
				RectTransform rtText = txtNextAdd.GetComponent<RectTransform>();
				rtText.anchoredPosition = oldVectTxt;
				RectTransform rtSlide = hpSlide.GetComponent<RectTransform>();
				rtSlide.anchoredPosition = oldVectSlide;
			}
		}
		
		// 1
		public void onClickGold()
		{
			// The talent row is chosen by level alone; the second argument tells the tip cell to
			// build the gold text (0), gift text (1) or box text (2).
			Base_maidTalent talent = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + voBaseNew.goldlv, "");
			tipObj.setData(talent, 0, voBaseNew.baseData.name);
		}
		// 2
		public void onClickGift()
		{
			Base_maidTalent talent = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + voBaseNew.giftlv, "");
			tipObj.setData(talent, 1, voBaseNew.baseData.name);
		}

		// 3
		public void onClickBox()
		{
			Base_maidTalent talent = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + voBaseNew.boxlv, "");
			tipObj.setData(talent, 2, voBaseNew.baseData.name);
		}
		
		public void onClickProperty()
		{
			MaidTipManage.instance.ShowProperty(vo);
		}
	}
}
