/*
 * Runs the gold exchange panel. Start creates the shared static GoldPointingModel, asks the server
 * for today's exchange list, and subscribes to user and exchange-record changes. The callbacks
 * refresh GoldPointingView and switch RecordGoldView between its first-time and default layouts.
 * OnDestroy removes both handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GoldPointingController : MonoBehaviour {
	[SerializeField]
	private GoldPointingView goldPointingView;
	[SerializeField]
	private RecordGoldView recordGoldView;
	[SerializeField]
	private GameObject effect;

	/// <summary>
	/// Static so that GoldPointingView can read it; it exists only after Start has run and is
	/// replaced each time a controller starts.
	/// </summary>
	public static GoldPointingModel goldPointingModel;

	public static void Open(Transform parentUI){
		UIViewSwitcher.LoadToState(parentUI, "GoldPointing", ViewState.Show, null, false);
	}

	public void HideBeforEnter(){
		effect.SetActive(false);
	}

	private void Start(){
		goldPointingModel = new GoldPointingModel();
		JsonData data = new JsonData();
		SocketController.api("GoldPointing.GetTodayGoldPointingList", data, GetTodayGoldPointingListCB, true);
		DataPort.user.onValueChanged += ChangeUserValue;
		DataPort.goldPointting.onValueChanged += ChangeListLength;
	}

	/// <summary>
	/// A value of zero or less picks FIRST and anything else DEFAULT, the same rule the list
	/// callback applies to the record count.
	/// </summary>
	private void ChangeListLength(int obj){
		if(obj <= 0){
			recordGoldView.Show(GoldPointingModel.GoldenType.FIRST);
		}else{
			recordGoldView.Show(GoldPointingModel.GoldenType.DEFAULT);
		}
	}

	private void GetTodayGoldPointingListCB(JsonData obj){
		goldPointingView.Show();
		List<User_gold_pointing> records = DataPort.goldPointting.GetAllUserGoldPoint();
		// The records come from DataPort.goldPointting rather than from the reply object, so they
		// must already be stored by the time this callback runs.
		if(records.Count <= 0){
			recordGoldView.Show(GoldPointingModel.GoldenType.FIRST);
		}else{
			recordGoldView.Show(GoldPointingModel.GoldenType.DEFAULT);
		}
	}

	private void ChangeUserValue(User obj){
		goldPointingView.Show();
	}

	private void OnDestroy(){
		DataPort.user.onValueChanged -= ChangeUserValue;
		DataPort.goldPointting.onValueChanged -= ChangeListLength;
	}

	public void ViewVipPrivilege(){
		VipController.Open(transform.parent, VIPType.OrdinaryVip, ViewState.Show, true, true);
	}

	public void ClosePanel(){
		MainController.CloseUI("GoldPointing", false);
	}

	public void DestoryThePanel(){
		Destroy(gameObject);
	}
}
