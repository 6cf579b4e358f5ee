/*
 * Shows the guild ranking as a gap-free list of ranks, plus a separate row for the player's own
 * guild. setData turns the guild list into one row per rank, from 1 to the highest rank, and fills
 * gaps with placeholders. updataUI redraws the table and then fills the own-guild row.
 */
using UnityEngine;
using System.Collections.Generic;
using GuildFightUI;
using DB;

namespace GuildFightUI
{
	public class GuildFightPanelRank : MonoBehaviour
	{
		[SerializeField] GameObject cellRes;
		[SerializeField] GuildFightRankCell cellMy;
		[SerializeField] TableView tbView;

		private List<RankCellVo> listData;

		/// <summary>
		/// Stays true until Start; a setData call before then builds the rows but leaves drawing to
		/// Start.
		/// </summary>
		bool isAwake = true;

		void Awake()
		{
			cellRes.transform.SetLocalScaleX(0);
			cellMy.transform.SetLocalScaleX(0);

			tbView.delegateNumberOfCells = (TableView t) => listData.Count;
			tbView.delegateSizeOfIndex = (TableView t, int i) => {
				return 110;
			};

			tbView.delegateTransformOfIndex = (TableView t, int i) => {
				var rt = t.DequeueReusabelCell(i);
				GuildFightRankCell cell;
				if (rt == null)
				{
					rt = Instantiate(cellRes).GetComponent<RectTransform>();
					rt.SetLocalScaleX(1);
					cell = rt.GetComponent<GuildFightRankCell>();
				}
				else
				{
					cell = rt.GetComponent<GuildFightRankCell>();
				}

				cell.setData(listData[i]);
				return rt;
			};
		}

		void Start()
		{
			isAwake = false;
			updataUI();
		}

		// 构建自己公会的排名数据，方便显示
		public void setData(List<User_guild> _listData)
		{
			_listData.Sort(sortRank);
			listData = new List<RankCellVo>();
			// The list must not be empty; after the ascending sort, the last entry holds the
			// highest rank. For example, ranks {1, 3} give n = 4 and rows for rank 1, a
			// placeholder for 2, and rank 3.
			int n = _listData[_listData.Count - 1].fightrank + 1;

			int len = _listData.Count;

			bool isb = false;

			for(int i = 1; i < n; i++)
			{
				isb = false;
				for(int j = 0;j < len; j++)
				{
					if(_listData[j].fightrank == i)
					{
						isb = true;
						listData.Add(new RankCellVo(_listData[j]));
						// Ends the inner loop, so with duplicate ranks only the first guild is
						// used; guilds with rank 0 or below never get a row.
						j = len;
					}
				}

				if(!isb)
				{
					listData.Add(new RankCellVo(null, i));
				}
			}

			if(isAwake) return;
			updataUI();
		}

		public int sortRank(User_guild a, User_guild b)
		{
			if(a.fightrank > b.fightrank) return 1;
			if(a.fightrank < b.fightrank) return -1;

			return 0;
		}

		public void updataUI()
		{
			if (listData == null) return;
			tbView.ReloadData();

			// 刷新自己的排名显示
			for (int i = 0; i < listData.Count; i++)
			{
				// Placeholder rows carry gid -1, so only real guild rows can match here.
				if (listData[i].gid == DataPort.user.data.gid)
				{
					cellMy.transform.SetLocalScaleX(1);
					cellMy.setData(listData[i]);
					return;
				}
			}

			// If the player's guild isn't in the list, the row is built from the player's own
			// guild data and shows its fightrank.
			cellMy.transform.SetLocalScaleX(1);
			cellMy.setData(new RankCellVo(DataPort.guild.userGuild));
		}
	}
}
