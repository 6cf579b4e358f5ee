/*
 * Pairs one enemy team against the user's own teams before one of them is sent out. The enemy team
 * comes from the view pipeline in onBeforEnter. updataUI puts it in cellEnemy and gives each
 * own-team cell the team with teamid index+1 together with that enemy. Whenever guild-fight data
 * changes, onChang reloads the enemy team by id and redraws.
 */
using UnityEngine;

/// <summary>
/// Guild fight to fight.
/// guild战斗阵线  与敌方出击窗体;
/// </summary>
public class GuildFightToFight : MonoBehaviour {
	[SerializeField]
	private GuildFightUI.GuildFightToFightCell cellEnemy;
	[SerializeField]
	private GuildFightUI.GuildFightToFightCell[] cells;

	private User_guild_fight_team data;

	public static GuildFightToFight instances;

	private void Start() {
		instances = this;
		DataPort.guildFight.onValueChangedRadio += onChang;
	}

	void onChang() {
		if (data == null)
			return;
		// Nothing is redrawn until an enemy team is set, and a lookup that finds no team keeps the
		// old data.
		User_guild_fight_team _team = DataPort.guildFight.GetTeamBuyID(false, data.id);
		if (_team != null) {
			data = _team;
			updataUI();
		}
	}

	public void onBeforEnter() {
		object _obj = UIViewPipeline.Get("GuildFightToFight");
		if (_obj == null) {
			return;
		}

		if (_obj.GetType() == typeof(User_guild_fight_team)) {
			data = _obj as User_guild_fight_team;
		}
		updataUI();
	}

	private void updataUI() {
		if(data != null) {
			cellEnemy.setData(data, data.teamid, null);//将自己与对面的队伍发送到战斗准备页面中,对面的队伍暂无用;
		}
		var list = DataPort.guildFight.GetMyTeams();
		if (list != null && list.Count > 0) {
			list.Sort(sortList);
		}

		bool isHad = false;
		for (int i = 0; i < cells.Length; i++) {
			isHad = false;
			for (int j = 0; j < list.Count; j++) {
				if (i+1 == list[j].teamid) {
					// The enemy is passed along so each cell can check it before starting a fight.
					cells[i].setData(list[j], i + 1,data);
					isHad = true;
				}
			}
			if (!isHad) {
				cells[i].setData(null, i + 1,null);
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

	public void OnClickClose() {
		MainController.CloseUI("GuildFightToFight");
	}

	public void OnDestroy() {
		DataPort.guildFight.onValueChangedRadio -= onChang;
		instances = null;
	}
}
