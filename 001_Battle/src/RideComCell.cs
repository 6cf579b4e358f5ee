/*
 * Shows a ride cell that is greyed when the user does not own the ride and marked when it is
 * equipped in RideUpController, and passes clicks on to onClick after the base handling.
 */
using System;

using M;
using DB;


public class RideComCell: DressUpComCell<Base_ride> {
    public Action<RideComCell> onClick;

    public override void UpdateUI() {
        base.UpdateUI();
		
		var isHas = DataPort.ride.IsContainRideId(this.data.id);
		 
        SetGrey(!isHas);
		
        SetMark(RideUpController.Instance.IsRideEquiped(this.data.id));
		
    }

    protected override void OnClickCommonCell(CommonCell c) {
        base.OnClickCommonCell(c);
        if(onClick != null) {
            onClick(this);
        }
    }
	
	
}
