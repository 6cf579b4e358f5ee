/*
 * Shows a formation's ride and pet models on fixed stand slots. loadRide toggles the ride model
 * and shifts this object's x anchor. loadHero rebuilds one hero model per pet from a template each
 * time it is called. Spawned models are tracked in listHeroModel so that the next load and
 * OnDestroy can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopyLoadHeroCH : CopyLoadHero {

    [SerializeField]
    GameObject[] standS;
    [SerializeField]
    RideModel standHelp;
    [SerializeField]
    HeroModel heroModleRes;
    List<HeroModel> listHeroModel;
    // Use this for initialization
    void Start() {

    }

    public override void loadRide() {
        User_ride ride = DataPort.ride.GetEquipedUserRide(formationType);
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        // With a ride, the model is shown and the group sits at x 0. With no ride, the model is
        // hidden and the group moves to x -60. The y value is kept in both cases.
        if (ride != null) {
            standHelp.gameObject.SetActive(true);
            standHelp.Data = ride.BaseRide;
            rect.anchoredPosition = new Vector2(0,rect.anchoredPosition.y);
            
        } else {
            standHelp.Data = null;
            standHelp.gameObject.SetActive(false);
            rect.anchoredPosition = new Vector2(-60, rect.anchoredPosition.y);
        }
    }

    public override void loadHero() {
        if (listHeroModel != null) {
            for (int i = 0; i < listHeroModel.Count; i++) {
                Destroy(listHeroModel[i].gameObject);
            }
            listHeroModel.Clear();
        }

        for (int i = 0; i < standS.Length; i++) {
            standS[i].gameObject.SetActive(false);
        }

        listHeroModel = new List<HeroModel>();

        List<User_pet> listHelp = DataPort.pet.GetUserPetsInPosition(formationType);

        int position = 0;
        for (int i = 0; i < listHelp.Count; i++) {
            position = getPetPosition(listHelp[i]);
            // Positions are 1-based, so position 1 uses standS[0]. A pet whose position exceeds
            // the stand count gets no model, and stands with no pet stay hidden.
            if (position <= standS.Length) {
                HeroModel h0 = Instantiate(heroModleRes);
                // The follow and collider components are switched off on each display copy.
                FollowObjRes fr = h0.GetComponent<FollowObjRes>();
                if (fr) {
                    fr.enabled = false;
                }

                BoxCollider2D box = h0.GetComponent<BoxCollider2D>();
                if (box) {
                    box.enabled = false;
                }

                standS[position - 1].gameObject.SetActive(true);
                h0.transform.SetParent(standS[position - 1].transform, false);
                h0.Data = listHelp[i];
                listHeroModel.Add(h0);
            }
        }
    }

    protected override void OnDestroy() {
        if (listHeroModel != null) {
            for (int i = 0; i < listHeroModel.Count; i++) {
                Destroy(listHeroModel[i].gameObject);
            }
            listHeroModel.Clear();
        }
        base.OnDestroy();
    }
}
