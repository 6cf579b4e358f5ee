/*
 * Displays one ride in a list cell with a 3D model, a selection mark and an overlay for rides the
 * user does not own. UpdateData sets the owned and clickable flags, MaterialT greys the model once
 * it has loaded, and clicks are forwarded through OnClickRide only for owned rides.
 */
using UnityEngine;
using System;
using M;
using UnityEngine.EventSystems;

public class RideActiveCell: UIDataController<Base_ride>, IPointerClickHandler {

	[SerializeField]
	private RideModel rideModel;
	[SerializeField]
	private GameObject right;
	[SerializeField]
	private GameObject active;
	public Action<Base_ride> OnClickRide;

	/// <summary>
	/// True when the user does not own the ride. It drives both the overlay and the grey model.
	/// </summary>
	private bool IsNotActive;
	private bool CanClick;
	void MaterialT()
	{
		
		if(rideModel!=null){
			
			rideModel.setGrey(IsNotActive);
		}

	}

	public override void UpdateUI ()
	{
		if (this.Data == null)
		{
			return;
		}

		base.UpdateUI ();

		if(rideModel.LoadComplete == null)
		{
			// The load callback is attached only once. Its 0.15 s delayed grey-out reads
			// IsNotActive as UpdateData left it.
			rideModel.LoadComplete = delegate ()
			{
				
				Invoke("MaterialT",0.15f);
			};
		}
		UpdateData ();

		// The model's data is assigned only the first time, so later updates keep the same model.
		if (rideModel.Data == null)
		{
			rideModel.Data = data;

		}
		
	}

	private void UpdateData()
	{
		var userRide = DataPort.ride.GetUserRideId (data.id);
		bool isRight = false;
		IsNotActive = false;
		if (userRide != null) {
			CanClick = true;
			// The mark shows when the ride is the one stored for its group in RideUpController's
			// tempFantansy.
			isRight = RideUpController.Instance.tempFantansy [data.groupId] == data.id;

		} else {
			CanClick = false;
			IsNotActive = true;
		}
			
		if (right != null) {
			right.SetActive (isRight);
		}

		if (active != null) {
			active.SetActive (IsNotActive);
		}
	}
		
	public void OnPointerClick(PointerEventData eventData) {
		if (OnClickRide!=null && CanClick) {
			OnClickRide(data);
		}
	}


	void OnDestroy()
	{
		this.OnClickRide = null;
		// Cancels a pending MaterialT that could otherwise run after destruction.
		this.CancelInvoke ();
	}

	public override void UpdateUINull ()
	{
		base.UpdateUINull ();
		rideModel.Data = null;
	}


}
