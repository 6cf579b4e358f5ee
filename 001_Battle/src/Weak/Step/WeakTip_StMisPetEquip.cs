/*
 * Builds a five-step tip that leads to a hero card able to take a rune, then to a rune slot, then
 * to a get-way button. findFinger chooses the card, and orderNext freezes the card table and
 * rewrites the placeholder step named 空 with the card's pid. nextFunc checks the tapped card and
 * may remove the last entry of WeakTip's live step list. findFingerEquip prefers a slot that can
 * wear a rune over one that can obtain a rune, and findFingerGetWay points at the first open
 * get-way cell. destroyFunc and destroyGetWayFunc re-enable the tables that the finders disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;
using System;
using static Language;

namespace Weak.Step
{
	/// <summary>
	/// 英雄装备符文强化
	/// </summary>
	public class WeakTip_StMisPetEquip:WeakTip_Step
	{
		/// <summary>
		/// Set by both orderNext and nextFunc, and used to build the "HeroPet" event type of the
		/// placeholder step.
		/// </summary>
		private int pid;
		public WeakTip_StMisPetEquip() : base()
        {
			
        }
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
				_vo.name = "点击可穿戴的卡牌";
				_vo.delayShow = 0.1f;
				_vo.nextTypes.Add("HeroPetAwake");
				_vo.findContTrans = "h";
				_vo.findContFunc = findFinger;
				_vo.destroyFunc = destroyFunc;
				_vo.nextFunc = nextFunc;
				steps.Add(_vo);
			}
			{
				// Placeholder step with no circle and no finger; orderNext and nextFunc overwrite
				// its event type with "HeroPet" plus the chosen pid.
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "空";
				_vo.nextTypes.Add("HeroPet1000");
				_vo.isCricle = false;
				_vo.isFinger = false;
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "符文按钮";
				_vo.delayShow = 0.2f;
				_vo.nextTypes.Add("Rune");
				_vo.findContTrans = "f";
				_vo.soundKey = "click_1";
				_vo.findContFunc = findFingerEquip;
				steps.Add(_vo);
			}
			{
				WeakTip_Vo _vo = new WeakTip_Vo();
				_vo.name = "获取路径按钮";
				_vo.delayShow = 0.2f;
				_vo.nextTypes.Add("f");
				_vo.findContTrans = "f";
				_vo.soundKey = "click_2";
				_vo.findContFunc = findFingerGetWay;
				_vo.destroyFunc = destroyGetWayFunc;
				steps.Add(_vo);
			}
			ListStep.Add (steps);
		}

		#region 获取路径按键
		/// <summary>
		/// 用于寻找null列表中第一个可以点击的按钮
		/// </summary>
		/// <param name="action">Action.</param>
		void findFingerGetWay(Action<GameObject> action){
			// Uses only the first cell whose getIsOpen is true. An empty RectTransform is parented
			// to the button with local values kept, and the callback receives it there. It is then
			// moved three levels up with its world position kept, so the marker stays where the
			// button is but no longer belongs to the scrolling cell.
			GameObject go=GameObject.Find("cellGotoCopy(Clone)/VerticalTableView/Content");
			if (go) {
				Transform cont = go.transform;
				for (int i = 0; i < cont.childCount; i++) {
					GetWayCellToCopyBtn btn=cont.GetChild (i).GetComponent<GetWayCellToCopyBtn> ();
					if (btn != null && btn.getIsOpen&&action!=null) {
						// The grandparent's TableView is disabled here; destroyGetWayFunc finds it
						// by path to turn it back on.
						TableView tab = btn.transform.parent.parent.GetComponent<TableView> ();
						if (tab) {
							tab.enabled = false;
						}
						GameObject emptyObject = new GameObject ("fingerCont");
						RectTransform ret=emptyObject.AddComponent<RectTransform> ();
						emptyObject.transform.SetParent (btn.transform,false);
						action (emptyObject.gameObject);
						emptyObject.transform.SetParent (btn.transform.parent.parent.parent,true);
						return;
					}
				}
			}
		}
		void destroyGetWayFunc(){
			GameObject go=GameObject.Find("cellGotoCopy(Clone)/VerticalTableView");
			if (go) {
				TableView table = go.GetComponent<TableView>();
				if (table) {
					table.enabled = true;
				}
			}
		}
		#endregion

		#region 点击可穿戴的卡牌
		void findFinger(Action<GameObject> action){
			GameObject go=GameObject.Find("HeroPet/card/VerticalTableView");
			if(go)
			{
				Transform cont = go.transform.Find("Content");
				if(cont)
				{
					// index is the rune slot passed to CanEquipRuneIndex. find is set when any
					// card passes the filter, even if orderNext then rejects it for its position.
					int index = 0;
					bool find = false;
					int childCount = cont.childCount;
					// First search requires position above 0; the second search below drops that
					// requirement. Either one returns at the first card orderNext accepts.
					for (int i = 0; i < childCount; i++) {
						Transform t = cont.GetChild (i);
						for (int j = 0; j < t.childCount; j++) {
							HeroPetCard cell = t.GetChild(j).GetComponent<HeroPetCard>();
							if (cell != null) {
								if (cell.UserPet!=null&&cell.UserPet.position>0&&cell.CanEquipRuneIndex(index)) {
									find = true;
									if (orderNext (cell,go, action)) {
										return;
									}
								}
							}
						}
						//如果这一轮都不满足,则开始下一轮的排查,并且把刚才的排查过程中没有的符文去掉
						if (!find && index == 0 && i == childCount - 1) {
							// Example: with three rows and no card passing slot 0, after row 2
							// index becomes 1 and i becomes -1, so continue restarts the scan at
							// row 0. This only happens once, because index is no longer 0.
							index += 1;
							i = -1;
							continue;
						}
					}
					// Resets both the slot and the flag so the second search again starts at slot
					// 0.
					index = 0;
					find = false;
					for (int i = 0; i < childCount; i++) {
						Transform t = cont.GetChild (i);
						for (int j = 0; j < t.childCount; j++) {
							HeroPetCard cell = t.GetChild(j).GetComponent<HeroPetCard>();
							if (cell != null) {
								if (cell.UserPet!=null&&cell.CanEquipRuneIndex(index)) {
									find = true;
									if (orderNext (cell,go, action)) {
										return;
									}
								}
							}
						}
						//如果这一轮都不满足,则开始下一轮的排查,并且把刚才的排查过程中没有的符文去掉
						if (!find && index == 0 && i == childCount - 1) {
							index += 1;
							i = -1;
							continue;
						}
					}
				}
			}
		}
		/// <summary>
		/// Uses the same -380 canvas y threshold as the hero skill tip. On acceptance it also
		/// writes pid into the first step named 空 here, before disabling the table and passing the
		/// card to the callback.
		/// </summary>
		bool orderNext(HeroPetCard cell,GameObject b,Action<GameObject> action) {
            Vector2 point = cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
            if (point.y >= -380f) {
				pid=cell.UserPet.pid;
				//直接在这里进行检索并修改
				for (int i = 0; i < ListStep [0].Count; i++) {
					if (ListStep [0] [i].name.Equals ("空")) {
						ListStep [0] [i].nextTypes.Clear ();
						ListStep [0] [i].nextTypes.Add ("HeroPet" + pid);
						i = 100;
					}
				}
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
		#endregion
		#region 选择符文
		/// <summary>
		/// First pass stops at the first slot where isCanWearRune is true. Only if no slot
		/// qualifies does the second pass take the first slot where IsCanGetRune is true, and it
		/// also shows a temporary message at (0, -50).
		/// </summary>
		void findFingerEquip(Action<GameObject> action){
			GameObject go;
			go=GameObject.Find("UpContent/Rune");
				if(go)
				{
				bool find = false;
				Transform cont = go.transform;
				for(int j=0;j<cont.childCount;j++)
				{
						RunePropertyCell btn=cont.GetChild (j).GetComponent<RunePropertyCell> ();
						if(btn!=null){
							if(btn.isCanWearRune()){
								find = true;
								if(action!=null)
									action (btn.gameObject);
								break;
							}
						}
				}
				if (find == false) {
					for (int j = 0; j < cont.childCount; j++) {
						RunePropertyCell btn=cont.GetChild (j).GetComponent<RunePropertyCell> ();
						if(btn!=null){
							if(btn.IsCanGetRune()&&action!=null){
								action (btn.gameObject);
								//在符文面板特殊显示一个提示
								WeakTip.instances.setMsgTemp(Language.Get("WEAKTIP_MSG3"),new Vector2(0f,-50f));
								break;
							}
						}
					}
				}
				}
		}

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

		/// <summary>
		/// Replies 1 when the card can equip rune slot 0 or slot 1, and 0 otherwise. Input that is
		/// not a GameObject returns with no reply.
		/// </summary>
		void nextFunc(object gobj,Action<int> act){
			if (gobj.GetType () != typeof(GameObject)) {
				return;
			}
			Transform tf = (gobj as GameObject).transform.Find ("FingCircle(Clone)");
			HeroPetCard cell=(gobj as GameObject).GetComponent<HeroPetCard>();
			bool isCanEquip = false;
			if (cell != null) {
				isCanEquip = cell.CanEquipRuneIndex(0);
			}
			if (cell != null) {
				if (isCanEquip || cell.CanEquipRuneIndex(1)) {
					// Only when slot 0 can be equipped is the last entry of
					// WeakTip.instances.GetListSteps removed. With only slot 1, that list is left
					// as it is.
					if (isCanEquip) {
						WeakTip.instances.GetListSteps.RemoveAt (WeakTip.instances.GetListSteps.Count - 1);
					}
					pid = cell.UserPet.pid;
					for (int i = 0; i < ListStep [0].Count; i++) {
						if (ListStep [0] [i].name.Equals ("空")) {
							ListStep [0] [i].nextTypes.Clear ();
							ListStep [0] [i].nextTypes.Add ("HeroPet" + pid);
							i = 100;
						}
					}
					if (act != null)
						act (1);
				} else {
					if (act != null)
						act (0);
				}
			} else {
				if (act != null)
					act (0);
			}
		}
		#endregion
		/// <summary>
		/// Always the single list built in addData.
		/// </summary>
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			return ListStep [0];
		}
	}
}
