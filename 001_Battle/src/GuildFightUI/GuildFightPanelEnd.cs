/*
 * Shows the result screen of a guild fight: both sides' members sorted by score in two tables, a
 * winner marker and thumbs-up counts. setData may arrive before or after Start. isAwake holds back
 * the first build until Start, so the tables are only filled once the component is live.
 * onClickMyGood asks the server for thumbs data and opens the thumbs panel with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using LitJson;
using DB;
using UnityEngine.UI;
/// <summary>
/// Row model for guild rankings; with no guild it is a placeholder row that carries only a rank.
/// </summary>
public class RankCellVo
{
	public User_guild data = null;
	public int rank = -1;
	public int gid = -1;

	public RankCellVo(User_guild _data, int _rank = -1)
	{
		data = _data;
		
		// With data, gid and rank come from the guild and _rank is ignored; with null, gid stays
		// -1 and rank is _rank.
		if(data != null)
		{
			gid = data.id;
			rank = data.fightrank;
		}
		else
		{
			rank = _rank;
		}
	}
}
namespace GuildFightUI
{
	public class GuildFightPanelEnd : MonoBehaviour
	{
		[SerializeField] GameObject cellRes;
		[SerializeField] TableView tabViewBlue;
		[SerializeField] TableView tabViewRed;
		[SerializeField] Transform winTipL;
		[SerializeField] Transform winTipR;
		[SerializeField] Text txtGoodNum;
		[SerializeField] Text txtGoodTip;

		List<User_guild_member> listDataMy = new List<User_guild_member>();
		List<User_guild_member> listDataEnemy = new List<User_guild_member>();
		List<JsonData> listIconMy;
		List<JsonData> listIconEnemy;

		/// <summary>
		/// True until Start runs; while true, setData only stores its arguments.
		/// </summary>
		bool isAwake = true;
		private bool isMyWin = true;

		private void Awake()
		{
			cellRes.transform.SetLocalScaleX(0);
		}

		void Start()
		{
			isAwake = false;
			action();
		}

		public void setData(List<User_guild_member> _listDataMy, List<User_guild_member> _listDataEnemy, bool _isMyWin, List<JsonData> _listIconMy, List<JsonData> _listIconEnemy)
		{
			isMyWin = _isMyWin;
			// The lists are kept by reference, so the sorting in action and the calls in Clear
			// change the caller's lists too.
			listDataMy = _listDataMy;
			listDataEnemy = _listDataEnemy;
			listIconMy = _listIconMy;
			listIconEnemy = _listIconEnemy;

			if(!isAwake) action();
		}

		private void action()
		{
			listDataMy.Sort(sortFight);
			listDataEnemy.Sort(sortFight);
			setViewBlue();
			setViewRed();

			tabViewBlue.ReloadData();
			tabViewRed.ReloadData();

			UpdataUI();
		}

		/// <summary>
		/// Sorts in descending order by scoreShow. List.Sort isn't stable, so members with equal
		/// scores may come out in any order.
		/// </summary>
		private int sortFight(User_guild_member a, User_guild_member b)
		{
			if(a.scoreShow > b.scoreShow) return -1;
			if(a.scoreShow < b.scoreShow) return 1;

			return 0;
		}

		// 显示蓝方表
		private void setViewBlue()
		{
			tabViewBlue.delegateNumberOfCells = (TableView t) => listDataMy.Count;
			tabViewBlue.delegateSizeOfIndex = (TableView t, int i) => {
				return 130;
			};


			tabViewBlue.delegateTransformOfIndex = (TableView t, int i) => {
				var rt = t.DequeueReusabelCell(i);
				GuildFightMenberShowCell cell;
				if (rt == null)
				{
					rt = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
					rt.SetLocalScaleX(1);
					cell = rt.gameObject.GetComponent<GuildFightMenberShowCell>();
				}
				else
				{
					cell = rt.gameObject.GetComponent<GuildFightMenberShowCell>();
				}

				// Finds this member's icon entry by uid; with no match, tmpJd is null. listIconMy
				// must be set before cells are built.
				JsonData tmpJd = listIconMy.Find(p => int.Parse(p["uid"].ToString()) == listDataMy[i].uid);

				// The displayed rank is the row index plus one; blue rows get the isMyWin flag and
				// red rows get its inverse.
				cell.setData(listDataMy[i], true, i+1, isMyWin, tmpJd);
				return rt;
			};
		}

		// 显示红方表
		private void setViewRed()
		{
			tabViewRed.delegateNumberOfCells = (TableView t) => listDataEnemy.Count;
			tabViewRed.delegateSizeOfIndex = (TableView t, int i) => {
				return 130;
			};


			tabViewRed.delegateTransformOfIndex = (TableView t, int i) => {
				var rt = t.DequeueReusabelCell(i);
				GuildFightMenberShowCell cell;
				if (rt == null)
				{
					rt = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
					rt.SetLocalScaleX(1);
					cell = rt.gameObject.GetComponent<GuildFightMenberShowCell>();
				}
				else
				{
					cell = rt.gameObject.GetComponent<GuildFightMenberShowCell>();
				}
				JsonData tmpJd = listIconEnemy.Find(p => int.Parse(p["uid"].ToString()) == listDataEnemy[i].uid);

				cell.setData(listDataEnemy[i], false, i+1, !isMyWin, tmpJd);
				return rt;
			};
		}

		// 更新界面
		public void UpdataUI()
		{
			txtGoodNum.text = Language.Get(23271, new string[] { DataPort.BaseInit.addthum.ToArray(':', true, true)[1] });
			winTipL.SetLocalScaleX(isMyWin ? 1 : 0);
			winTipR.SetLocalScaleX(isMyWin ? 0 : 1);
			Base_vip bv = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
			// Shows remaining thumbs as the vip allowance minus the member's used count, over the
			// allowance; e.g. thumbs 5 and num 2 give "3/5".
			txtGoodTip.text = Language.Get(23265, new string[] { (bv.thumbs - DataPort.guild.GetMyMember().num).ToString() + "/" + bv.thumbs.ToString() });
		}

		// 清空列表
		public void Clear()
		{
			listDataEnemy.Clear();
			listDataMy.Clear();

			if (listIconMy != null) listIconMy.Clear();
			if (listIconEnemy != null) listIconEnemy.Clear();

			tabViewBlue.ReloadData();
			tabViewRed.ReloadData();
		}

		public void onClickRank()
		{
			GuildFightRank.Show();
		}

		// 获取点赞数据
		public void onClickMyGood()
		{
			JsonData jd = new JsonData();
			// Sends an empty request; only a reply that contains "userlist" opens the panel.
			SocketController.api("GuildFight.getThumb", jd, (JsonData p) => {
				IDictionary id = p;
				if (id.Contains("userlist"))
				{
					IList il = p["userlist"];
					List<GuildFightPetVO> list = new List<GuildFightPetVO>();
					for (int i = 0; i < il.Count; i++)
					{
						list.Add(new GuildFightPetVO(il[i] as JsonData));
					}

					if (id.Contains("totalNum"))
					{
						// The total is written to a static field before OpenUI runs.
						GuildFightGood.goodNum = int.Parse(p["totalNum"].ToString());
					}
					GuildMain.OpenUI("GuildFightGood", null, list);
				}
			});
		}
	}
}
