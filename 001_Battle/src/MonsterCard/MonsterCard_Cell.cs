/*
 * Shows one monster group row and lets the player upgrade it. setData stores the group and redraws
 * it. UpdataUI turns statusBtn into the button's label and grey or enabled state and fills the two
 * property texts. It then refills the monster list, and cellfunc writes each monster's
 * owned/required count on its cell. onClickLvUp sends "Monster.upGroup", accepting at most one
 * click per server second, and cb shows a success tip built from the button text captured at click
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace MonsterCard {
	public class MonsterCard_Cell : MonoBehaviour {
		#region UI
		[SerializeField] private Text txt_currProperty;    //当前属性
		[SerializeField] private Text txt_nextProperty;    //下阶属性
		[SerializeField] private CellItemList listCell;    
		[SerializeField] private Button btn_activ;			//激活
		[SerializeField] private TMPro.TextMeshProUGUI txt_btn;
		[SerializeField] private GameObject finsh;			//完成
		#endregion

		MonsterGroup_VO data;
		private int currTime;
		private string tipString;

		#region 初始化
		void Start() {
		}

		public void setData(MonsterGroup_VO _data)
		{
			data = _data;
			UpdataUI();
		}

		public MonsterGroup_VO getVo()
		{
			return data;
		}

		#endregion

		#region
		public void UpdataUI()
		{
			// Reset on every redraw, so a row that was last drawn with status 4 gets its button
			// back.
			btn_activ.gameObject.SetActive(true);
			finsh.gameObject.SetActive(false);
			// statusBtn is read once per branch. Statuses 0 and 1 grey out and disable the button,
			// 2 and 3 restore and enable it, and 4 swaps it for the finish marker. Any other value
			// leaves the label as it was.
			if(data.statusBtn() == 0) {        //不能升级 (怪物数量不足)
				txt_btn.text = Language.Get(26009);
				Func.SetGrey(btn_activ.gameObject,true,true,true);
				btn_activ.enabled = false;
			}else if(data.statusBtn() == 1) {        //不能升级 (侍魂数量不足)
				txt_btn.text = Language.Get(33);
				Func.SetGrey(btn_activ.gameObject,true,true,true);
				btn_activ.enabled = false;
			}else if(data.statusBtn() == 2) {        //可以升级 (怪物数量不足)
				txt_btn.text = Language.Get(26009);
				Func.SetGrey(btn_activ.gameObject,false,true,true);
				btn_activ.enabled = true;
			}else if(data.statusBtn() == 3) {        //可以升级 
				txt_btn.text = Language.Get(33);
				Func.SetGrey(btn_activ.gameObject,false,true,true);
				btn_activ.enabled = true;
			}else if(data.statusBtn() == 4){        //完成
				btn_activ.gameObject.SetActive(false);
				finsh.gameObject.SetActive(true);
			}

			// Statuses 0 and 2 show the bare name and the current property info. All others add
			// the level to the name and show the next step's info, or nothing when there is no
			// next step.
			if(data.statusBtn() == 0 || data.statusBtn() == 2) {
				txt_currProperty.text = data.dataVoCurr.name;
				txt_nextProperty.text = data.dataVoCurr.getProInfo();
			}else {
				txt_currProperty.text = data.dataVoCurr.name + " " + Language.Get(26016 ,new string[]{data.dataVoCurr .lv.ToString()}); 
				if(data.dataVoNext != null) {
					txt_nextProperty.text = Language.Get(26017) + " " + data.dataVoNext .getProInfo();
				}else {
					txt_nextProperty.text = string.Empty;
				}
			}

			setcell();
		}

		void setcell() {
			listCell.setData(data.dataVoCurr.monster,',',false);
			listCell.newObjCB = cellfunc;
		}

		void cellfunc(GameObject _obj,CommonCell cell,int i){
			cell.transform .SetParent (_obj.transform.Find ("contParent"). GetComponent<RectTransform>(),false);
			cell.onPointerClick = clickCell;

			Text txt_numMy = _obj.transform.Find ("txt_numMy"). GetComponent<Text>();
			string col = "<color>";
			if(data.currCellData() != null) {
				if(data.status() == 2) {
					txt_numMy.text =  "<color=#6C6C6C>-/-</color>";
				}else {
					// Each entry is read as "<prefix>_<id>:<required>". For example, "x_12:3"
					// gives id 12 and a requirement of 3. Index i must exist in monsterArr.
					string[] infoArr = data.currCellData().monsterArr[i].ToArray(':');
					int id = int.Parse (infoArr[0].ToArray('_')[1]);
					int hasNum = int.Parse(infoArr[1]);
					int myNum = 0;

					User_monster userMonsterData = DataPort.monsterC.GetMonsterBuyMid(id);
					// Red unless the player owns at least the required number. The owned count is
					// capped at the requirement, so owning 5 of 3 shows a green "3/3".
					col = "<color=#ff0000>";
					if(userMonsterData != null) {
						myNum = userMonsterData.num;
						if(myNum >= hasNum) {
							myNum = hasNum;
							col = "<color=#00ff00>";
						}
					}
					txt_numMy.text = col + myNum + "/" + hasNum + "</color>";
				}
			}else {
				txt_numMy.text =  "<color=#6C6C6C>-/-</color>";
			}
		}

		public void onClickLvUp() {
			// A click less than one server-time unit after the last accepted one is ignored.
			if(Singleton.Instance.curServerTime - currTime < 1) {
				return;
			}
			currTime = Singleton.Instance.curServerTime;
			// Captured now so the success tip names the label shown at click time, even if the row
			// is redrawn before the reply.
			tipString = txt_btn.text;

			JsonData jd = new JsonData();
			// When status() is 0 the current group id is sent. Otherwise the next group's id is
			// sent, falling back to the current one when there is no next group.
			if(data.status () == 0) {
				jd["groupid"] = (JsonData) data.dataVoCurr.id;
			}else {
				if(data.dataVoNext != null) {
					jd["groupid"] = (JsonData) data.dataVoNext.id;
				}else{
					jd["groupid"] = (JsonData) data.dataVoCurr.id;
				}
			}
			// Clearing this makes MonsterPanelTopCell's next redraw use reload type -2.
			MonsterCardMain.instances.isRefresh = false;
			SocketController.api("Monster.upGroup",jd,cb); 
		}

		void cb(JsonData obj) {
			// Success is recognised only by the "user_monster_copy" key; any other reply does
			// nothing here.
			if(((IDictionary)obj).Contains ("user_monster_copy")) {
				DataPort.tip .ViewSys (Language.Get(26018 ,new string[]{tipString}), false);
				DataPort.monsterC.selfPro = null;
				if(MonsterCardMain.instances != null) {
					MonsterCardMain.instances.playClickSound();
					if(!MonsterCardMain.instances.isUpdatePetFight) {
						MonsterCardMain.instances.isUpdatePetFight = true;     //用于退出列表时候刷新宠物界面的战队侍魂属性显示
					}
				}
			}
		}

		void clickCell(CommonCell obj){    //点击详情
			MainController.OpenUI ("MonsterInfo", MainController.ContainerFrontTop, obj.Data.originData);
		}
		#endregion
		void OnDestroy() {
		}
	}
}
