/*
 * Lists the current user's own teams on the fight line, one cell per team number. It redraws
 * whenever the guild-fight data raises onValueChangedRadio, which is subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Guild fight my team.
/// 我自己阵线上的队伍列表;
/// </summary>
public class GuildFightMyTeam : MonoBehaviour {
	[SerializeField]
	private GuildFightUI.GuildFightTeamCell[] cells;

	public static GuildFightMyTeam instance;

	private string[] hps;
	void Start() {
		instance = this;
		updataUI();
		DataPort.guildFight.onValueChangedRadio += updataUI;
	}

	public void updataUI() {
		//遍历个体，并为它适配队伍编号;
		var list = DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
		if (list != null && list.Count > 0) {
			list.Sort(sortList);
		}

		bool isHad = false;
		for (int i = 0; i < cells.Length; i++) {
			isHad = false;
			for (int j = 0; j < list.Count; j++) {
				// Cell i shows the team whose teamid is i+1, or is set empty when none matches; if
				// two teams share a teamid, the last one scanned stays shown.
				if (i + 1 == list[j].teamid) {
					cells[i].setData(list[j], i + 1);
					isHad = true;
				}
			}
			if (!isHad) {
				cells[i].setData(null, i + 1);
			}
		}
	}

	private int sortList(User_guild_fight_team a, User_guild_fight_team b) {
		if (a.teamid < b.teamid) {
			return -1;
		} else if (a.teamid > b.teamid) {
			return 1;
		} else {
			return 0;
		}
	}

	public void onClickClose() {
		MainController.CloseUI("GuildFightMyTeam");
	}

	private void OnDestroy() {
		instance = null;
		DataPort.guildFight.onValueChangedRadio -= updataUI;
	}
}
