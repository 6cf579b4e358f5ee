/*
 * Monthly sign-in panel built on a grid list controller. It shows the month's reward cells, a sign
 * button and a paid make-up sign button. setData disables both buttons and asks the server to
 * reset sign data; callback re-enables them, loads the price table once, picks the price tier for
 * the next make-up sign, fills the grid and calls updataUI. updataUI uses the server date to
 * decide whether today is signed and sets the sign button; updataSignB then shows the remaining
 * make-up quota and whether a make-up is possible. Sign clicks send requests whose replies show
 * awards and refresh the red markers from the most specific path to the most general.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using DB;
using TMPro;

// 签到
public class ActivityPanelSignMth : GridDataListController<Base_sign>
{
	[SerializeField]
	Button btn_sign;
	[SerializeField]
	Button btn_signB;
	[SerializeField]
	Button btn_signBDisable;
	[SerializeField]
	TextMeshProUGUI txt_signBNumDisable;
	[SerializeField]
	TextMeshProUGUI txt_sign;
	[SerializeField]
	TextMeshProUGUI txt_signBNum;
	[SerializeField]
	TextMeshProUGUI txt_signNum;
	[SerializeField]
	GameObject cellRes;

	User_sign userData;
	Base_vip vip;
	List<Base_sign_price> ListSignBsparVo;
	Base_sign_price signBsparVo;
	int currTime;

	/// <summary>
	/// Starts true for each updataUI pass and is cleared by updataSignB only when there is no
	/// missed day to fill; onClickBSignSpar refuses with a tip while it is false.
	/// </summary>
	bool noBuQian = true;

	/// <summary>
	/// On the first callback the grid is reloaded and scrolled to a row; every later callback only
	/// refreshes it.
	/// </summary>
	bool isaWake = true;

	bool isSignToday;

	System.DateTime dateSever;

	protected override void Awake()
	{
		Func.SetGrey(btn_signBDisable.gameObject, true);
		btn_signBDisable.gameObject.SetActive(false);
		base.Awake();
		cellRes.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		DataPort.sign.onValueChanged += changData;
		DataPort.user.onValueChanged += changDataUs;
	}

	public void onEnterBefof()
	{

	}
	void changDataUs(User p)
	{
		if (userData == null) return;
		updataUI();
	}
	void changData(User_sign p)
	{
		callback(null);
	}

	public void setData()
	{
		// Both buttons stay disabled until the reset reply arrives, so a click cannot act on stale
		// sign data.
		btn_signB.interactable = false;
		btn_sign.interactable = false;
		JsonData dataJD = new JsonData();
		SocketController.api("Sign.resetData", dataJD, callback, false);
	}

	void callback(JsonData param)
	{
		btn_signB.interactable = true;
		btn_sign.interactable = true;
		userData = DataPort.sign.data;
		if (ListSignBsparVo == null) ListSignBsparVo = DBManager.I.DBH.SelectDB<Base_sign_price>("base_sign_price", "1");

		// The make-up price is the row whose num equals signNum + 1, so after 2 make-ups the row
		// with num 3 is used. Past the last row, the last tier is reused.
		signBsparVo = ListSignBsparVo.Find(p => p.num == userData.signNum + 1);
		if (signBsparVo == null)
		{
			signBsparVo = ListSignBsparVo[ListSignBsparVo.Count - 1];
		}

		vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		dataList = DataPort.sign.BaseListBuyType((int)VersionEnum.SignType.BUYMTH);


		updataUI();

		if (isaWake)
		{
			isaWake = false;
			// Row to scroll to on first open. With 20 days signed and 7 columns, 21 / 7 = 3, which
			// is below 4, so it becomes 0 and the grid stays at the top. Only row 4 and later
			// scroll.
			int _my = (DataPort.sign.data.mthSignNum + 1) / columnNum;
			if (_my < 4 || DataPort.sign.data.mthSignNum + 1 == columnNum)
			{
				_my = 0;
			}

			tbView.ReloadData(_my);
		}
		else
		{
			Reload();
		}


	}
	public void updataUI()
	{
		noBuQian = true;

		int _day = userData.daysTime;
		dateSever = Func.GetTime((GameVO.TIME_SERVER_TIMESTAMP).ToString());
		string _m = dateSever.Month.ToString().Length == 1 ? "0" + dateSever.Month : dateSever.Month.ToString();
		string _d = dateSever.Day.ToString().Length == 1 ? "0" + dateSever.Day : dateSever.Day.ToString();
		// Builds a yyyymmdd integer from the server date, with month and day padded to two digits
		// (month 3, day 7 give ...0307), so that it compares numerically with daysTime. Today
		// counts as signed when daysTime is at or past this value.
		int _t = int.Parse(dateSever.Year.ToString() + _m + _d);
		isSignToday = _day >= _t;
		if (!isSignToday)
		{
			btn_sign.interactable = true;
			Func.SetGrey(btn_sign.gameObject);
			txt_sign.text = Language.Get(17023);
		}
		else if (DataPort.sign.data.GetHasBuLingBuyMth())
		{
			// Already signed today, but a make-up sign is pending: the button stays active with
			// text 17030, and a click sends suppleSignMonth.
			btn_sign.interactable = true;
			Func.SetGrey(btn_sign.gameObject);
			txt_sign.text = Language.Get(17030);
		}
		else
		{
			btn_sign.interactable = false;
			Func.SetGrey(btn_sign.gameObject, true);
			txt_sign.text = Language.Get(17023);
		}

		updataSignB();
	}
	void updataSignB()
	{
		if (userData == null) return;

		vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		// Make-up signs left under the current VIP level. A negative value is shown as 0, but the
		// raw value is what gates the button.
		int _c = vip.signNum - userData.signNum;
		txt_signNum.text = (_c < 0 ? "0" : _c.ToString()) + "/" + vip.signNum;

		// Days of the month passed minus days signed. A make-up is offered when more than one day
		// is missing, or exactly one is missing and today is already signed (so the gap is a past
		// day), and some quota is left. For example, on day 10 with 8 signed, _late is 2.
		int _late = dateSever.Day - userData.mthSignNum;
		if ((_late > 1 || (_late == 1 && isSignToday)) && _c > 0)
		{
			btn_signBDisable.gameObject.SetActive(false);
			btn_signB.gameObject.SetActive(true);
		}
		else
		{
			// noBuQian is cleared only when no day is missing. When the gap exists but the quota
			// is used up it stays true, so a click reaches the VIP prompt instead.
			if (_late <= 0 || (_late == 1 && !isSignToday)) noBuQian = false;
			btn_signBDisable.gameObject.SetActive(true);
			btn_signB.gameObject.SetActive(false);
		}
		if (signBsparVo != null)
		{
			txt_signBNum.text = Language.Get(323, new string[] { Func.Obj2StringNumber(signBsparVo.spar, -1) });
		}
		else
		{
			txt_signBNum.text = Language.Get(17024);
		}
		// The disabled button mirrors the price text so both states show the same cost.
		txt_signBNumDisable.text = txt_signBNum.text;
	}

	override protected void OnUpdateCell(RectTransform cell, int i)
	{
		ActivCellSignMth cAp = cell.GetComponent<ActivCellSignMth>();
		if (cAp != null)
		{
			cAp.setData(dataList[i]);
		}
	}

	public void onClickSign()
	{
		if (!isSignToday)
		{
			JsonData dataJD = new JsonData();
			dataJD["addSign"] = false;
			SocketController.api("Sign.signMonthDays", dataJD, callbackSign);
		}
		else if (DataPort.sign.data.GetHasBuLingBuyMth())
		{
			JsonData dataJD = new JsonData();
			SocketController.api("Sign.suppleSignMonth", dataJD, callbackSign);
		}
	}

	public void onClickBSignSpar()
	{
		if (!noBuQian)
		{
			DataPort.tip.ViewSys(Language.Get(17051));
			return;
		}
		int _c = vip.signNum - userData.signNum;
		if (_c < 1)
		{
			// Below VIP 15 the player is offered the VIP screen; at 15 or above only a tip is
			// shown.
			if (DataPort.user.data.vip < 15)
			{
				DataPort.tip.ViewAnswerGo(Language.Get(17052), Language.Get(17053), () =>
				{
					MainController.OpenUI("VIP");
				});
			}
			else
			{
				DataPort.tip.ViewSys(Language.Get(17054));
			}
			return;
		}
		if (signBsparVo != null && signBsparVo.spar > DataPort.user.data.spar)
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
			{
				MainController.OpenUI("Charge");
			});
			return;
		}
		// Ignores repeat paid requests within 3 seconds of the last one. callbackSign resets
		// currTime to 0 when awards come back, which allows the next request at once.
		if (Singleton.Instance.curServerTime - currTime < 3)
		{
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		JsonData dataJD = new JsonData();
		dataJD["addSign"] = true;
		SocketController.api("Sign.signMonthDays", dataJD, callbackSign);
	}

	void callbackSign(JsonData obj)
	{
		if (obj != null)
		{
			if (obj.Keys.Contains("addWards"))
			{
				DataPort.tip.ViewAwardList(obj["addWards"].ToString());
				currTime = 0;
			}
			DataPort.redMessage.UpdateMessageByName("activity/plan/daySign");
			DataPort.redMessage.UpdateMessageByName("activity/plan");
			DataPort.redMessage.UpdateMessageByName("activity");
		}
	}

	public void OnClickOpenHelp()
	{
		object _param = 18;
		MainController.OpenUI("TipExplain", UIController.instance.canvasFront.gameObject, _param, true);
	}

	override public void OnDestroy()
	{
		base .OnDestroy();
		DataPort.sign.onValueChanged -= changData;
		DataPort.user.onValueChanged -= changDataUs;
	}
}
