/*
 * Top panel for a monster copy chapter. It shows the free-refresh count or spar price, the copy
 * title coloured by type, the chapter's award monsters or a locked hint, and a VIP/team tip, and
 * it labels the fight button as sweep or fight. setData before Start only stores the data; Start
 * does the first draw, and later setData calls redraw. Fighting sends "Monster.raidsCopy" when the
 * VIP and group statuses meet the copy type's threshold, and otherwise "Monster.startFight", which
 * then loads the battle. Refresh confirms rare award monsters and checks spar first, and it shares
 * MonsterCardMain's isRefresh flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DB;
using M;
using LitJson;

public class MonsterPanelTopCell : MonoBehaviour {
	#region 组件
	[SerializeField] private CellItemList list;
	[SerializeField] private Text txt_noTip;  //没开放怪物库时的提示

	[SerializeField] private Text txt_title;
	[SerializeField] private GameObject titleEff;
	[SerializeField] private Text txt_vipTip;
	[SerializeField] private GameObject txtBG;

	[SerializeField] private GameObject refreshSprCont;
	[SerializeField] private Text txt_refreshSpar;
	[SerializeField] private Text txt_refreshFree;

	[SerializeField] private GameObject objContCells;
	[SerializeField] private TMPro.TextMeshProUGUI txt_fight;
	#endregion
	
	private int statusVipBtn = 0; //VIP达到要求  0没达到 1可免费      2减半免费      3全免费
	private int statusGroupBtn = 0;  //是否达到组队要求
	private Base_monster_copy baseData;
	private string fightTitle = string.Empty;
	/// <summary>
	/// Stays true until Start runs, so setData calls before that only store the data.
	/// </summary>
	private bool isAwake = true;
	private string[] monsterAwardArr;
	private int currTime;
	#region 初始化
	void Start() {
		titleEff.gameObject.SetActive(false);
		if(isAwake) {
			updataUI();
		}
		isAwake = false;
	}

	public void setData(Base_monster_copy bd) {
		baseData = bd;
		if(isAwake) return;
		updataUI();
	}
	#endregion

	#region 界面数据
	void updataUI() {
		list .newObjCB = newCellFunc;
		list .OnClickCell = OnClickCell;

		// isRefresh, set true by refresh or fight, selects -1; otherwise -2 is used. The flag is
		// consumed here.
		list .reloadType = MonsterCardMain.instances.isRefresh ? -1 : -2;    //使动画显示进度条。
		MonsterCardMain.instances.isRefresh = false;

		// Free refreshes left are refreshMonster minus refreshNum, so 5 and 2 show "3/5". Once
		// none are left, the spar price is shown, and toJavaRefresh reads that visibility to
		// decide whether to check spar.
		txt_refreshFree.text = Language.Get(26031) + (DataPort.BaseInit .refreshMonster - DataPort.monsterC.userInfo.refreshNum) + "/" + DataPort.BaseInit .refreshMonster;
		if(DataPort.monsterC.userInfo.refreshNum >= DataPort.BaseInit .refreshMonster) {
			txt_refreshFree .gameObject.SetActive(false);
			refreshSprCont.gameObject.SetActive(true);
		}else{
			txt_refreshFree.gameObject.SetActive(true);
			refreshSprCont.gameObject.SetActive(false);
		}
		// The price is the second ':' field of monsterRefPrice.
		txt_refreshSpar.text = "X" + DataPort.BaseInit .monsterRefPrice.ToArray (':',true)[1];


		// Without a copy only the not-open hint is shown; the refresh texts above are still
		// updated.
		if (baseData == null) {
			objContCells.gameObject.SetActive (false);
			txt_noTip.gameObject.SetActive (true);
			txt_noTip.text = Language.Get (26032);
			return;
		}

		// Type 2 uses 26034 in yellow, type 3 uses 26035 in red, and any other type uses 26033 in
		// green. fightTitle keeps the plain text for the battle name.
		fightTitle = Language.Get (26033);
		string coloredFightTitle = "<color=#9dff55>" + Language.Get (26033) + "</color>";
		if(baseData.type == 2) {
			fightTitle = Language.Get (26034);
			coloredFightTitle = "<color=#ffeb8d>" + Language.Get (26034) + "</color>";
		}else if(baseData.type == 3) {
			fightTitle = Language.Get (26035);
			coloredFightTitle = "<color=#ff8282>" + Language.Get (26035) + "</color>";
		}
		fightTitle = baseData.name + " " + fightTitle;

		txt_title.text = baseData.name + " " + coloredFightTitle;
		
		User_copy userCopyData = DataPort.copy .getLastCopy (Base_copy.TYPE_MAIN);   //主线
		monsterAwardArr = null;
		// Awards are shown when this chapter comes before the player's latest main-line chapter,
		// or when the latest copy has no next pass and is passed. Each award id becomes
		// "mo_<id>:0".
		if(baseData.part < userCopyData.chapter || (userCopyData.baseData .nextPass == 0 && userCopyData.isPass == 1)) {   //奖励信息
			objContCells.gameObject.SetActive (true);
			txt_noTip.gameObject.SetActive (false);
			User_monster_copy data = DataPort.monsterC .GetCopyBuyChapter (baseData .part);
			if(data != null) {
				monsterAwardArr = data.award ;
				List<string> ls = new List<string>();
				for(int i = 0; i < data.award.Length; i++) {
					ls.Add ("mo_" + data.award [i] + ":0");
				}
				list .setData (ls.ToArray());
			}
		}else {
			Base_copy bd = DBManager.I.DBH.GetBaseData <Base_copy>(userCopyData.baseData .nextPass);
			// The locked hint appears when the next pass lies in the current chapter, or in a
			// later one while the current copy is unpassed. Otherwise the panel is left as it was.
			if(bd != null && (bd.part == userCopyData.chapter || (bd.part > userCopyData.chapter && userCopyData.isPass == 0))) {      //未开放
				objContCells.gameObject.SetActive (false);
				txt_noTip.gameObject.SetActive (true);
				Base_copy currCopyName = DBManager.I.DBH.SelectFirstDB <Base_copy>("base_copy" ,"type=1 and pass=1 and part=" + userCopyData .chapter);
				txt_noTip.text = Language.Get (26036 , new string[]{currCopyName.chapterName}) + "\n" + Language.Get (26037);
			}
		}

		// Reset before recomputing, since both helpers only raise these values.
		statusVipBtn = 0;
		statusGroupBtn = 0;
		txt_fight.text = Language.Get (30);
		setGroupFightBtn();
		setVIPFightBtn();
		// Sweep thresholds by type: type 1 needs group status 1 or more; type 2 needs group 2, or
		// VIP 2 with any group status; type 3 needs group 3, or VIP 3 with any group status. These
		// match onClickFight.
		if(baseData.type== 1) {
			if((statusVipBtn > 0 && statusGroupBtn > 0) || (statusGroupBtn > 0)) {
				txt_fight.text = Language.Get (26038);
				return;
			}
		}
		if(baseData .type == 2) {
			if((statusVipBtn >= 2 && statusGroupBtn > 0) || (statusGroupBtn >= 2)) {
				txt_fight.text = Language.Get (26038);
				return;
			}
		}
		if(baseData.type == 3) {
			if((statusVipBtn >= 3 && statusGroupBtn > 0) || (statusGroupBtn >= 3)) {
				txt_fight.text = Language.Get (26038);
				return;
			}
		}
	}

	void OnDisable() {
		titleEff.gameObject.SetActive(false);
	}
	/// <summary>
	/// VIP是否达到 一键战斗
	/// </summary>
	void setVIPFightBtn() {
		// The highest of "3", "2" and "1" in the VIP level's raidsMonster list wins; with none of
		// them the status stays 0.
		Base_vip basedata = DataPort.vip.SelectFirstBase (DataPort.user .data .vip);
		if(basedata.raidsMonster != null && !basedata.raidsMonster.Equals (string.Empty)) {
			string[] ls = basedata.raidsMonster.ToArray();
			if(ls.Contains ("3")) {
				statusVipBtn = 3;
			}else if(ls.Contains ("2")) {
				statusVipBtn = 2;
			}else if(ls.Contains ("1")) {
				statusVipBtn = 1;
			}
		}
	}

	/// <summary>
	/// 组队情况 战斗限制
	/// </summary>
	void setGroupFightBtn() {
		if(baseData == null) return;

		string str = string.Empty;
		// Rows come in ascending groupNum order. Every row whose groupNum the player's group count
		// reaches sets statusGroupBtn to its best raid level, so the last reached row decides. For
		// example, with rows at 3 and 6 and a count of 4, only the first row counts.
		int[] copyGroupNumArr = DataPort.monsterC.GetGroupNumBuyChapter (baseData.part);
		List<Base_monster_copy_pro> today_prolist = DBManager.I.DBH.SelectDB <Base_monster_copy_pro>("base_monster_copy_pro" ,"groupNum>0 and chapter=" + baseData.part + " ORDER BY groupNum");
		for(int i = 0; i < today_prolist.Count; i++) {
			string[] ls = today_prolist[i].openRaids .ToArray ();
			if (copyGroupNumArr[0] >= today_prolist [i].groupNum ) {
				if(ls.Contains ("3")) {
					statusGroupBtn = 3;
				}else if(ls.Contains ("2")) {
					statusGroupBtn = 2;
				}else if(ls.Contains ("1")) {
					statusGroupBtn = 1;
				}
			}
			// For the first row, the tip gives the required group count if it is not yet reached
			// and the row opens "1". For later rows, a count between the previous and this row's
			// groupNum shows the VIP level unlocking this row's best raid, and a count at or past
			// this row names the level for "3". Later rows overwrite earlier tips.
			if(i == 0) {
				if(copyGroupNumArr[0] < today_prolist [i].groupNum && ls.Contains ("1")) {
					str = Language.Get (26039 ,new string[]{today_prolist [i].groupNum .ToString ()}, '?');
				}
			}else {
				if(copyGroupNumArr[0] >= today_prolist[i-1].groupNum && copyGroupNumArr[0] < today_prolist[i].groupNum) {
					if(ls.Contains ("3")) {
						Base_vip vipdata = haseVipOpen("3");
						str = "<color=#FFF36E>" + Language.Get (26040 , new string[]{vipdata.lv .ToString()}) + "</color>" + Language.Get (26043);
					}else {
						if(ls.Contains ("2")) {
							Base_vip vipdata = haseVipOpen("2");
							// When the player's VIP already reaches the level for "2", the tip
							// points to the level for "3" instead.
							if(DataPort.user .data .vip >= vipdata.lv) {
								vipdata = haseVipOpen("3");
								str = "<color=#FFF36E>" + Language.Get (26040 , new string[]{vipdata.lv .ToString()}) + "</color>" + Language.Get (26043);
							}else {
								str = "<color=#FFF36E>" + Language.Get (26040 , new string[]{vipdata.lv .ToString()}) + "</color>" + Language.Get (26042);
							}
						}else if(ls.Contains ("1")) {
							Base_vip vipdata = haseVipOpen("1");
							str = "<color=#FFF36E>" + Language.Get (26040 , new string[]{vipdata.lv .ToString()}) + "</color>" + Language.Get (26041);
						}
					}
				}else if(copyGroupNumArr[0] >= today_prolist [i].groupNum ) {
					Base_vip vipdata = haseVipOpen("3");
					str = "<color=#FFF36E>" + Language.Get (26040 , new string[]{vipdata.lv .ToString()}) + "</color>" + Language.Get (26043);
				}
			}
		}
		txt_vipTip.text = str;
		// The tip background is visible only when there is tip text.
		txtBG .gameObject .SetActive (!str.Equals(string.Empty));
	}

	/// <summary>
	/// Returns the first VIP entry in ListBase whose raidsMonster lists str. If none does, "3"
	/// falls back to "2" and then "1", "2" falls back to "1", and "1" returns null.
	/// </summary>
	Base_vip haseVipOpen(string str) {
		List<Base_vip> ls = DataPort.vip.ListBase;
		for(int i = 0; i < ls.Count; i++) {
			string[] raidsMonster = ls[i].raidsMonster.ToArray();
			if(raidsMonster.Contains (str)) {
				return ls[i];
			}
		}
		Base_vip vipData = null;
		if(str.Equals ("3")) {
			vipData = haseVipOpen ("2");
		}
		if(vipData == null && !str.Equals ("1")) {
			vipData = haseVipOpen ("1");
		}
		return vipData;
	}
	#endregion

	#region 点击事件
	void OnClickCell(CommonCell obj){    //点击详情
		MainController.OpenUI ("MonsterInfo", MainController.ContainerFrontTop, obj.Data.originData);
	}

	void newCellFunc(GameObject arg1, CommonCell arg2, int arg3) {
		Transform trans = arg1.transform.Find ("contParent");
		arg2.transform.SetParent (trans,false);

		Transform trans2 = arg1.transform.Find ("label");
		// The label is shown when IsAdequate is false for the cell's monster.
		if(DataPort.monsterC.IsAdequate (arg2.Data .baseId)) {
			trans2.gameObject.SetActive (false);
		}else{
			trans2.gameObject.SetActive (true);
		}
	}

	public void onClickRefresh() {
		// Before refreshing, the first award monster with quality 4 or more that is not adequate
		// triggers a confirm, whose accept runs toJavaRefresh. With no awards the refresh is sent
		// directly.
		if(monsterAwardArr != null) {
			int mid = 0;
			for(int i = 0; i < monsterAwardArr.Length; i++) {
				mid = int.Parse (monsterAwardArr [i ]);
				Base_monster bm = DataPort.monsterC .listBaseMonster .Find (p=>p.id == mid);
				if(bm.quality >= 4 && !DataPort.monsterC.IsAdequate (mid)) {
					DataPort.tip.ViewAnswerGo (Language.Get (26044 ,new string[]{bm.name}), Language.Get (27), toJavaRefresh);
					return;
				}
			}
		}
		toJavaRefresh ();
	}

	void toJavaRefresh() {
		JsonData jd = new JsonData();
		jd["chapter"] = (JsonData) baseData.part;     //章节
		// Spar is checked only when free refreshes are used up; too little spar offers the Charge
		// screen instead.
		if(refreshSprCont.activeSelf) {
			if(DataPort.user.data.spar < int.Parse (DataPort.BaseInit .monsterRefPrice.ToArray (':',true)[1])) {
				DataPort.tip .ViewAnswerGo (Language.Get(8), Language.Get(4), () => {
					MainController.OpenUI ("Charge", null, null, false);
				});
				return;
			}
		}
		// Shares currTime with onClickFight, so refresh and fight are throttled together.
		if(Singleton.Instance.curServerTime - currTime < 1) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		MonsterCardMain.instances.isRefresh = true;
		SocketController.api("Monster.refreshCopy", jd, cb);
	}

	void cb(JsonData jobj) {
		// Turned off and on to restart the title effect.
		titleEff.gameObject.SetActive(false);
		titleEff.gameObject.SetActive(true);
	}

	public void onClickFight() {     //战斗
		if(baseData == null) return;
		// With no copy attempts left, only a tip is shown.
		if(DataPort.monsterC .userInfo .copyNum < 1) {
			DataPort.tip .ViewSys (Language.Get (26045), false);
			return;
		}
		if(Singleton.Instance.curServerTime - currTime < 1) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		JsonData jd = new JsonData();
		jd["cid"] = (JsonData) baseData.id;
		MonsterCardMain.instances.isRefresh = true;

		if (baseData.type == 1) {
			if ((statusVipBtn > 0 && statusGroupBtn > 0) || (statusGroupBtn > 0)) {
				SocketController.api ("Monster.raidsCopy", jd, cbRaids);		 //自动扫荡完成
				return;
			}
		}

		if (baseData.type == 2) {
			if ((statusVipBtn >= 2 && statusGroupBtn > 0) || (statusGroupBtn >= 2)) {
				SocketController.api ("Monster.raidsCopy", jd, cbRaids);		 //自动扫荡完成
				return;
			}
		}

		if (baseData.type == 3) {
			if ((statusVipBtn >= 3 && statusGroupBtn > 0) || (statusGroupBtn >= 3)) {
				SocketController.api ("Monster.raidsCopy", jd, cbRaids);		 //自动扫荡完成
				return;
			}
		}
		SocketController.api("Monster.startFight", jd, cbFight);		 //战斗
	}

	void cbRaids(JsonData obj) {
		if(((IDictionary)obj).Contains ("addWards")) {
			TipMonsterAward.Show (obj["addWards"].ToString ());
		}
	}

	void cbFight(JsonData obj) {
		// Reset on the reply too, so the next fight click is throttled from this moment.
		currTime = Singleton.Instance.curServerTime;   //防止不断发战斗请求
		FightStartMonster startInfo = new FightStartMonster();
		startInfo.scene = baseData.scene;
		startInfo.enemyFight = baseData.fightAdvice;
		startInfo.cid = baseData.id;
		startInfo.part = baseData.part;
		startInfo.ratio = JsonMapper.ToObject (baseData .ratio);
		startInfo.fightData = DBManager.I.DBH.SelectFirstDB <Base_fight>("base_fight" ,"id=" + baseData.fightID);
		startInfo.pets = DataPort.pet .GetUserPetsInPosition(FormationType.NORMAL);
		startInfo.rid = -1;
		startInfo.name = fightTitle;
		startInfo.defalutBgm = "Bgm1";
		startInfo.SetLastPassMission(new string[]{"0", "0", "0"});
		startInfo.listStarMission = FightMission.starMissionOnly;
		// The first battle loads the scene; later ones reuse it through ReFight.
		if(!GameInfo.isLoadFight) GameInfo.LoadBattleScene(startInfo);
		else GameInfo.ReFight(startInfo);
	}
	#endregion

}
