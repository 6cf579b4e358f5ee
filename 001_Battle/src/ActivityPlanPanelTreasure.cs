/*
 * Shows the treasure-hunt plan: remaining tries, the cost and reward of the next try, a countdown
 * and the latest log line. setData requests "Plan.init". Only the reply makes the object visible,
 * subscribes once to the treasure and log data, and draws everything. A try is sent as "Plan.Add",
 * and the data pushes that follow redraw through the same handlers. The subscriptions are removed
 * only in OnDestroy, so they stay while the object is hidden.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ActivityPlanPanelTreasure : MonoBehaviour {
	[SerializeField]
	private Text txt_day;
	[SerializeField]
	private TextMeshProUGUI txt_num;
	[SerializeField]
	private Text txt_in;
	[SerializeField]
	private Text txt_out;
	[SerializeField]
	private Text txt_get;
	[SerializeField]
	private Text txt_getInfo;
	[SerializeField]
	private Button btnEnter;
	[SerializeField]
	private GameObject obj_get;
	[SerializeField]
	private LanguageLabel txt_needBuy;
	/// <summary>最大次数的数字.</summary>
	private int maxNum;

	private User_planTreasure dataUser;
	private Base_plan_treasure currBase;
	private List<Base_plan_treasure> listBaseData;
	Base_plan basePlan;
	bool isInit;
	private float t;
	private void Awake () {
		txt_day.text = string.Empty;
		txt_num.text = string.Empty;
		txt_in.text = string.Empty;
		txt_out.text = string.Empty;
		txt_get.text = string.Empty;
		txt_getInfo.text = string.Empty;
		// Starts hidden; callback shows it after the server reply.
		this.gameObject.SetActive (false);
	}

	private void Start () {
	}

	public void onEnterBefof () {
		
	}

	void callbackTreasure (User_planTreasure data) {

		setInfo ();
	}
	void callbackTreasureLog (User_planTreasureLog data) {
		updataLog ();
	}

	public void setData (Base_plan p) {
		basePlan = p;
		var param = new JsonData();
		param["pid"] = p.id;
		SocketController.api("Plan.init", param, callback);
	}

	void callback (JsonData param) {
		// isInit keeps repeated setData calls from adding the handlers more than once.
		if (!isInit) {
			DataPort.activityYY.planTreasure.onValueChanged += callbackTreasure;
			DataPort.activityYY.planTreasureLog.onValueChanged += callbackTreasureLog;
			isInit = true;
		
		}
		gameObject.SetActive (true);
		setInfo ();
	}

	private void Update () {
		// Once user data exists the countdown refreshes about once a second; the timer restarts at
		// zero, dropping any overshoot.
		if (dataUser != null) {
			t += Time.deltaTime;
			if (t > 1f) {
				t = 0f;
				setTimerUI ();
			}
		}

	}
	void setTimerUI () {
		int tim = dataUser.ETNow;
		// A negative remaining time means the activity has ended.
		if (tim < 0) {
			tim = 0;
			txt_day.text = Language.Get (48025);
		} else {
			txt_day.text = Func.dateFormatDay (tim);
		}
	}
	void setInfo () {
		// The table is read once; maxNum becomes the largest num in it and stays 0 if it is empty.
		if (listBaseData == null) {
			listBaseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_plan_treasure> ("base_plan_treasure", "1");
			for (int i = 0; i < listBaseData.Count; i++) {
				if (listBaseData[i].num > maxNum) {
					maxNum = listBaseData[i].num;
				}
			}
		}
		dataUser = DataPort.activityYY.planTreasure.GetUserOne (basePlan.id);
		// Once all tries are used the button is greyed and disabled; this method does not enable
		// it again.
		if (dataUser.num >= maxNum) {
			btnEnter.interactable = false;
			Func.SetGrey (btnEnter.gameObject);
		}
		setTimerUI ();
		// E.g. maxNum 10 and num 4 give 6 remaining, and the next try uses the row whose num is 5.
		int shengyu = maxNum - dataUser.num;
		shengyu = shengyu < 0 ? 0 : shengyu;
		txt_num.text = Language.Get (55055, new string[] { shengyu.ToString () });
		currBase = getNumBase (dataUser.num + 1);
		// With no row for the next try the reward block is hidden, and the log and cost text keep
		// their previous content.
		if (currBase == null) {
			obj_get.SetActive (false);
			return;
		}
		obj_get.SetActive (true);
		txt_in.text = Language.Get (48026, new string[] { currBase.cost.Obj2StringNumber () });
		txt_out.text = Language.Get (48027);
		txt_get.text = currBase.obtain.ToString ();
		updataLog ();
		UpdateCostUI();
	}

	void UpdateCostUI(){
		var type = VersionInit.Instance.versionVo.planTreasureType;
		// The old version type shows no extra cost text.
		if(type == VersionEnum.PlanTreasureType.old){
			return;
		}


		if(txt_needBuy != null){
			if(currBase !=null){
				txt_needBuy.gameObject.SetActive(true);
				txt_needBuy.text = Language.Get(345,new string[]{"<color=#63FFF9>"+currBase.totalspar.Obj2StringNumber()+"</color>"});
			}else{
				txt_needBuy.gameObject.SetActive(false);
			}
		}

	}
	void updataLog () {
		var data = DataPort.activityYY.planTreasureLog.GetDataAll (basePlan.id);
		// Only the first entry of the plan's log is shown.
		if (data.Count > 0) {
			User_planTreasureLog dataLog = data[0];
			txt_getInfo.text = Language.Get (48028, new string[] { dataLog.name, dataLog.content });
		} else {
			txt_getInfo.text = string.Empty;
		}
	}

	Base_plan_treasure getNumBase (int num) {
		// Returns the first row whose num equals the argument, or null.
		for (int i = 0; i < listBaseData.Count; i++) {
			if (num == listBaseData[i].num) {
				return listBaseData[i];
			}
		}
		return null;
	}

	public void onClickThrow () {
		// Checks run in order: try limit, next row present, enough spar; without enough spar it
		// offers the charge window instead of sending.
		if (dataUser != null && dataUser.num >= maxNum) {
			DataPort.tip.ViewSys (Language.Get (48029));
			return;
		}
		if (currBase == null) {
			return;
		}
		if(currBase.cost > DataPort.user.data.spar){
			DataPort.tip.ViewAnswerGo(Language.Get(8),Language.Get(4),()=>{
				MainController.OpenUI("Charge");
			}) ;
			return;
		}
		var param = new JsonData();
		param["pid"] = basePlan.id;
		SocketController.api("Plan.Add", param, addCb);
	}

	void addCb (JsonData param) {
		// The award popup appears only when the reply carries addWards; the panel itself redraws
		// from the data push.
		if (param != null && param.Keys.Contains ("addWards")) {
			DataPort.tip.ViewAwardList (param["addWards"].ToString ());
		}
	}
	private void OnDestroy () {
		DataPort.activityYY.planTreasure.onValueChanged -= callbackTreasure;
		DataPort.activityYY.planTreasureLog.onValueChanged -= callbackTreasureLog;
	}
}
