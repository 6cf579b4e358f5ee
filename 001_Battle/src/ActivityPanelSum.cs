/*
 * Shows the recharge and spending accumulation activities in one panel, and setData switches
 * between them. Awake looks up both activity records, wires the table and requests activity data.
 * Any change to DataPort.activity refreshes the red markers and rebuilds the current view. setData
 * shows the player's running total, loads the reward tiers for the chosen type, sorts them and
 * reloads the table. Update refreshes the days-left text about once per second and destroys the
 * panel when the activity has ended or has no record.
 */
using GM;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

// 充值/累充 消费累消
// 限时
public class ActivityPanelSum : MonoBehaviour
{
	[SerializeField]
	TableView view;

	[SerializeField]
	GameObject rechargeImg;

	[SerializeField]
	GameObject payImg;

	[SerializeField]
	GameObject cellRes;

	[SerializeField]
	Text txt_Ctime;

	[SerializeField]
	Text txt_Cnum;

	[SerializeField]
	Text txt_Ptime;

	[SerializeField]
	Text txt_Pnum;

	List<Base_activitySum> listData;

	bool isRech;

	Base_activity baseActivRech;
	Base_activity baseActivPay;

	float t = 0;
	void Awake()
	{
		baseActivRech = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.Recharge);
		baseActivPay = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.Pay);
		cellRes.gameObject.SetActive(false);

		JsonData dataJD = new JsonData();
		setView();
		// The reply is ignored here; the new data arrives through DataPort.activity's change
		// event, which changData handles.
		SocketController.api("Activity.getData", dataJD, delegate (JsonData p) { });
	}

	// Use this for initialization
	void Start()
	{
		DataPort.activity.onValueChanged += changData;
	}

	public void onEnterBefof()
	{

	}

	void Update()
	{
		// Frame time is added up until it passes one second, then the counter resets and the
		// matching days-left text is refreshed.
		t += Time.deltaTime;
		if (t > 1)
		{
			t = 0;
			if (isRech)
			{
				setTimerUI_C();

			}
			else
			{
				setTimerUI_P();
			}
		}
	}

	void setTimerUI_C()
	{
		if (baseActivRech == null)
		{
			// With no activity record, the panel shows a tip and destroys itself.
			txt_Ctime.text = Language.Get(17039);
			Destroy(gameObject);
			DataPort.tip.ViewSys(Language.Get(17039));
			return;
		}
		if (baseActivRech.IsEnd)
		{
			txt_Ctime.text = Language.Get(17039);
			Destroy(gameObject);
			DataPort.tip.ViewSys(Language.Get(17039));
		}
		else
		{
			int _day = baseActivRech.HowDay;
			if (_day < 0)
			{
				// A negative day count is shown as 0.
				_day = 0;
			}
			txt_Ctime.text = Language.Get(17062, new string[] { _day.ToString() });
		}
	}

	void setTimerUI_P()
	{
		if (baseActivPay == null)
		{
			txt_Ctime.text = Language.Get(17039);
			Destroy(gameObject);
			DataPort.tip.ViewSys(Language.Get(17039));
			return;
		}
		if (baseActivPay.IsEnd)
		{
			txt_Ctime.text = Language.Get(17039);
			Destroy(gameObject);
			DataPort.tip.ViewSys(Language.Get(17039));
		}
		else
		{
			int _day = baseActivPay.HowDay;
			if (_day < 0)
			{
				_day = 0;
			}
			txt_Ptime.text = Language.Get(17062, new string[] { _day.ToString() });
		}
	}

	void changData(User_activity p)
	{
		DataPort.redMessage.UpdateMessageByName("activity/new/addCharge");
		DataPort.redMessage.UpdateMessageByName("activity/new");
		DataPort.redMessage.UpdateMessageByName("activity");
		setData(isRech);
	}

	public void setData(bool _isRech)
	{
		isRech = _isRech;

		User_activity dataUser = DataPort.activity.GetDataBuyType(isRech);
		// With no user record, the method returns early and leaves the previous list, labels and
		// mode images as they were.
		if (dataUser == null) return;

		txt_Cnum.text = Language.Get(17063, new string[] { Func.Obj2StringNumber(dataUser.sum, 0) });
		txt_Pnum.text = Language.Get(17029, new string[] { Func.Obj2StringNumber(dataUser.sum, 0) });

		rechargeImg.gameObject.SetActive(isRech);
		payImg.gameObject.SetActive(!isRech);

		// aid=1 selects recharge tiers and aid=2 selects spending tiers.
		listData = DB.DBManager.I.DBH.SelectDB<Base_activitySum>("base_activity_sum", _isRech ? "aid=1" : "aid=2");
		listData.Sort((a, b) =>
		 {
			 // Larger keys come first. Tiers whose isGet is false get 1000 and the others get 1,
			 // plus 1/sum, so within each group smaller sums lead. For example, false with 100
			 // gives 1000.01, false with 500 gives 1000.002, and true with 50 gives 1.02.
			 double _a = softArr(dataUser.isGet(a.id), a.sum);
			 double _b = softArr(dataUser.isGet(b.id), b.sum);
			 if (_a > _b) { return -1; }
			 if (_a < _b) { return 1; }
			 return 0;
		 });


		view.ReloadData();

		if (isRech)
		{
			setTimerUI_C();
		}
		else
		{
			setTimerUI_P();
		}
	}

	double softArr(bool isGet, float num)
	{
		double _a = !isGet ? 1000 : 1;
		// The division is done in float, so a sum of 0 gives infinity and sorts first within its
		// group.
		double _b = 1 / num;
		return _a + _b;
	}
	void setView()
	{
		view.delegateNumberOfCells = delegate (TableView t) {
			return listData.Count;
		};

		view.delegateSizeOfIndex = delegate (TableView t, int i) {
			return 190;
		};

		view.delegateTransformOfIndex = delegate (TableView t, int i) {
			RectTransform cell = t.DequeueReusabelCell(i);
			ActivCellSum cell_cAp;
			if (cell == null)
			{
				cell = ((GameObject)GameObject.Instantiate(cellRes)).gameObject.GetComponent<RectTransform>();
				cell_cAp = cell.gameObject.GetComponent<ActivCellSum>();
			}
			else
			{
				cell_cAp = cell.gameObject.GetComponent<ActivCellSum>();
			}
			cell_cAp.setData(listData[i], isRech);
			return cell;
		};
	}

	public void onClickRecharge()
	{
		MainController.OpenUI("Charge");
	}
	void OnDestroy()
	{
		DataPort.activity.onValueChanged -= changData;
		// Clears the list so the table delegates cannot read stale tiers once the panel is gone.
		if (listData != null)
		{
			listData.Clear();
		}
		listData = null;
	}
}
