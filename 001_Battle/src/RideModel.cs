/*
 * Shows a ride model for the given Base_ride. Each UpdateUI destroys the previous model and
 * creates a new one through CreateRidingAPet. The callback places and scales it, copies this
 * object's layer to it and raises LoadComplete.
 */
using System;
using UnityEngine;
public class RideModel : UIDataController<Base_ride> {
    public Action LoadComplete;
    /// <summary>
    /// Uniform scale applied to the created model.
    /// </summary>
    public float size = 80;
    public bool isStopAnimation = false;
    [SerializeField] Transform modelContainer;
    RidingAPetModel ride;

    public override void UpdateUINull() {
        base.UpdateUINull();
        if(ride != null) {
            Destroy(ride.gameObject);
        }
    }

    public override void UpdateUI() {
        base.UpdateUI();
        if(ride != null) {
            Destroy(ride.gameObject);
        }

        // The model is configured only inside the callback, so ride stays at its old value until
        // the callback has run.
        RidingAPetModel.CreateRidingAPet(data.urlSwf, modelContainer, (m) => {
            ride = m;
            ride.transform.localPosition = new Vector3(0, 0, 0);
            ride.transform.localScale = Vector3.one * size;
            ride.transform.localEulerAngles = Vector3.zero;
            // Matching this object's layer keeps the model rendered by the same camera setup as
            // the UI it sits in.
            ride.gameObject.SetLayerRecursively(gameObject.layer);
            LoadComplete?.Invoke();
        },isStopAnimation);
    }

    /// <summary>
    /// Uses ride directly, so it needs a model created by UpdateUI first.
    /// </summary>
    public void setGrey(bool _grey) {
        ride.setGrey(_grey);
    }

    void OnDestroy() {
        LoadComplete = null;
    }
}
