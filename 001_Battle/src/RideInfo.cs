/*
 * Shows a ride's icon, description and "name level" title. An owned ride uses its user data;
 * otherwise the base ride is shown at level 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using LitJson;
public class RideInfo : UIDataController<Base_ride> {
    [SerializeField] RideComCell rideComCell;
    [SerializeField] Text txtRideName;
    [SerializeField] Text txtRideInfo;
    public override void UpdateUI() {
        base.UpdateUI();
        User_ride uRide = DataPort.ride.GetUserRideId(data.id);
        if(uRide != null) {
            rideComCell.Data = uRide.BaseRide;
            txtRideInfo.text = uRide.BaseRide.info;
            int l = uRide.lv;
            int m = uRide.BaseRide.lvMax;
            // Shows "Max" once the level reaches lvMax: 3 of 10 gives "3/10", 10 of 10 gives
            // "Max".
            string strlv = l < m ? l + "/" + m : "Max";
            txtRideName.text = Language.Get(30058, new string[] { uRide.BaseRide.name, strlv });
        }else {
            rideComCell.Data = Data;

            txtRideInfo.text = Data.info;
            txtRideName.text = Data.name;
            // An unowned ride always shows 0 over lvMax.
            string lv = "0/" + Data.lvMax;
            txtRideName.text = Language.Get(30058, new string[] { Data.name, lv });
        }
    }
}
