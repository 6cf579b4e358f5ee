/*
 * Shows the team of a formation type: the equipped ride as an icon cell, and each positioned pet
 * as a hero model on its stand. loadHero removes the earlier models and hides every stand before
 * rebuilding. OnDestroy does the same teardown and clears the ride cell before the base cleanup
 * runs.
 */
using UnityEngine;

public class CopyLoadHeroTW : CopyLoadHero {
	[SerializeField] GameObject[] standS;
	[SerializeField] HeroModel heroModleRes;
	[SerializeField] GameObject rideAdd;
	[SerializeField] Transform rideIconParen;

	System.Collections.Generic.List<HeroModel> listHeroModel;
	CommonCell rideCell;

	private void Start()
	{
		
	}
	public override void loadRide() {
		User_ride rideAttr = DataPort.ride.GetEquipedUserRide(formationType);
		if (rideAttr != null)
		{
			// The ride icon and the add button are shown or hidden by X scale rather than by
			// activation. The ride cell is created once and then reused.
			rideIconParen.transform.SetLocalScaleX(1);
			rideAdd.transform.SetLocalScaleX(0);
			
			if (rideCell == null)
			{
				rideCell = CommonCell.Create(rideIconParen, rideAttr.BaseRide);
				rideCell.onPointerDown = onClickRideCell;
			}
			else
			{
				rideCell.Data = new CommonCellData(rideAttr.BaseRide);
			}
		}
		else
		{
			rideAdd.transform.SetLocalScaleX(1);
			if (rideCell != null)
			{
				// With no ride equipped, the cell's data is cleared but the cell is kept for the
				// next loadRide.
				rideCell.Data = null;
			}
			rideIconParen.transform.SetLocalScaleX(0);
		}

	}

	void onClickRideCell(CommonCell cell)
	{
	}

	public override void loadHero ()
	{
		//隱藏顯示
		if (listHeroModel != null) {
			for (int i = 0; i < listHeroModel.Count; i++) {
				Destroy (listHeroModel [i].gameObject);
			}
			listHeroModel.Clear ();
		}
		for (int i = 0; i < standS.Length; i++) {
			standS [i].gameObject.SetActive (false);
		}
		listHeroModel = new System.Collections.Generic.List<HeroModel> ();

		System.Collections.Generic.List<User_pet> list = DataPort.pet.GetUserPetsInPosition (formationType);
		int index = 0;
		for (int i = 0; i < list.Count; i++) {
			// Pet positions count from 1, so position 1 goes on standS[0].
			index = getPetPosition (list [i]);
			if (index <= standS.Length) {
				//出現
				HeroModel model = Instantiate (heroModleRes);
				// Each model's FollowObjRes and BoxCollider2D are turned off on this screen.
				FollowObjRes fol = model.GetComponent<FollowObjRes> ();
				if (fol) {
					fol.enabled = false;
				}
				BoxCollider2D box = model.GetComponent<BoxCollider2D> ();
				if (box) {
					box.enabled = false;
				}
				standS [index - 1].gameObject.SetActive (true);
				model.transform.SetParent (standS [index - 1].transform, false);
				model.Data = list [i];
				listHeroModel.Add (model);
			}
		}
	}

	protected override void OnDestroy() {
		if(rideCell != null) {
			rideCell.Clear();
		}
		//隱藏顯示
		if (listHeroModel != null) {
			for (int i = 0; i < listHeroModel.Count; i++) {
				Destroy (listHeroModel [i].gameObject);
			}
			listHeroModel.Clear ();
		}
		base.OnDestroy ();
	}
}
