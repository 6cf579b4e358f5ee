/*
 * Builds a five-step guided tip that leads the player from the hero screen to a hero's skill
 * upgrade button, and decides whether the tip may run. addData fills one step list. findFinger
 * picks an upgradable hero card for the second step and freezes its scrolling table, and
 * destroyFunc turns that table back on. nextFuncProperty checks the tapped card and rewrites the
 * placeholder step named 空 so that it waits for that hero's own event type. findSkillBtn finds the
 * first skill row's button for the last step, and isCanStep turns the tip off once a non-role pet
 * has a skill above level 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using System;
using static Language;
using DG.Tweening;

namespace Weak.Step
{
	/// <summary>
	/// 英雄技能升级
	/// </summary>
	public class WeakTip_StMisHeroSkillUp:WeakTip_Step
	{
		/// <summary>
		/// Id of the pet accepted in nextFuncProperty; it is appended to "HeroPet" to form the
		/// event type the placeholder step waits for.
		/// </summary>
		private int pid;
		public WeakTip_StMisHeroSkillUp() : base()
        {
			
        }
		/// <summary>
		/// getData returns ListStep[0], so every step must go into this single list, in the order
		/// shown.
		/// </summary>
		protected override void addData()
		{
			viewname = "HeroPet";
			List<WeakTip_Vo> steps = new List<WeakTip_Vo>();
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "打开英雄界面";
				_vo.isOrderPass = true;
				_vo.nextTypes.Add("HeroPetAwake");
				_vo.findContTrans = "FloorBtns/BtnHero_Click";
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "点击柱男";
				_vo.delayShow = 0.1f;
				_vo.nextTypes.Add("HeroPetAwake");
				_vo.findContTrans = "h";
				_vo.findContFunc = findFinger;
				_vo.destroyFunc = destroyFunc;
				_vo.nextFunc = nextFuncProperty;
				steps.Add(_vo);
			}
			{
				// Placeholder step with no circle and no finger. nextFuncProperty replaces its
				// starting event type with "HeroPet" plus the chosen pid; for example, pid 1012
				// gives "HeroPet1012".
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "空";
				_vo.nextTypes.Add("HeroPet1005");
				_vo.isCricle = false;
				_vo.isFinger = false;
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "技能按钮";
				_vo.nextTypes.Add("HeroPetSkill");
				_vo.findContTrans = "BaseListFrame/BtnSkill";
				_vo.vectFinger = new Vector3(-99,255,0);
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "技能升级按钮";
				_vo.nextTypes.Add("H");
				_vo.findContTrans = "BtnLongBlue";
				_vo.findContFunc = findSkillBtn;
				_vo.msg = Language.Get("WEAKTIP_MSG1");
				_vo.msgPos = new Vector2(0f,-246);
				steps.Add(_vo);
			}
			ListStep.Add (steps);
		}

		/// <summary>
		/// Hands only the first skill row's BtnLongBlue to the callback. If the list is missing,
		/// empty or lacks that button, the callback is never invoked.
		/// </summary>
		void findSkillBtn(Action<GameObject> obj){
			GameObject go=GameObject.Find("HeroUp.Skill(Clone)/Content/VerticalTableView/Content");
			if(go!=null&&go.transform.childCount>0){
				Transform btn = go.transform.GetChild(0).Find("SkillBriefPanel/BtnLongBlue");
				if(btn!=null){
					obj(btn.gameObject);
				}
			}
		}

		#region 点击柱男事件
		/// <summary>
		/// 点击柱男用此方法，不然会因为太多而卡
		/// </summary>
		/// <param name="action">Action.</param>
		void findFinger(Action<GameObject> action){
			GameObject go=GameObject.Find("HeroPet/card/VerticalTableView");
			if(go)
			{
				Transform cont = go.transform.Find("Content");
				if(cont)
				{
					// Rows are copied into a list so they can be sorted without reordering the
					// scene hierarchy.
					List<Transform> tfList=new List<Transform>();
					for (int k = 0; k < cont.childCount; k++) {
						tfList.Add(cont.GetChild(k));
					}
					// Descending localPosition.y puts the topmost row first, so the highest
					// qualifying card wins.
					tfList.Sort(sort);
					// First pass only takes pets with position above 0. The second pass drops that
					// condition and keeps lv > 0 and the skill upgrade check. Each pass stops at
					// the first card orderNext accepts.
					for(int i=0;i<tfList.Count;i++)
					{
						Transform t=tfList[i];
						for (int j = 0; j < t.childCount; j++) {
							HeroPetCard cell = t.GetChild(j).GetComponent<HeroPetCard>();
							if (cell != null&&cell.UserPet!=null) {
								if (cell.UserPet.position > 0 && cell.UserPet.lv>0&&DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet)) {
									if (orderNext (cell,go, action)) {
										return;
									}
								}
							}
						}
					}
					for(int i=0;i<tfList.Count;i++)
					{
						Transform t=tfList[i];
						for (int j = 0; j < t.childCount; j++) {
							HeroPetCard cell = t.GetChild(j).GetComponent<HeroPetCard>();
							if (cell != null&&cell.UserPet!=null) {
								if (cell.UserPet.lv > 0 && DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet)) {
									if (orderNext (cell,go, action)) {
										return;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Comparator for a top-to-bottom order: a at y=100 and b at y=50 returns -1, which places
		/// a before b; equal y keeps them tied.
		/// </summary>
		int sort(Transform a,Transform b){
			if (a.localPosition.y > b.localPosition.y) {
				return -1;
			}else if(a.localPosition.y<b.localPosition.y){
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// Accepts a card only if its row's canvas-local y is at least -380. For example, -300 is
		/// accepted and -400 is rejected, so the caller's search goes on. On acceptance it disables
		/// the TableView so the list cannot scroll away from the finger; destroyFunc turns it back
		/// on.
		/// </summary>
		bool orderNext(HeroPetCard cell,GameObject b,Action<GameObject> action) {
			Vector2 point = cell.transform.parent.TransformToCanvasLocalPosition (UIController.instance.canvasMain);
			if (point.y >= -380f) {
				TableView tableView = b.GetComponent<TableView> ();
				if (tableView) {
					tableView.enabled = false;
				}
				if (action != null) {
					action (cell.gameObject);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Counterpart to orderNext: looks up the same table by path and enables it again when the
		/// step ends.
		/// </summary>
		void destroyFunc(){
			GameObject go=GameObject.Find("HeroPet/card/VerticalTableView");
			if(go)
			{
				TableView tableView=go.GetComponent<TableView>();
				if(tableView)
				{
					tableView.enabled=true;
				}
			}
		}
		#endregion
		/// <summary>
		/// 重写nextFunc用此方法，不然会因为太多而卡
		/// </summary>
		void nextFuncProperty(object gobj,Action<int> act){
			// Arguments that are not a GameObject return without calling act at all, so no reply
			// is given.
			if (gobj.GetType () != typeof(GameObject)) {
				return;
			}
			HeroPetCard cell=(gobj as GameObject).GetComponent<HeroPetCard>();
			if (cell != null&&cell.UserPet!=null) {
				if (cell.UserPet.lv > 0 && DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet)) {
					// Replies 1 when the card's pet has lv > 0 and can upgrade skills, otherwise
					// 0. On success, only the first step named 空 gets the pid-based event type;
					// setting i to 100 ends the loop after that match.
					pid=cell.UserPet.pid;
					for(int i=0;i<ListStep[0].Count;i++)
					{
						if(ListStep[0][i].name.Equals("空"))
						{
							ListStep[0][i].nextTypes.Clear();
							ListStep[0][i].nextTypes.Add ("HeroPet" + pid);
							i=100;
						}
					}
					if(act!=null)
						act (1);
				} else {
					if(act!=null)
						act (0);
				}
			} else {
				if(act!=null)
					act (0);
			}
		}

		void gotoCopy(){
			MainController.OpenUI("CopySelect");
			MissionListController.closeOtherPanel ();
		}

		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}

		/// <summary>
		/// Returns false as soon as any non-role pet has a skill above level 1. With no such pet,
		/// including an empty pet list, the tip may run.
		/// </summary>
		public override bool isCanStep (Base_openFunc _data = null)
		{
			User_pet userPet =	DataPort.pet.GetAllUserPet ().Find ((User_pet d) => {
				return !d.IsRole()&&d.Skills.Find((User_skill u)=>
					{
						return u.lv>1;
					})!=null;
			});
			if (userPet!=null) {
				return false;
			}
			return true;
		}
	}
}
