/*
 * Draws one team slot on the guild-fight line and starts a fight from it. setData stores the own
 * team, its slot number and the enemy team, then updataUI picks the label texts. When a fight
 * button exists, updataUI greys and disables it for a too-low user level, an empty or wiped-out
 * team, a team already out, or a beaten or empty enemy. setPetIcon fills the pet icons from the
 * team's comma strings. onClickFight asks the server to start the fight and passes the reply to
 * GoToFight.
 */
using LitJson;

using System;
using System.Collections;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI {
	/// <summary>
	/// Guild fight my team to fight cell.
	/// </summary>
	public class GuildFightToFightCell : MonoBehaviour {
		[SerializeField]
		private TextMeshProUGUI txtNum;
		[SerializeField]
		private TextMeshProUGUI txtFight;
		[SerializeField]
		private Text txtFightTip;

		[SerializeField]
		private GuildFightTeamIconCell[] iconS;
		[SerializeField]
		private Button btnFight;

		[SerializeField]
		private GameObject fightEff;

		private User_guild_fight_team data;
		private int index;

		public User_guild_fight_team enemyData;//対戦相手のチーム情報


		private string[] pets;
		private string[] hps;

		private void Start() {
		}

		public void setData(User_guild_fight_team _data, int _index,User_guild_fight_team _enemyData) {
			this.data = _data;
			this.index = _index;
			enemyData = _enemyData;
			updataUI();
		}
		private void updataUI() {
			// The fight effect is shown only in status 2, for a team marked isfight.
			if (fightEff != null) {
				fightEff.gameObject.SetActive(false);
				if (DataPort.guildFight.statusType == 2 && data != null) {
					fightEff.gameObject.SetActive(data.isfight);
				}
			}
			txtFightTip.transform.SetLocalScaleX(0);
			txtFight.transform.SetLocalScaleX(0.8f);
			// Without a button, the cell is display-only: it shows the team and its fight state
			// but makes none of the enable checks.
			if (btnFight == null) {
				txtNum.text = Language.Get(23237, new string[] { index.ToString() });

				txtFight.text = Language.Get(106) + data.fight;
				setPetIcon();
				// In status 2, a blood string of exactly 0,0,0 counts as a wiped-out team.
				if (DataPort.guildFight.statusType == 2) {
					//和敌方战斗
					if (data.blood.Equals("0,0,0")) {
						//队伍全死
						//燃料が尽きているので出撃できません。
						txtFight.text = Language.Get(23239);
					} else if (data.isfight) {
						//正在出击
						txtFightTip.transform.SetLocalScaleX(1);
						txtFight.transform.SetLocalScaleX(0);
						if (string.IsNullOrEmpty(data.fightname)) {
							//出撃中
							txtFightTip.text = Language.Get(23241);
						} else if (data.activeid > 0) {
							//第三人称
							//{0}が出撃中
							txtFightTip.text = Language.Get(23242,new string[] { data.fightname });
						} else {
							//第一人称
							//出撃中
							txtFightTip.text = Language.Get(23243, new string[] { data.fightname });
						}
					} else {
						txtFight.text = Language.Get(106) + data.fight;
					}
				}
				return;
			}

			btnFight.interactable = true;
			// The button is reset to enabled first, so each later check can only disable it.
			Func.SetGrey(btnFight.gameObject, false, true, true);

			var base_guild_fight = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1");

			txtNum.text = Language.Get(23237, new string[] { index.ToString() });
			// Row 1 of base_guild_fight sets a required user level per slot index; if the row is
			// missing, no level check is made.
			if (base_guild_fight != null && base_guild_fight.lv(index) > DataPort.user.data.lv) {
				btnFight.interactable = false;
				Func.SetGrey(btnFight.gameObject, true, true, true);
			}
			// This case returns after clearing the icons, so the later checks never touch a null
			// team.
			if (data == null||data.IsEmptyFormat) {
				for (int i = 0; i < iconS.Length; i++) {
					iconS[i].Clear();
				}
				txtFight.text = Language.Get(23236);
				btnFight.interactable = false;

				Func.SetGrey(btnFight.gameObject, true, true, true);
				return;
			}
			setPetIcon();

			if (DataPort.guildFight.statusType == 2) {//战斗阶段
				//和敌方战斗
				if (data.blood.Equals("0,0,0")) {
					//队伍全死
					//燃料が尽きているので出撃できません。
					txtFight.text = Language.Get(23239);
					btnFight.interactable = false;
					Func.SetGrey(btnFight.gameObject, true, true, true);
				} else if (data.isfight) {
					//正在出击
					txtFightTip.transform.SetLocalScaleX(1);
					txtFight.transform.SetLocalScaleX(0);
					if (string.IsNullOrEmpty(data.fightname)) {
						//出撃中
						txtFightTip.text = Language.Get(23241);
					} else if (data.activeid > 0) {
						//第三人称
						//{0}が出撃中
						txtFightTip.text = Language.Get(23242,new string[] { data.fightname });
					} else {
						//第一人称
						//出撃中
						txtFightTip.text = Language.Get(23243, new string[] { data.fightname });
					}
					btnFight.interactable = false;
					Func.SetGrey(btnFight.gameObject, true, true, true);
				} else {
					txtFight.text = Language.Get(106) + data.fight;
				}
			} else {
				txtFight.text = Language.Get(106) + data.fight;
			}
			// Even a ready team is disabled against an enemy that is all dead or has an empty
			// formation.
			if (enemyData != null && (enemyData.IsAllDie||enemyData.IsEmptyFormat)) {
				//全滅した相対している敵のチーム
				btnFight.interactable = false;
				Func.SetGrey(btnFight.gameObject, true, true, true);
			}	
		}
		/// <summary>
		/// ペットを表示
		/// </summary>
		private void setPetIcon() {
			if(data == null) {
				for (int i = 0; i < iconS.Length; i++) {
					iconS[i].Clear();
				}
				return;
			}
			// formation, blood, lv and grow are parallel comma lists by slot. For formation 12,0,7
			// and blood 100,0,50, slot 0 shows pet 12 at 100, slot 1 is cleared and slot 2 shows
			// pet 7 at 50. Each list, and iconS, needs at least as many entries as formation.
			pets = StringExtensions.ToArray(data.formation, ',');
			hps = StringExtensions.ToArray(data.blood, ',');
			string[] lv = StringExtensions.ToArray(data.lv, ',');
			string[] grow = StringExtensions.ToArray(data.grow, ',');
			for (int i = 0; i < pets.Length; i++) {
				if (!pets[i].Equals("0")) {
					iconS[i].setData(int.Parse(pets[i]), int.Parse(hps[i]),int.Parse(lv[i]),int.Parse(grow[i]));
				} else {
					iconS[i].Clear();
				}
			}
		}

		public void onClickFight() {
			if (enemyData == null || data == null) {
				return;
			}
			// The checks run in order: enemy wiped out, enemy already out, own team already out.
			// Each shows its own tip and sends nothing.
			if (enemyData.IsAllDie) {
				//对方阵型已经全灭
				DataPort.tip.ViewSys(Language.Get(23244), false);
				return;
			} else if (enemyData.isfight) {
				DataPort.tip.ViewSys(Language.Get(23245), false);
				return;
			} else if (data.isfight) {
				DataPort.tip.ViewSys(Language.Get(23246), false);
				return;
			}

			JsonData jsonData = new JsonData();
			jsonData["id"] = data.id;
			jsonData["enemyid"] = enemyData.id;
			SocketController.api("GuildFight.startFight", jsonData, (JsonData cbd) => {
				FightPlayerVO player = null;
				// Without players in the reply, only tip 31049 is shown and no fight starts.
				if (((IDictionary)cbd).Contains("players")) {
					player = new FightPlayerVO();
					player.SetData(cbd["players"], FightStartTypeEnum.Guild);
				}
				if(player == null) {
					DataPort.tip.ViewSys(Language.Get(31049), false);
					return;
				}
				DataPort.guildFight.GoToFight(data, enemyData, player);
			}, true);
		}

		/// <summary>
		/// 获取ID对应的血量
		/// </summary>
		/// <param name="_pet">阵型数组</param>
		/// <param name="_hps">阵型对应的血量数组</param>
		/// <param name="pid">_pet中的编号</param>
		private int getHP(string[] _pet, string[] _hps, int pid) {
			// Returns the HP of the first slot holding pet pid, or 0 when that pet is not in the
			// formation; every entry read must parse as an integer.
			for (int i = 0; i < _pet.Length; i++) {
				if (int.Parse(_pet[i]) == pid) {
					return int.Parse(_hps[i]);
				}
			}
			return 0;
		}
	}
}
