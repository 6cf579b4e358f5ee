/*
 * Lists the timed shop's items in a table view and shows two countdowns: one to the activity's end
 * and one to the next shop refresh. Awake finds the activity record, wires the table delegates and
 * asks the server for shop data. Every reload reads the shared list held by DataPort.activity, so
 * a server reply or an activity change only has to call ReloadData. Update recomputes the
 * countdowns once per new server second and, when a new refresh cycle starts, asks the server to
 * reset the shop. A purchase is checked locally for end time, VIP level and spar balance before
 * the buy request is sent.
 */
using GM;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using DB;

// 商店 限时
// 礼包
public class ActivityPanelShop : MonoBehaviour
{
	[SerializeField]
	TableView view;

	[SerializeField]
	GameObject cellRes;

	[SerializeField]
	Text txt_refreshTime;

	[SerializeField]
	Text txt_endTime;

	Base_activity baseActiv;
	long endTimer;
	List<Base_activityShop> listData
	{
		get
		{
			return DataPort.activity.baseActShop;
		}
	}

	float t = 0;
	int timeCur;

	int reTime = 0;

	int timeEnd = 0;

	int timeRe_last = 0;

	void Awake()
	{
		// With no activity of the BuyTimer id, the panel shows a tip and destroys itself; the
		// later methods either check baseActiv for null or assume Awake got past this point.
		baseActiv = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.BuyTimer);
		if (baseActiv == null)
		{
			DataPort.tip.ViewSys(Language.Get(17015));
			Destroy(gameObject);
		}
		else
		{
			endTimer = baseActiv.changeTimer(baseActiv.time_e);
			// Both values start at the full refresh period, so the first tick can never look like
			// a countdown jump: the remaining seconds are never larger than reTime.
			reTime = timeRe_last = (int)baseActiv.propertyDataSeven["reTime"];

			cellRes.gameObject.SetActive(false);
			setView();
			toapi();
		}
	}

	// Use this for initialization
	void Start()
	{
		DataPort.activity.onValueChanged += changData;
	}

	public void onEnterBefof()
	{

	}

	// Update is called once per frame
	void Update()
	{
		ViewTime();
	}


	void ViewTime()
	{
		// Runs only once per change of server second, however often Update fires.
		if (baseActiv == null || timeCur == Singleton.Instance.curServerTime)
		{
			return;
		}
		timeCur = Singleton.Instance.curServerTime;

		// Seconds left in the current refresh cycle, counted from the activity's start. With
		// reTime 3600 and 4000 seconds elapsed, 4000 % 3600 = 400, which leaves 3200. A reTime of
		// 0 would make the modulo throw.
		int remainingSeconds = reTime - ((timeCur - (int)baseActiv.changeTimer(baseActiv.time_s)) % reTime);
		timeEnd = (int)baseActiv.changeTimer(baseActiv.time_e) - (int)Singleton.Instance.curServerTime;
		if (timeEnd > 0)
		{
			if (timeEnd > 3600)
			{
				txt_endTime.text = Language.Get(17048, new string[] { Func.dateFormat("d h:m:s", timeEnd) });
			}
			else if (timeEnd != 0)
			{
				txt_endTime.text = Language.Get(17048, new string[] { Func.dateFormat("h:m:s", timeEnd) });
			}

			txt_refreshTime.text = Language.Get(17049, new string[] { Func.dateFormat("h:m:s", remainingSeconds) });
			
			// 差10秒后重置
			if (timeRe_last + 10 < remainingSeconds)
			{
				toapi(true);
			}
			
			timeRe_last = remainingSeconds;
		}
		else
		{
			txt_refreshTime.text = Language.Get(17049) + "-";
			txt_endTime.text = Language.Get(17050);
		}
	}

	void changData(User_activity p)
	{
		setData();
	}

	public void toapi(bool isReset = false)
	{
		JsonData dataJD = new JsonData();
		dataJD["isReset"] = isReset;
		SocketController.api("Activity_shop.getData", dataJD, delegate (JsonData _data) {
            setData();
		});
	}

	public void setData()
	{
		view.ReloadData();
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
			ActivCellShop cell_cAp;
			if (cell == null)
			{
				cell = ((GameObject)GameObject.Instantiate(cellRes)).gameObject.GetComponent<RectTransform>();
				cell_cAp = cell.gameObject.GetComponent<ActivCellShop>();
			}
			else
			{
				cell_cAp = cell.gameObject.GetComponent<ActivCellShop>();
			}
			cell_cAp.setData(listData[i], p =>
			{
				OnClickBtn(p);
			});
			return cell;
		};
	}

	void OnClickBtn(Base_activityShop dataBase)
	{
		// timeEnd is set only by ViewTime, so it stays 0 until the first Update runs, and
		// purchases are refused until then.
		if (timeEnd <= 0)
		{
			DataPort.tip.ViewSys(Language.Get(17039));
			return;
		}

		if (dataBase.vip > DataPort.user.data.vip)
		{
			DataPort.tip.ViewSys(Language.Get(17042));
			return;
		}

		if (DataPort.user.data.spar < dataBase.curPrice)
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
			{
				MainController.OpenUI("Charge");
			});
			return;
		}

		JsonData dataJD = new JsonData();
		dataJD["aid"] = dataBase.id;
		SocketController.api("Activity_shop.buy", dataJD, delegate (JsonData _data) {
			// For type 2 items the user's bought count is raised locally before the table reloads,
			// so the cell shows the new count without waiting for another fetch.
			if (dataBase.type == 2)
			{
				User_activityShop data = DataPort.activity.GetUserShop(dataBase.id);
				data.cur++;
			}
			DataPort.tip.ViewAwardList(_data["addWards"].ToString());
			setData();
		});
	}

	void OnDestroy()
	{
		DataPort.activity.onValueChanged -= changData;
	}
}
