/*
 * Shows the sign-in reward list and switches between a weekly set and a daily set. setData picks
 * the list, toggles the header images and asks the server to reset sign data. The server's reply,
 * and any later change to DataPort.sign, reloads the table and passes it the current sign count.
 * setData must run before the table asks for cells, because the count delegate reads listData.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

// 签到
public class ActivityPanelSign : MonoBehaviour
{
	[SerializeField]
	TableView view;

	[SerializeField]
	GameObject weekImg;

	[SerializeField]
	GameObject daysImg;

	[SerializeField]
	GameObject cellRes;

	List<Base_sign> listData;
	bool isWeek;
	// Use this for initialization
	void Awake()
	{
		cellRes.gameObject.SetActive(false);

		setView();
	}

	// Use this for initialization
	void Start()
	{
		DataPort.sign.onValueChanged += changData;
	}

	public void onEnterBefof()
	{
	}

	void changData(User_sign p)
	{
		callback(null);
	}

	public void setData(bool _isWeek)
	{
		// The list is fetched only on first use or when the type changes: weekly uses type 0 and
		// daily uses the SIGN type.
		if (listData == null || isWeek != _isWeek)
		{
			listData = DataPort.sign.BaseListBuyType(_isWeek ? 0 : (int)VersionEnum.SignType.SIGN);
		}
		isWeek = _isWeek;

		weekImg.gameObject.SetActive(isWeek);
		daysImg.gameObject.SetActive(!isWeek);
		JsonData dataJD = new JsonData();
		SocketController.api("Sign.resetData", dataJD, callback, false);
	}

	void callback(JsonData param)
	{
		// Only the first sign record is read. Its weekly or daily sign count, whichever matches
		// the mode, becomes the index given to ReloadData.
		int _number = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;

		view.ReloadData(_number);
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
			ActivCellSign cell_cAp;
			if (cell == null)
			{
				cell = ((GameObject)GameObject.Instantiate(cellRes)).gameObject.GetComponent<RectTransform>();
				cell_cAp = cell.gameObject.GetComponent<ActivCellSign>();
			}
			else
			{
				cell_cAp = cell.gameObject.GetComponent<ActivCellSign>();
			}
			cell_cAp.setData(listData[i]);
			return cell;
		};
	}

	void OnDestroy()
	{
		DataPort.sign.onValueChanged -= changData;
		// Clears the list so the table delegates cannot read stale entries once the panel is gone.
		if (listData != null)
		{
			listData.Clear();
		}
		listData = null;
	}
}
