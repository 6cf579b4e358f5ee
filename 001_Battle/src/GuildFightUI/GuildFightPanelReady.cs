/*
 * Shows the pre-fight team lineups of both guilds and how many of the player's teams are ready.
 * setData stores the unfiltered lists. action filters them by the hide toggle, sorts them by
 * power, wires and reloads both tables, then updates the ready count. The toggle state is stored
 * per player in PlayerPrefs. Flipping it filters and reloads the lists again without rewiring the
 * tables.
 */
using UnityEngine;
using System;
using TMPro;
using DB;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GuildFightUI
{
	public class GuildFightPanelReady : MonoBehaviour
	{
		[SerializeField] GameObject cellRes;
		[SerializeField] Toggle toggle;
		[SerializeField] TableView tabViewBlue;
		[SerializeField] TableView tabViewRed;
		[SerializeField] TextMeshProUGUI txtFormat;

		/// <summary>
		/// These are the filtered, sorted lists the tables read; the Old lists hold the unfiltered
		/// input from setData.
		/// </summary>
		List<User_guild_fight_team> listDataMy = new List<User_guild_fight_team>();
		List<User_guild_fight_team> listDataEnemy = new List<User_guild_fight_team>();
		List<User_guild_fight_team> listDataMyOld = new List<User_guild_fight_team>();
		List<User_guild_fight_team> listDataEnemyOld = new List<User_guild_fight_team>();

		bool isAwake = true;

		private void Awake()
		{
			cellRes.transform.SetLocalScaleX(0);
			// 强行根据玩家uid获取记录过来
			toggle.isOn = PlayerPrefs.GetInt(DataPort.user.data.uid + "GuildHideFight", 0) == 1;
		}

		void Start()
		{
			// The listener is added only after Awake has set the stored toggle state, so that
			// first assignment isn't written back. Until isAwake is cleared below, toggleChange
			// also returns early.
			toggle.onValueChanged.AddListener(toggleChange);
			isAwake = false;
			action();
		}

		public void setData(List<User_guild_fight_team> _listDataMy, List<User_guild_fight_team> _listDataEnemy)
		{
			listDataMyOld = _listDataMy;
			listDataEnemyOld = _listDataEnemy;

			// Before Start, the lists only wait; Start then runs action once.
			if(!isAwake) action();
		}

		private void action()
		{
			setListData();
			listDataMy.Sort(sortFight);
			listDataEnemy.Sort(sortFight);
			setViewBlue();
			setViewRed();

			tabViewBlue.ReloadData();
			tabViewRed.ReloadData();

			UpdataUI();
		}

		private int sortFight(User_guild_fight_team a, User_guild_fight_team b)
		{
			// Sorts in descending order by fight power.
			if(a.fight > b.fight) return -1;
			if(a.fight < b.fight) return 1;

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
				GuildFightMenberCell cell;
				if (rt == null)
				{
					rt = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
					rt.SetLocalScaleX(1);
					cell = rt.gameObject.GetComponent<GuildFightMenberCell>();
				}
				else
				{
					cell = rt.gameObject.GetComponent<GuildFightMenberCell>();
				}

				// The rank shown is the row index plus one; true marks the player's side.
				cell.setData(listDataMy[i], true, i+1);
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
				GuildFightMenberCell cell;
				if (rt == null)
				{
					rt = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
					rt.SetLocalScaleX(1);
					cell = rt.gameObject.GetComponent<GuildFightMenberCell>();
				}
				else
				{
					cell = rt.gameObject.GetComponent<GuildFightMenberCell>();
				}

				cell.setData(listDataEnemy[i], false, i+1);
				return rt;
			};
		}

		// 更新界面
		public void UpdataUI()
		{
			Base_guild_fight bgf = DBManager.I.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "1", string.Empty);
			// Picks, from the guild's team list, only the teams owned by this player.
			List<User_guild_fight_team> listTeamMy = DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
			
			string[] strIndex = bgf.team.ToArray(',', true, true);
			int numMax = 0;
			for (int i = 0; i < strIndex.Length; i++)
			{
				// numMax counts the unlock levels in the team config that the player's level
				// reaches; e.g. "1,20,40" at level 25 gives 2.
				if (int.Parse(strIndex[i]) <= DataPort.user.data.lv)
				{
					numMax++;
				}
			}

			int numList = 0;
			if(listTeamMy != null && listTeamMy.Count > 0)
			{
				for (int i = 0; i < listTeamMy.Count; i++)
				{
					// A team counts only if it has a formation and its blood isn't "0,0,0"; e.g.
					// three teams, one empty and one at "0,0,0", give 1.
					if (!listTeamMy[i].IsEmptyFormat)
					{
						numList++;
						if (listTeamMy[i].blood.Equals("0,0,0"))
						{
							numList--;
						}
					}
				}

				txtFormat.text = Language.Get(23247, new string[] { numList + "/" + numMax });
			}
			else
			{
				// With no own teams, the count shows 0 over numMax.
				txtFormat.text = Language.Get(23247, new string[] { "0" + "/" + numMax });
			}
		}

		private void setListData()
		{
			listDataMy.Clear();
			listDataEnemy.Clear();
			// When the toggle is on, teams already marked isfight are left out of both tables.
			if(toggle.isOn)
			{
				for(int i = 0; i < listDataMyOld.Count; i++)
				{
					if(!listDataMyOld[i].isfight) listDataMy.Add(listDataMyOld[i]);
				}

				for(int i = 0; i < listDataEnemyOld.Count; i++)
				{
					if(!listDataEnemyOld[i].isfight) listDataEnemy.Add(listDataEnemyOld[i]);
				}
			}
			else
			{
				for(int i = 0; i < listDataMyOld.Count; i++)
				{
					listDataMy.Add(listDataMyOld[i]);
				}

				for(int i = 0; i < listDataEnemyOld.Count; i++)
				{
					listDataEnemy.Add(listDataEnemyOld[i]);
				}
			}
		}

		private void toggleChange(bool isOn)
		{
			if(isAwake) return;

			// Saved per player under the same uid-prefixed key that Awake reads.
			PlayerPrefs.SetInt(DataPort.user.data.uid + "GuildHideFight", toggle.isOn ? 1 : 0);

			// Only the data changes; the delegates wired by setViewBlue and setViewRed stay in
			// place, so a reload is enough.
			setListData();

			listDataMy.Sort(sortFight);
			listDataEnemy.Sort(sortFight);

			tabViewBlue.ReloadData();
			tabViewRed.ReloadData();
		}

		public void onClickTalk()
		{
			MainController.OpenUI("Chat", null, ChatJumpType.GUILD, true);
		}

		public void onClickMyTeam()
		{
			GuildMain.OpenUI("GuildFightMyTeam", null, null);
		}

		// 清空数据
		public void Clear()
		{
			// Clears only the filtered lists; the Old lists keep the last input, so a later toggle
			// change fills the tables from it again.
			listDataEnemy.Clear();
			listDataMy.Clear();

			tabViewBlue.ReloadData();
			tabViewRed.ReloadData();
		}

		private void OnDestroy()
		{
			toggle.onValueChanged.RemoveAllListeners();
		}
	}
	
}
