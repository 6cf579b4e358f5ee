/*
 * Shows a snatch-style plan activity: a table of entries parsed from the plan's property text, a
 * log of results, and point-exchange progress. setData must run first. It stores the plan, parses
 * the entries, then asks the server with "Plan.Init". That reply, and any later push of snatch
 * data, reloads the table and redraws the log, while log pushes only redraw the text. The All and
 * My buttons flip isMyLog, which picks the log list and which of the two buttons is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using TMPro;

public class ActivityPlanPanelSnatch : MonoBehaviour {
	[SerializeField]
	private TableView view;
	[SerializeField]
	private  GameObject cellRes;
	[SerializeField]
	private  TextMeshProUGUI txt_info;
	[SerializeField]
	private  GameObject btnAll;
	[SerializeField]
	private  GameObject btnMy;
	[SerializeField]
	private  TextMeshProUGUI txt_title;
	[SerializeField]
	private UnityEngine.UI.Text txt_today_point;
	[SerializeField]
	private UnityEngine.UI.Text txt_total_point;
	[SerializeField]
	private UnityEngine.UI.Text txt_myPoint;
	[SerializeField]
	private GameObject obj_top;
	/// <summary>
	/// Server time of the last accepted point-shop click; starting at -1 lets the first click pass
	/// once server time reaches 1.
	/// </summary>
	int curTim = -1;

	private List<Base_planSnatch> listData;
	bool isRech = false;
	bool isMyLog = false;
	Base_plan _basePlan;
	private void Awake () {
		txt_info.text = string.Empty;
		txt_today_point.text = Language.Get(48065);
		btnAll.gameObject.SetActive (true);
		btnMy.gameObject.SetActive (false);
		cellRes.gameObject.SetActive (false);
		// The table delegates must be wired before any ReloadData call reaches the view.
		setView ();
	}
	private void Start () {
	}
	/// <summary>开启活动更新</summary>
	private void OnEnable () {
		// Handlers are attached only while the panel is enabled, so a hidden panel ignores data
		// pushes.
		DataPort.activityYY.planSnatch.onValueChanged += changData;
		DataPort.activityYY.planSnatchLog.onValueChanged += changDataLog;
	}
	/// <summary>活动结束取消更新</summary>
	private void OnDisable () {
		DataPort.activityYY.planSnatch.onValueChanged -= changData;
		DataPort.activityYY.planSnatchLog.onValueChanged -= changDataLog;
	}

	public void onEnterBefof () {

	}
	/// <summary>
	/// The pushed value is ignored; everything is read again from DataPort.
	/// </summary>
	void changData (User_Plan_Snatch p) {
		callback (null);
	}
	void changDataLog (User_planSnatchLog p) {
		setInfo ();
	}
	public void setData (Base_plan basePlan) {
		_basePlan = basePlan;
		// The entries are parsed before the request so the cell count is ready when the reply
		// reloads the table.
		GetBaseData ();
		var param = new JsonData();
		param["pid"] = _basePlan.id;
		SocketController.api("Plan.Init", param, callback);
	}
	void GetBaseData () {
		if (listData == null) {
			listData = new List<Base_planSnatch> ();
		}
		listData.Clear ();
		// Each line of the property text becomes one entry, in order; the list is cleared first so
		// a second setData does not append to it.
		string[] spaceSprit = _basePlan.property.ToArray ('\n');
		for (int i = 0; i < spaceSprit.Length; i++) {
			listData.Add (new Base_planSnatch (spaceSprit[i]));
		}
	}
	/// <summary>
	/// param is unused, which lets the data-push handler call this with null.
	/// </summary>
	void callback (JsonData param) {
		view.ReloadData (-2);
		setInfo ();
	}
	void setInfo () {
		string showStr = string.Empty;
		// While the personal log is shown the All button is visible, and the other way round, so
		// only the switch to the other mode is offered.
		btnAll.gameObject.SetActive (isMyLog);
		btnMy.gameObject.SetActive (!isMyLog);
		List<User_planSnatchLog> listLog = null;
		if (isMyLog) {
			txt_title.text = Language.Get (48012);
			// Both lists are filtered again to entries of this plan.
			listLog = DataPort.activityYY.planSnatchLog.GetDataMy (_basePlan.id).FindAll (d => d.pid == _basePlan.id);
		} else {
			txt_title.text = Language.Get (48013);
			listLog = DataPort.activityYY.planSnatchLog.GetDataAll (_basePlan.id).FindAll (d => d.pid == _basePlan.id);
		}
		// Orders by id from largest to smallest, e.g. ids 3, 7, 5 become 7, 5, 3.
		listLog.Sort ((a, b) => {
			if (a.id > b.id) {
				return -1;
			} else if (a.id < b.id) {
				return 1;
			} else {
				return 0;
			}
		});
		for (int i = 0; i < listLog.Count; i++) {
			if (isMyLog) {
				// Personal entries already collected use one template; the rest use another that
				// adds a state word chosen by isOpen.
				if (listLog[i].isGet) {
					showStr += Language.Get (48014, new string[] { listLog[i].num.ToString (), listLog[i].content, listLog[i].period.ToString () }, '*');
				} else {
					string tip = listLog[i].isOpen ? Language.Get (48016) : Language.Get (48017);
					showStr += Language.Get (48015, new string[] { listLog[i].num.ToString (), listLog[i].content, listLog[i].period.ToString (), tip }, '*');

				}
			} else {
				showStr += Language.Get (48018, new string[] { listLog[i].name, listLog[i].content, listLog[i].period.ToString () });
			}
		}
		txt_info.text = showStr;
		SetPointInfo ();
	}
	void SetPointInfo () {
		var us = DataPort.activityYY.planSnatch.userSnatch;
		// Finds the first daily exchange row (type=1) whose num is above today's count; null means
		// no further step, and a done text is shown. E.g. with today_times 3 and a row of num 5,
		// the label shows 3, 5 and that row's exchange value.
		var tempData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_point_exchange> ("base_point_exchange", "type=1 AND num>" + us.today_times, "id");
		if (tempData==null) {
			txt_today_point.text = Language.Get (48019);
		} else {
			txt_today_point.text = Language.Get (48020, new string[] { us.today_times.ToString (), tempData.num.ToString (), tempData.exchange.ToString () });
		}
		
		// Same lookup for the cumulative steps (type=2) against total_times.
		tempData =  M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_point_exchange> ("base_point_exchange", "type=2 AND num>" + us.total_times, "id");
		if (tempData == null) {
			txt_total_point.text = Language.Get (48021);
		} else {
			txt_total_point.text = Language.Get (48022, new string[] { us.total_times.ToString (), tempData.num.ToString (), tempData.exchange.ToString () });
		}
		txt_myPoint.text = DataPort.user.GetUser ().point.NumAddUint ();
	}
	void setView () {
		view.delegateNumberOfCells = (TableView t) => {
			return listData.Count;
		};
		view.delegateSizeOfIndex = (TableView t, int i) => {
			// Every cell is a fixed 165 units tall.
			return 165;
		};
		view.delegateTransformOfIndex = (t, i) => {
			// Reuses a cell the table has released when there is one, and only instantiates the
			// template otherwise.
			RectTransform cell = t.DequeueReusabelCell (i);
			PlanCellSnatch item;
			if (cell == null) {
				cell = Instantiate (cellRes).gameObject.GetComponent<RectTransform> ();
				item = cell.gameObject.GetComponent<PlanCellSnatch> ();
			} else {
				item = cell.gameObject.GetComponent<PlanCellSnatch> ();
			}
			item.setData (listData[i], _basePlan);
			return cell;
		};
	}

	public void OnClickAll () {
		isMyLog = false;
		setInfo ();
	}
	public void OnClickMy () {
		isMyLog = true;
		setInfo ();
	}

	private void OnDestroy () {
		if (listData != null) {
			listData.Clear ();
		}
		listData = null;
	}

	public void OnClickGoToPointShop () {
		// Accepts the click only when more than one unit of server time has passed since the last
		// accepted one.
		if (Singleton.Instance.curServerTime - curTim > 1) {
			curTim = Singleton.Instance.curServerTime;
			// The activity window is closed before the exchange window opens.
			if (UIViewManager.FindPanel ("ActivityYY")) {
				MainController.CloseUI ("ActivityYY");
			}
			MainController.OpenUI ("Exchange", null, new ExchangeOpenVO (Exchange.TYPE_POINT, true, string.Empty));
		}
	}

	public void OnClickQuestion () {
		DataPort.tip.ViewExplain (12);
	}

}
