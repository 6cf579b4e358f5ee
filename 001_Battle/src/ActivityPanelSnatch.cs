/*
 * Shows the treasure-snatch activity: a table of prize entries from base_activity_snatch and a
 * text log of draw records. setData calls the Init api; the reply loads the entries once, reloads
 * the table and rebuilds the log. The log switches between all players' records and the player's
 * own through OnClickAll and OnClickMy. It is rebuilt whenever the log data changes, and the whole
 * panel refreshes when snatch data changes.
 */
using GM;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

// 夺宝奇运
public class ActivityPanelSnatch : MonoBehaviour
{
	[SerializeField]
	TableView view;

	[SerializeField]
	GameObject cellRes;

	[SerializeField]
	Text txt_info;
	[SerializeField]
	GameObject btnAll;
	[SerializeField]
	GameObject btnMy;

	[SerializeField]
	Text txt_title;

	List<Base_activitySnatch> listData;
	bool isRech;

	bool isMyLog;

	void Awake()
	{
		txt_info.text = string.Empty;
		btnAll.gameObject.SetActive(true);
		btnMy.gameObject.SetActive(false);
		cellRes.gameObject.SetActive(false);
		setView();
	}

	// Use this for initialization
	void Start()
	{
		DataPort.activitySnatch.onValueChanged += changData;
		DataPort.activitySnatchLog.onValueChanged += changDataLog;
	}

	public void onEnterBefof()
	{

	}

	void changData(User_activitySnatch p)
	{
		callback(null);
	}
	void changDataLog(User_activitySnatchLog p)
	{
		setInfo();
	}

	public void setData()
	{

		JsonData dataJD = new JsonData();
		SocketController.api("Activity_snatch.Init", dataJD, callback, false);
	}

	void callback(JsonData param)
	{
		// Entries are loaded only once. The count delegate reads listData, so the table must not
		// reload before this first callback.
		if (listData == null)
		{
			listData = DB.DBManager.I.DBH.SelectDB<Base_activitySnatch>("base_activity_snatch", "1");
		}
		view.ReloadData();

		setInfo();
	}

	void setInfo()
	{
		string str = string.Empty;
		// Only the button for the other view is shown: in my-log mode the all button appears, and
		// the reverse.
		btnAll.gameObject.SetActive(isMyLog);
		btnMy.gameObject.SetActive(!isMyLog);
		List<User_activitySnatchLog> logListData;
		if (isMyLog)
		{
			txt_title.text = Language.Get(17055);
			logListData = DataPort.activitySnatchLog.GetDataMy();
		}
		else
		{
			txt_title.text = Language.Get(17056);
			logListData = DataPort.activitySnatchLog.GetDataAll();
		}

		// Records are ordered by id in descending order, so the highest id is listed first.
		logListData.Sort((a, b) =>
			{
				if (a.id > b.id) return -1;
				if (a.id < b.id) return 1;
				return 0;
			});

		for (int i = 0; i < logListData.Count; i++)
		{
			if (isMyLog)
			{
				// The player's own rows end with a status text: 17059 when isGet is set, otherwise
				// 17060 or 17061 depending on isOpen.
				if (logListData[i].isGet)
				{
					str += Language.Get(17057, new string[] { logListData[i].num.ToString(), logListData[i].content.ToString(), logListData[i].period.ToString() }, '?')
						+ Language.Get(17059) + "\n";
				}
				else
				{
					str += Language.Get(17057, new string[] { logListData[i].num.ToString(), logListData[i].content.ToString(), logListData[i].period.ToString() }, '?')
						+ (logListData[i].isOpen ? Language.Get(17060) : Language.Get(17061)) + "\n";
				}
			}
			else
			{
				// Rows for all players show the player's name where the player's own rows show
				// num.
				str += Language.Get(17058, new string[] { logListData[i].name, logListData[i].content.ToString(), logListData[i].period.ToString() }) + "\n";
			}
		}

		// The whole log is rebuilt as one string each time, one record per line.
		txt_info.text = str;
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
			ActivCellSnatch cell_cAp;
			if (cell == null)
			{
				cell = ((GameObject)GameObject.Instantiate(cellRes)).gameObject.GetComponent<RectTransform>();
				cell_cAp = cell.gameObject.GetComponent<ActivCellSnatch>();
			}
			else
			{
				cell_cAp = cell.gameObject.GetComponent<ActivCellSnatch>();
			}
			cell_cAp.setData(listData[i]);
			return cell;
		};
	}


	public void OnClickAll()
	{
		isMyLog = false;
		setInfo();
	}

	public void OnClickMy()
	{
		isMyLog = true;
		setInfo();
	}

	void OnDestroy()
	{
		if (listData != null)
		{
			listData.Clear();
		}
		listData = null;
		DataPort.activitySnatch.onValueChanged -= changData;
		DataPort.activitySnatchLog.onValueChanged -= changDataLog;
	}
}
