/*
 * Start subscribes to the treasure record and log and calls setInfo, which loads the base rows
 * once, reads the player's count and fills in the remaining throws, the next row's cost and
 * reward, and the countdown. Update then refreshes the countdown about once a second. A throw is
 * checked against the limit and the player's spar before Activity_treasure.Add is sent. The reply
 * only shows the awards; the page is redrawn when the record or log change events fire.
 */
using System.Collections.Generic;
using GM;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Money basin page of the activity panel (tab 9), the activity version of ActivityPlanPanelTreasure: each throw
/// spends premium currency for one reward row until the player's count reaches the highest num in
/// base_activity_treasure. The player's record and log come with the login, so the page shows them on Start.
/// </summary>
public class ActivityPanelTreasure : MonoBehaviour {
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
	/// <summary>最大次数的数字.</summary>
	private int maxNum;

	private User_activityTreasure dataUser;
	private Base_activityTreasure currBase;
	private List<Base_activityTreasure> listBaseData;
	/// <summary>
	/// Frame time is added up here so the countdown text is rebuilt about once a second, not every
	/// frame.
	/// </summary>
	private float t;
	private void Awake () {
		txt_day.text = string.Empty;
		txt_num.text = string.Empty;
		txt_in.text = string.Empty;
		txt_out.text = string.Empty;
		txt_get.text = string.Empty;
		txt_getInfo.text = string.Empty;
	}

	private void Start () {
		// These handlers are removed in OnDestroy, so a closed page gets no more redraws.
		DataPort.activityTreasure.onValueChanged += callbackTreasure;
		DataPort.activityTreasureLog.onValueChanged += callbackTreasureLog;
		setInfo ();
	}

	void callbackTreasure (User_activityTreasure data) {
		setInfo ();
	}
	void callbackTreasureLog (User_activityTreasureLog data) {
		updataLog ();
	}

	private void Update () {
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
		// A negative remaining time shows the fixed text 48025 in place of a date.
		if (tim < 0) {
			tim = 0;
			txt_day.text = Language.Get (48025);
		} else {
			txt_day.text = Func.dateFormatDay (tim);
		}
	}
	void setInfo () {
		// The table and maxNum are computed only on the first call and reused afterwards; rows
		// with num 1 to 5 give maxNum 5.
		if (listBaseData == null) {
			listBaseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_activityTreasure> ("base_activity_treasure", "1");
			for (int i = 0; i < listBaseData.Count; i++) {
				if (listBaseData[i].num > maxNum) {
					maxNum = listBaseData[i].num;
				}
			}
		}
		dataUser = DataPort.activityTreasure.GetUserOne ();
		// The throw button is greyed once the player's count reaches maxNum.
		if (dataUser.num >= maxNum) {
			btnEnter.interactable = false;
			Func.SetGrey (btnEnter.gameObject);
		}
		setTimerUI ();
		// Remaining throws clamp at 0.
		int shengyu = maxNum - dataUser.num;
		shengyu = shengyu < 0 ? 0 : shengyu;
		txt_num.text = Language.Get (55055, new string[] { shengyu.ToString () });
		// The next throw uses the row whose num is one above the player's count; with no such row
		// the reward block hides.
		currBase = getNumBase (dataUser.num + 1);
		if (currBase == null) {
			obj_get.SetActive (false);
			return;
		}
		obj_get.SetActive (true);
		txt_in.text = Language.Get (48026, new string[] { currBase.cost.Obj2StringNumber () });
		txt_out.text = Language.Get (48027);
		txt_get.text = currBase.obtain.ToString ();
		// The log line is set here only when a next row exists; later log changes reach it through
		// callbackTreasureLog.
		updataLog ();
	}

	void updataLog () {
		var data = DataPort.activityTreasureLog.GetDataAll ();
		if (data.Count > 0) {
			User_activityTreasureLog dataLog = data[0];
			// Only the first log entry is shown, with its name and content.
			txt_getInfo.text = Language.Get (48028, new string[] { dataLog.name, dataLog.content });
		} else {
			txt_getInfo.text = string.Empty;
		}
	}

	Base_activityTreasure getNumBase (int num) {
		for (int i = 0; i < listBaseData.Count; i++) {
			if (num == listBaseData[i].num) {
				return listBaseData[i];
			}
		}
		return null;
	}

	public void onClickThrow () {
		// This repeats the greyed-button limit, for a click that still gets through.
		if (dataUser != null && dataUser.num >= maxNum) {
			DataPort.tip.ViewSys (Language.Get (48029));
			return;
		}
		if (currBase == null) {
			return;
		}
		// A cost above the player's spar opens a prompt whose confirm opens the Charge UI, and no
		// request is sent.
		if(currBase.cost > DataPort.user.data.spar){
			DataPort.tip.ViewAnswerGo(Language.Get(8),Language.Get(4),()=>{
				MainController.OpenUI("Charge");
			}) ;
			return;
		}
		SocketController.api("Activity_treasure.Add", new JsonData(), addCb);
	}

	void addCb (JsonData param) {
		// The page text is not changed here; it follows from the change events.
		if (param != null && param.Keys.Contains ("addWards")) {
			DataPort.tip.ViewAwardList (param["addWards"].ToString ());
		}
	}
	private void OnDestroy () {
		DataPort.activityTreasure.onValueChanged -= callbackTreasure;
		DataPort.activityTreasureLog.onValueChanged -= callbackTreasureLog;
	}
}
