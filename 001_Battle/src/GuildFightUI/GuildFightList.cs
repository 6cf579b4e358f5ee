/*
 * Drives the guild-fight main screen. toOpen sends GuildFight.open, and openCB loads the reply
 * into DataPort.guildFight, fills the two guild header cells and switches by statusType to the
 * ready panel or, for 3, the result panel. A one-second repeating updataTime counts down to
 * showtime; once that has run out, it asks the server again at most every 90 seconds. Both panels
 * share one life bar, which compares how many teams on each side are not all dead.
 * GuildFightTopCell is the header cell for one guild.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using DB;
namespace GuildFightUI {
	/// <summary>
	/// guild顶部房间类型Cell.
	/// </summary>
	public class GuildFightTopCell : MonoBehaviour {
		[SerializeField]
		private Guild_IconCell img;
		[SerializeField]
		private Text txtName;
		[SerializeField]
		private Text txtInfo;

		public User_guild data;
		public bool isAwake = true;
		/// <summary>
		/// Calls to setData before Start only store the guild. Start draws it once and clears
		/// isAwake, so later setData calls redraw at once.
		/// </summary>
		private void Start() {
			updataUI();
			isAwake = false;
		}

		public void setData(User_guild _data) {
			data = _data;
			if (!isAwake) {
				updataUI();
			}
		}

		private void updataUI() {
			if (data == null) {
				return;
			}
			txtName.text = data.name;
			txtInfo.text = Language.Get(47) + data.lv;
			img.setData(data.iconid);
		}
	}
}
public class GuildFightList : MonoBehaviour {
	[SerializeField]
	private TextMeshProUGUI txtFightNum;
	[SerializeField]
	private Text txtReadyTime;

	[SerializeField]
	private GuildFightUI.GuildFightTopCell topCellMy, topCellEnemy;//双方展示的信息CELL
	[SerializeField]
	private Transform SlideBlue, SlideRed;
	[SerializeField]
	private TextMeshProUGUI txtBlue, txtRed;

	[SerializeField]
	private GuildFightUI.GuildFightPanelReady panelReady;
	[SerializeField]
	private GuildFightUI.GuildFightPanelEnd panelEnd;

	public static GuildFightList instance;

	private User_guild enemyGuild;
	private User_guild_fight fightInfo;

	private int currTime = 0;

	/// <summary>
	/// 显示时间
	/// -1不会开始
	/// </summary>
	public int showtime = -1;
	private string timeTitle = string.Empty;

	private bool isMyWin = false;

	private List<JsonData> listIconMy, listIconEnemy;

	[SerializeField]
	private GameObject fightTip;
	/// <summary>
	/// Server time of the last retry made by timeOverToApi, used to space retries apart.
	/// </summary>
	private int serverTime;
	private void Awake() {
		txtFightNum.text = string.Empty;
		instance = this;
		topCellEnemy.transform.SetLocalScaleX(0);
		topCellMy.transform.SetLocalScaleX(0);
		panelReady.transform.SetLocalScaleX(0);
		panelEnd.transform.SetLocalScaleX(0);

		// Below the guild's opening level, the screen shows a tip and destroys itself without
		// asking the server; otherwise the open request is sent right away.
		if(DataPort.guild.userGuild.lv < DataPort.guildFight.openLv) {
			DataPort.tip.ViewSys(Language.Get(23219, new string[] { DataPort.guildFight.openLv.ToString() }));
			Destroy(this.gameObject);
		}else
			toOpen();
	}

	private void Start() {
		// updataTime runs at once and then every second until CancelInvoke in OnDestroy.
		InvokeRepeating("updataTime", 0, 1);
		DataPort.guildFight.onValueChangedRadio += updataReadyUI;
	}

	/// <summary>
	/// 打开请求
	/// </summary>
	public void toOpen() {
		JsonData jsonData = new JsonData();
		SocketController.api("GuildFight.open", jsonData, openCB, true);
	}

	/// <summary>
	/// Lets at most one retry through per 90 seconds of server time: for example, a retry at 1000
	/// blocks further ones until 1090.
	/// </summary>
	private void timeOverToApi() {
		//超时1:30秒后，再次请求
		if (Singleton.Instance.curServerTime - serverTime < 90)
			return;
		serverTime = Singleton.Instance.curServerTime;
		toOpen();
	}

	private void openCB(JsonData obj) {
		if (obj == null)
			return;		
		DataPort.guildFight.ClearData();
		IDictionary dic = obj;
		/* 所有用户都能获取的数据 */
		if (dic.Contains("showtime")) {
			// showtime, fightInfo and enemyGuild keep their values from an earlier reply when a
			// later reply leaves those keys out.
			showtime = int.Parse(obj["showtime"].ToString());
		}
		if (dic.Contains("user_guild_fight")) {
			fightInfo = new User_guild_fight(obj["user_guild_fight"]);
		}
		if (dic.Contains("enemyguild")) {
			enemyGuild = new User_guild(obj["enemyguild"]);
		}
		/* end */			
		topCellEnemy.transform.SetLocalScaleX(1);
		topCellMy.transform.SetLocalScaleX(1);
		if (enemyGuild != null)
			topCellEnemy.setData(enemyGuild);
		topCellMy.setData(DataPort.guild.userGuild);
		/*加载完毕 刷新时间*/
		DataPort.guildFight.LoadUserData(obj);//加载入数据层

		fightTip.SetActive(false);//隐藏重连提示
		// statusType is read only after LoadUserData has taken the reply. Statuses 1 and 2 give
		// the ready panel with their own countdown title, any other value but 3 gives it with the
		// previous title, and 3 gives the result panel.
		if (DataPort.guildFight.statusType != 3) {
			if (DataPort.guildFight.statusType == 1) {
				timeTitle = Language.Get(23220);
			} else if (DataPort.guildFight.statusType == 2) {
				timeTitle = Language.Get(23221);
			}
			panelReady.gameObject.SetActive(true);
			updataReadyUI();
			panelEnd.Clear();
			tipFight();

			if (GuildFightMyTeam.instance) {
				GuildFightMyTeam.instance.updataUI();
			}

			// During status 2, a member whose isgf flag is false gets the reconnect tip;
			// OnClickFightTip sends GuildFight.refresh and hides it.
			if (DataPort.guildFight.statusType == 2 && !DataPort.guild.GetMyMember().isgf) {
				//显示重连提示
				fightTip.SetActive(true);
			}
		} else {
			//战斗结束
			panelEnd.gameObject.SetActive(true);
			if (GuildFightToFight.instances) {
				GuildFightToFight.instances.OnClickClose();
			}
			if (GuildFightMyTeam.instance) {
				GuildFightMyTeam.instance.onClickClose();
			}
			timeTitle = Language.Get(23222);
			if(dic.Contains("win")){
				// A win value of 1 marks the user's guild as winner; any other value sets false,
				// and a missing key leaves isMyWin as it was.
				isMyWin = int.Parse(obj["win"].ToString()) == 1 ? true : false;
			}
			if (dic.Contains("myuserlist")) {
				listIconMy = new List<JsonData>();
				JsonData tempData = obj["myuserlist"];
				for (int i = 0; i < tempData.Count; i++) {
					listIconMy.Add(tempData[i]);
				}
			}
			if (dic.Contains("enemyuserlist")) {
				listIconEnemy = new List<JsonData>();
				JsonData tempData = obj["enemyuserlist"];
				for (int i = 0; i < tempData.Count; i++) {
					listIconEnemy.Add(tempData[i]);
				}
			}
			updataEndUI();
			panelReady.Clear();
		}
	}

	/// <summary>
	/// 更新红点标记
	/// </summary>
	private void UpdateRedMessage() {
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle");
		DataPort.redMessage.UpdateMessageByName("guild/game");
		DataPort.redMessage.UpdateMessageByName("guild");
	}

	/// <summary>
	/// guild战斗中状态下
	/// 自己是否有人正在出击
	/// 检查那个人正在出击并提示
	/// </summary>
	public void tipFight() {
		if (DataPort.guildFight.statusType != 2)
			return;
		// Only entries 0 and 1 are used. The id of entry 0 is sent, and both go to GoToFight in
		// the same order as the team cell's own team and enemy.
		List<User_guild_fight_team> _list = DataPort.guildFight.AgainFight();
		if (_list != null) {
			// A team already marked isfight whose start time has passed only offers unlocking, and
			// both answers send type 0. Otherwise, yes sends type 1 and starts the fight when
			// players come back, while no sends type 0.
			if(_list[0].isfight && ((_list[0].starttime - Singleton.Instance.curServerTime) <= 0)) {
				System.Action ev = () => {
					unlockFight(_list[0].id);
				};
				//是否解开编队锁住状态，以进行其他编队的操作；
				DataPort.tip.ViewAnswer(Language.Get(23223),ev,ev);
			}else {
				System.Action yesClick = () => {
					JsonData jsonData = new JsonData();
					jsonData["id"] = _list[0].id;
					jsonData["type"] = 1;
					SocketController.api("GuildFight.ask", jsonData, (JsonData cbd) => {
						FightPlayerVO player = null;
						if (((IDictionary)cbd).Contains("players")) {
							player = new FightPlayerVO();
							player.SetData(cbd["players"], FightStartTypeEnum.Guild);
						}
						if(player == null) {
							DataPort.tip.ViewSys(Language.Get(31049), false);
							return;
						}
						DataPort.guildFight.GoToFight( _list[0], _list[1], player);
					}, true);

				};
				System.Action noClick = () => {
					unlockFight(_list[0].id);
				};

				DataPort.tip.ViewAnswer(Language.Get(23224),yesClick,noClick);
			}
		}
	}

	/// <summary>
	/// Sends GuildFight.ask with type 0 for the given team id and ignores the reply.
	/// </summary>
	private void unlockFight(int myid) {
		JsonData jsonData = new JsonData();
		jsonData["id"] = myid;
		jsonData["type"] = 0;
		SocketController.api("GuildFight.ask", jsonData, (JsonData cbd) => {

		}, true);
	}

	private void updataTime() {
		if(showtime != -1) {
			// Example: showtime 1000 and server time 940 show 60 seconds left. At -1 and -2 the
			// text is left as it was, and from -3 on each tick shows 00:00:00 and runs the retry
			// check.
			currTime = showtime - Singleton.Instance.curServerTime;
			if (currTime >= 0) {
				txtReadyTime.text = timeTitle + Func.dateFormat("xx:xx:xx", currTime);
			} else if (currTime < -2) {
				timeOverToApi();
				txtReadyTime.text = timeTitle + "00:00:00";
			}
		}else {
			txtReadyTime.text = string.Empty;
		}
	}

	private void updataReadyUI() {
		panelEnd.transform.SetLocalScaleX(0);
		panelReady.transform.SetLocalScaleX(1);
		List<User_guild_fight_team> listMyTeam, listEnemyTeam;
		listMyTeam = DataPort.guildFight.ListMyTeam;
		listEnemyTeam = DataPort.guildFight.ListEnemyTeam;
		int sillMyLife = getLife(listMyTeam);		
		int sillEnemyLife = getLife(listEnemyTeam);
		txtBlue.text = sillMyLife.ToString();
		txtRed.text = sillEnemyLife.ToString();
		// n is the number of teams still alive on both sides. With 3 own and 1 enemy, the bars get
		// 0.75 and 0.25; with none alive, n becomes 1, so both bars are 0 instead of dividing by
		// zero.
		float n = sillMyLife + sillEnemyLife;
		if (n == 0) {
			n = 1;
		}
		float mySill = (float)sillMyLife / n;
		float enemySill = (float)sillEnemyLife / n;

		SlideBlue.SetLocalScaleX(mySill);
		SlideRed.SetLocalScaleX(enemySill);
		panelReady.setData(listMyTeam, listEnemyTeam);
		if (fightInfo != null) {
			txtFightNum.text = Language.Get(23218,new string[] { fightInfo.season.ToString(),fightInfo.num.ToString()});
		}
		//准备页面数据加载成功后 刷新红点数据
		UpdateRedMessage();
	}
	/// <summary>
	/// Uses the same life bar and fight number as updataReadyUI, but fills the result panel with
	/// the member lists, the win flag and the icon lists collected in openCB.
	/// </summary>
	private void updataEndUI() {
		panelEnd.transform.SetLocalScaleX(1);
		panelReady.transform.SetLocalScaleX(0);
		List<User_guild_member> listMyUser, listEnemyUser;
		listMyUser = DataPort.guildFight.ListMyMenber;
		listEnemyUser = DataPort.guildFight.ListEnemyMenber;
		List<User_guild_fight_team> listMyTeam, listEnemyTeam;
		listMyTeam = DataPort.guildFight.ListMyTeam;
		listEnemyTeam = DataPort.guildFight.ListEnemyTeam;
		int sillMyLife = getLife(listMyTeam);
		int sillEnemyLife = getLife(listEnemyTeam);
		txtBlue.text = sillMyLife.ToString();
		txtRed.text = sillEnemyLife.ToString();
		float n = sillMyLife + sillEnemyLife;
		if (n == 0) {
			n = 1;
		}
		float mySill = (float)sillMyLife / n;
		float enemySill = (float)sillEnemyLife / n;

		SlideBlue.SetLocalScaleX(mySill);
		SlideRed.SetLocalScaleX(enemySill);
		panelEnd.setData(listMyUser, listEnemyUser, isMyWin, listIconMy, listIconEnemy);

		if (fightInfo != null) {
			txtFightNum.text = Language.Get(23218, new string[] { fightInfo.season.ToString(), fightInfo.num.ToString() });
		}

		//结算刷新红点
		UpdateRedMessage();
	}

	/// <summary>
	/// 在指定的编队中，存在的编队数
	/// </summary>
	/// <returns>The life.</returns>
	public int getLife(List<User_guild_fight_team> _list) {
		// Counts the teams whose IsAllDie is false; an empty list gives 0.
		int sill = 0;
		for (int i = 0; i < _list.Count; i++) {
			if (!_list[i].IsAllDie) {
				sill++;
			}
		}
		return sill;
	}

	public void onClickHelp() {
		DataPort.tip.ViewExplain(17);
	}
	public void onClickClose() {
		MainController.CloseUI("GuildFightList");
	}

	public void OnClickFightTip() {
		JsonData jsonData = new JsonData();
		SocketController.api("GuildFight.refresh", jsonData, (JsonData cbd) => {
			fightTip.SetActive(false);
		}, true);
	}

	private void OnDestroy() {
		instance = null;
		DataPort.guildFight.onValueChangedRadio -= updataReadyUI;
		CancelInvoke();
	}
}

public class GuildFightListShow : MonoBehaviour {
	[SerializeField]
	private GuildFightUI.GuildFightTopCell topcell;
	[SerializeField]
	private GuildFightUI.GuildFightMenberShowCell cellRes;

	private void Start() {

	}

	public void onClickMyGood() {

	}
	public void onClickRank() {

	}

	public void OnClickClose() {

	}
}
