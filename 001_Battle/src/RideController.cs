/*
 * Lists ride groups and switches between that list and a detail view of one group. UpdateDataUI
 * builds the display order, OnUpdateCell binds each group to a RideGroupListCell, and clicking a
 * cell hides the list and opens rideDetail until OnHideRideDetail restores it. Instance holds the
 * live controller between Awake and OnDestroy.
 */
using System;
using System.Collections.Generic;
using M;
using DB;
using UnityEngine;

public class RideController: DataListController<Base_ride_group> {
	[SerializeField]
	private RideDetailController rideDetail;

	public static RideController Instance;

	protected override void Awake ()
	{
		base.Awake ();

		Instance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Instance = null;
	}

	protected override void OnBeforeShow ()
	{
		base.OnBeforeShow ();
		// The order is rebuilt each time the view opens. If the detail panel was left open, the
		// list is shown again instead.
		UpdateDataUI ();

		if (rideDetail.gameObject.activeSelf) {
			tbView.gameObject.SetActive (true);
			rideDetail.gameObject.SetActive (false);
		}

		WeakTip.NextStep ("rideTab", false);

		ReloadToTopWithAnimation ();
		
	}

	public void UpdateDataUI()
	{

		// Groups come from the database ordered by their sort column.
		var rideGroupAll = DBManager.I.DBH.SelectDB<Base_ride_group> ("base_ride_group", "", "sort");
		var allGroupId = new List<int> ();
		for (int i = 0; i < rideGroupAll.Count; i++) {
			allGroupId.Add (rideGroupAll [i].id);
		}


		var userRideEquip = DataPort.ride.GetEquipedUserRide (FormationType.NORMAL);

		// The group of the ride equipped in the NORMAL formation is moved to the front.
		if (userRideEquip != null) {
			var tempIndex = allGroupId.FindIndex((d) => {
				return d == userRideEquip.BaseRide.groupId;
			});
			allGroupId.RemoveAt(tempIndex);
			allGroupId.Insert (0, userRideEquip.BaseRide.groupId);
		}


		int curTime = Singleton.Instance.curServerTime;
		// A hatching ride is one with level 0 and a hatchTime still in the future. Its group is
		// removed here and put back at index 0 at the end, ahead of the equipped group.
		var hatchRides = DataPort.ride.GetUserRides (true).Find (d => d.lv == 0 && d.hatchTime > 0 && (d.hatchTime - curTime) > 0); 

		int hasHatchRide = -1;
		if (hatchRides != null) {
			var tempIndex = allGroupId.FindIndex((d) => {
				return d == hatchRides.BaseRide.groupId;
			});
			allGroupId.RemoveAt(tempIndex);

			hasHatchRide = hatchRides.BaseRide.groupId;

		}

		var userRides = DataPort.ride.GetUserRides (true);
		var hasRide = new List<int> ();
		var hasNonRide = new List<int> ();
		// Groups where GetLastestUserRide finds a user ride come before groups with none, and each
		// set keeps its earlier order. For example, with sorted groups [A,B,C,D], C equipped, B
		// hatching, and rides in C and D: [C,A,B,D], then [C,A,D], then [C,D,A], and finally
		// [B,C,D,A].
		for (int i = 0; i < allGroupId.Count; i++) {
			var ur = DataPort.ride.GetLastestUserRide(allGroupId [i],userRides);
			if (ur != null) {
				
				
				hasRide.Add (ur.BaseRide.groupId);
			} else {
				hasNonRide.Add (allGroupId [i]);
			}
		}

		var byUserDatas = new List<Base_ride_group> ();

		for (int i = 0; i < hasRide.Count; i++) {

			byUserDatas.Add (rideGroupAll.Find (d => {
				return d.id == hasRide [i];
			}));
		}
		for (int i = 0; i < hasNonRide.Count; i++) {

			byUserDatas.Add (rideGroupAll.Find (d => {
				return d.id == hasNonRide [i];
			}));
		}

		if (hasHatchRide != -1) {
			byUserDatas.Insert (0, rideGroupAll.Find (d => {
				return d.id == hasHatchRide;
			}));
		}
		dataList = byUserDatas;
	}



	protected override void OnNewCell (RectTransform cell, int i)
	{
		base.OnNewCell (cell,i);
		var c = cell.GetComponent<RideGroupListCell> ();
		// Cell clicks open the detail view through OnShowDetailFromRideGroupListCell.
		c.onClickRideGroupListCellCall = OnShowDetailFromRideGroupListCell;

	}

	protected override void OnUpdateCell (RectTransform cell,int i)
	{
		base.OnUpdateCell (cell,i);
		var c = cell.GetComponent<RideGroupListCell> ();
		c.Data = dataList[i];
		c.OnClickGoToCardDrawAct = OnClickGoToCardDraw;

	}

    public void OnClickGoToCardDraw(Base_ride br) {
        
        // The card-draw view "ChouCardV2" opens only when CommonAPI.IsHas returns false for
        // GoToCardDraw.
        if(!CommonAPI.IsHas(GoToCardDraw)) {
            GoToCardDraw(null);
        }
    }

    private void GoToCardDraw(System.Object obj) {
		MainController.OpenUI ("ChouCardV2", null, DrawHeroCardV2.Type_Card);
	}

	public void OnShowDetailFromRideGroupListCell(RideGroupListCell c)
	{
		// The list is hidden while the detail shows. OnHideRideDetail reverses this and reloads
		// the table.
		tbView.gameObject.SetActive (false);
		rideDetail.OnShowFromRideGroupListCell (c);
	}

	public void OnHideRideDetail()
	{
		tbView.gameObject.SetActive (true);
		tbView.ReloadData (-2, false);
	}



}
