/*
 * Shows a confirmation panel for the dresses and rides the user has picked, then sends the picked
 * set to the server with "Dress.EquipDressAndRide". UpdateUI sorts the items in data into ones
 * that can be bought and ones that cannot, fills the two rows of cells, and adds up the cost in
 * spar. It sets saveDirectly when there is nothing to show, and OnAfterShow then runs
 * OnClickBtnBuyAndSave at once. The two button handlers build comma-separated id lists and call
 * ContinueClose once the server replies. ContinueClose runs the static callback CB and resumes the
 * view manager, while OnClickBtnClose clears CB and only hides the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;
using UnityEngine.UI;
using M;
using TMPro;
using DB;
using Server;

public class DressUpSaveController: UIViewController<List<System.Object>> {
	/// <summary>
	/// Run by ContinueClose after a successful save. OnClickBtnClose sets it to null instead of
	/// running it.
	/// </summary>
	public static System.Action CB;

    [SerializeField]
    private GameObject[] bgContainers;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private GameObject[] conRow;
    [SerializeField]
    private GameObject[] conComCell;
    [SerializeField]
    private Text[] txtSpar;
    [SerializeField]
    private Text txtTotalSpar;
    [SerializeField]
    private Text txtReminder;
    [SerializeField]
    private TextMeshProUGUI txtBtnCancel;
    [SerializeField]
    private TextMeshProUGUI txtBtnConfirm;

    /// <summary>
    /// Spar cost of the buyable items shown. OnClickBtnBuyAndSave compares it with the user's spar.
    /// </summary>
    private int expectSpar;
    private List<CommonCell> comCells = new List<CommonCell>();
    private const float TOTAL_H = 600f;
    private const float CON_BUY_H = 240f;
    private const float CON_CANTBUY_H = 180f;
    /// <summary>
    /// Set by UpdateUI when no item needs buying. OnAfterShow reads it, so UpdateUI must run before
    /// the view is shown.
    /// </summary>
    private bool saveDirectly;

    public override void UpdateUI() {
        base.UpdateUI();

        var buyables = new List<System.Object>();
        var cantBuys = new List<System.Object>();
        // A dress is buyable when it is not owned and IsDressCanBuy passes. An unowned dress that
        // cannot be bought counts as non-buyable only when its shopId is 0, so any other dress is
        // left out of both lists.
        foreach(var s in data) {
            if(s.GetType() == typeof(Base_dress)) {
                var d = s as Base_dress;
                if(!DataPort.dress.IsContainDressId(d.id)){

                    if(DataPort.dress.IsDressCanBuy(d)) {
                            buyables.Add(d);
                    } else {
                        if(d.shopId == 0) {
                            cantBuys.Add(d);
                        }
                    }
                }
            } else if(s.GetType() == typeof(Base_ride)) {
                var d = s as Base_ride;
                // Rides are sorted only under the Money buy type. Under Level, no ride enters
                // either list.
                switch(VersionInit.Instance.versionVo.rideBuyType) {
                case VersionEnum.RideBuyType.Money:
                    if(!DataPort.ride.IsContainRideId(d.id)) {
					
                        if(d.shopId == 0) {
                            cantBuys.Add(d);
                        } else {
                            if(DataPort.ride.IsCanBuyRide(d)) {
                                buyables.Add(d);
                            }
                        }
                    }

                    break;
                case VersionEnum.RideBuyType.Level:
                    break;
                }
            }
        }

        // Nothing to confirm: the panel backgrounds are hidden and the save runs on its own once
        // the view is shown.
        if(buyables.Count == 0 && cantBuys.Count == 0) {
            for(int i = 0; i < bgContainers.Length; i++) {
                bgContainers[i].SetActive(false);
            }
            saveDirectly = true;
            return;
        }

        expectSpar = 0;

        if(buyables.Count > 0) {
            // Only the first five buyables get a cell and are added into expectSpar. Unused slots
            // are hidden.
            for(int i = 0; i < 5; i++) {
                if(i < buyables.Count) {
                    var t = buyables[i].GetType();
                    var spar = 0;
                    if(t == typeof(Base_dress)) {
                        var shop = DBManager.I.DBH.GetBaseData<Base_shop>((buyables[i] as Base_dress).shopId);
                        if(shop != null) {
                            spar = shop.price;
                        }
                    } else {
                        var rideBuyData = (buyables[i] as Base_ride).price;
                        // The ride price is split on ':' and the second piece is parsed as the
                        // cost. For example, a price of "x:300" adds 300 to expectSpar.
                        spar = int.Parse(rideBuyData.ToArray(':')[1]);
                    }
					
                    expectSpar += spar;
                    txtSpar[i].text = Func.Obj2StringNumber(spar);
                    var cell = CommonCell.Create(conComCell[i].transform, buyables[i]);

                    comCells.Add(cell);
                } else {
                    conComCell[i].SetActive(false);
                }
            }
				
            var sp = DataPort.user.data.spar;
            // The total turns red when the user's spar is below expectSpar. Buying is still
            // checked again in OnClickBtnBuyAndSave.
            txtTotalSpar.text = (sp - expectSpar >= 0) ? Func.Obj2StringNumber(expectSpar) : "<color=red>" + Func.Obj2StringNumber(expectSpar) + "</color>";
        } else {
            // With no buyable row, row 1 moves up by CON_BUY_H (240) into its place and the
            // container shrinks by the same amount.
            conRow[0].SetActive(false);
            var rtCns = conRow[1].transform as RectTransform;
            var anP = rtCns.anchoredPosition;
            anP.y += CON_BUY_H;
            rtCns.anchoredPosition = anP;
            rtCns = container as RectTransform;
            var sizD = rtCns.sizeDelta;
            sizD.y -= CON_BUY_H;
            rtCns.sizeDelta = sizD;
        }
		
        if(cantBuys.Count > 0) {
            for(int i = 0; i < 5; i++) {
                if(i < cantBuys.Count) {
                    var cell = CommonCell.Create(conComCell[i + 5].transform, cantBuys[i]);
                    // Non-buyable items are shown greyed.
                    cell.setGrey(true, true);
                    comCells.Add(cell);
                } else {
                    conComCell[i + 5].SetActive(false);
                }
            }
        } else {
            // Hiding the non-buyable row shrinks the container by CON_CANTBUY_H (180). If both
            // layout branches run, it shrinks by 420 in total.
            conRow[1].SetActive(false);
            var rtCns = container as RectTransform;
            var sizD = rtCns.sizeDelta;
            sizD.y -= CON_CANTBUY_H;
            rtCns.sizeDelta = sizD;
        }

        // The zero-cost case shows only the confirm button, re-centred at x = 0, and hides the
        // cancel button's parent.
        if(expectSpar > 0) {
            txtReminder.text = Language.Get(30018);
            txtBtnConfirm.text = Language.Get(30019);
            txtBtnCancel.text = Language.Get(30020);
        } else {
            txtReminder.text = Language.Get(30021);

            txtBtnConfirm.text = Language.Get(30022);
            (txtBtnConfirm.transform.parent as RectTransform).SetAnchorPositionX(0);
            txtBtnCancel.transform.parent.gameObject.SetActive(false);
        }
    }

    protected override void OnAfterShow() {
        base.OnAfterShow();

        // Closing on "local_timeout" goes through OnClickBtnClose, so CB is dropped and the save
        // never finishes.
        SocketServer.AddHandleOnce("local_timeout", (jd) => {
            OnClickBtnClose();
        });

        if(saveDirectly) {
            // Invoke with a delay of 0 defers the save to a later frame instead of running it
            // inside OnAfterShow.
            Invoke("OnClickBtnBuyAndSave", 0f);
        }
    }

    private void ContinueClose() {
        // CB is not cleared here, so it stays set for the next use of this static field.
        if(CB != null) {

            CB();
        }

        if(DressUpController.Instance != null) {
            DressUpController.Instance.ModelsSetting(false);
        } else if(RideUpController.Instance != null) {
            RideUpController.Instance.HideModels();
        }

        UIViewManager.Continue();
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);

    }

    public void OnClickBtnNotBuy() {
        // A list starts as "" when its controller is open, so the server call below still happens
        // with nothing owned. It stays null when the controller is absent and no owned item is
        // found.
        string dressId = (DressUpController.Instance != null) ? "" : null;
        string rideId = (RideUpController.Instance != null) ? "" : null;
        foreach(var s in data) {
            if(s.GetType() == typeof(Base_dress)) {
                var d = s as Base_dress;
                if(DataPort.dress.IsContainDressId(d.id)) {
                    if(dressId == null) { dressId = ""; }
                    // Only items the user already owns are equipped here. Ids are gathered as
                    // ",12,15" and the leading comma is removed below to give "12,15".
                    dressId += "," + d.id;
                }

            } else if(s.GetType() == typeof(Base_ride)) {
                var d = s as Base_ride;

                if(DataPort.ride.IsContainRideId(d.id)) {
                    if(rideId == null) { rideId = ""; }
                    rideId += "," + d.id;
                }
            }
        }
		
        var jd = new JsonData();
		
        if(dressId != null) {
            dressId = dressId.Length > 0 ? dressId.Substring(1) : "";

            // "did" and "rid" are only sent when they are not empty.
            if(dressId.Length > 0) {
                jd["did"] = dressId;
            }
        }
		
        if(rideId != null) {
            rideId = rideId.Length > 0 ? rideId.Substring(1) : "";
			
            if(rideId.Length > 0) {
                jd["rid"] = rideId;
            }
        }

        var turnChange = new List<int>();
        if(RideUpController.Instance != null) {
            turnChange = RideUpController.Instance.GetChangedRide();
            if(turnChange.Count > 0) {
                // Rides changed in RideUpController are sent as a comma-joined "turnid" list.
                jd["turnid"] = turnChange.ToArray().ToString(",");
            }
        }
		
        // The request is sent if either id list is non-null, even when empty, or if any ride
        // changed. Otherwise the view closes without a server call.
        if(dressId != null || rideId != null || turnChange.Count > 0) {
            SocketController.api("Dress.EquipDressAndRide", jd, (j1) => {
                ContinueClose();
            }, true);
        } else {
            ContinueClose();
        }
    }

    public void OnClickBtnBuyAndSave() {
        long sp = DataPort.user.data.spar;
        // When saveDirectly triggered this call, expectSpar is 0, so this check passes whenever
        // spar is not negative.
        if((sp - expectSpar) >= 0) {
            string dressId = (DressUpController.Instance != null) ? "" : null;
            string rideId = (RideUpController.Instance != null) ? "" : null;
            foreach(var s in data) {
                if(s.GetType() == typeof(Base_dress)) {
                    var d = s as Base_dress;
                    // Every dress is sent, owned or not. Buying is left to the server.
                    if(dressId == null) { dressId = ""; }
                    dressId += "," + d.id;
                } else if(s.GetType() == typeof(Base_ride)) {
                    // rideId becomes "" as soon as any ride is present, even when the Level rule
                    // below skips it, so "rid" can be sent empty.
                    if(rideId == null) { rideId = ""; }
                    var d = s as Base_ride;
                    switch(VersionInit.Instance.versionVo.rideBuyType) {
                    case VersionEnum.RideBuyType.Money:
                        rideId += "," + d.id;
                        break;
                    case VersionEnum.RideBuyType.Level:
                        // Under the Level buy type, a ride is sent only if the user holds it with
                        // a level above 0.
                        var userRide = DataPort.ride.GetUserRideId(d.id);
                        if(userRide != null) {
                            if(userRide.lv > 0) {
                                rideId += "," + d.id;
                            }
                        }
                        break;
                    }

                }
            }
				
            JsonData jd = new JsonData();
				
            if(dressId != null) {
                dressId = dressId.Length > 0 ? dressId.Substring(1) : "";
                // Unlike OnClickBtnNotBuy, "did" and "rid" are sent even when they are empty
                // strings.
                jd["did"] = dressId;
            }
				
            if(rideId != null) {
                rideId = rideId.Length > 0 ? rideId.Substring(1) : "";
                jd["rid"] = rideId;
            }

            var turnChange = new List<int>();
            if(RideUpController.Instance != null) {
                turnChange = RideUpController.Instance.GetChangedRide();
                if(turnChange.Count > 0) {
                    jd["turnid"] = turnChange.ToArray().ToString(",");
                }
            }

            SocketController.api("Dress.EquipDressAndRide", jd, (j1) => {
                ContinueClose();
            }, true);
        } else {
            // When spar is short, a prompt is shown whose callback opens the "Charge" view. The
            // panel stays open.
            DataPort.tip.ViewAnswer(Language.Get(8), () => {
                MainController.OpenUI("Charge");
            });
        }
    }

    void Start() {
    }

    public void OnClickBtnClose() {
        // Hides the view without running CB, UIViewManager.Continue or the model reset done in
        // ContinueClose.
        CB = null;
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);

    }

    void OnDestroy() {
        // Clears every cell that UpdateUI created through CommonCell.Create.
        foreach(var c in comCells) {
            c.Clear();
        }
    }
}
