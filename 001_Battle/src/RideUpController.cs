/*
 * Runs the ride dressing screen. It keeps two rides: the role's ride from user data
 * (equipedRideOri) and the ride being previewed (equipedRide). It also keeps two maps from ride
 * group to ride id: the stored choice and the pending choice. OnAfterShow first settles eggs whose
 * hatch time has passed, through a tip and Ride.hatchEnd; then ShowUI refreshes the model, both
 * maps, the property panel and the ride list. Preview calls such as OnEquipBaseRide and
 * ChangeFanst change only local state. On close, isChanged compares both layers, and any
 * difference opens DressUpSave instead of closing directly.
 */
using LitJson;
using M.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RideUpController : UIViewController
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. isChanged returns false while it is null, so it
    /// reports changes only while the screen exists.
    /// </summary>
    public static RideUpController Instance = null;
    [SerializeField]
    private HeroModel modelRole;
    [SerializeField]
    private RideModel modelRide;
    [SerializeField]
    private RideController rideController;
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private GameObject[] preEffRide;
    [SerializeField]
    private PointerButton buttonAdd;
    [SerializeField]
    private TipProperty tipProperty;
    /// <summary>
    /// The ride the main role has equipped according to user data; only UpdataUI sets it.
    /// </summary>
    private Base_ride equipedRideOri = null;
    /// <summary>
    /// The ride being previewed. It starts equal to equipedRideOri and moves with OnEquipBaseRide,
    /// and isChanged compares the two.
    /// </summary>
    private Base_ride equipedRide = null;
    private User_pet userRole = null;
    private Vector3 POS_ROLE_WITHOUT_RIDE = new Vector3(0, -322, 0);
    private Vector3 POS_ROLE_WITH_RIDE = new Vector3(-64, -376, 0);
    private DressUpPage openPage = DressUpPage.Ride;
    /// <summary>
    /// Maps group id to the ride id stored in user data; SaveFantasyData rebuilds it on every call.
    /// </summary>
    public Dictionary<int, int> currentFantansy = new Dictionary<int, int>();
    /// <summary>
    /// Maps group id to the ride the player has picked. Entries survive SaveFantasyData unless an
    /// upgrade resyncs them, and GetChangedRide reports every group where this differs from
    /// currentFantansy.
    /// </summary>
    public Dictionary<int, int> tempFantansy = new Dictionary<int, int>();
    [SerializeField]
    private AudioClip[] rideAudio;
    private RideHatchReNew reNew;
    /// <summary>
    /// Tells ShowUI whether to attach a RideHatchReNew component. OnAfterShow resets it to true and
    /// clears it when no egg is hatching or when expired eggs are being settled.
    /// </summary>
    private bool listen = true;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        tipProperty.SetTarget(new int[] { -254, -21 });
        UIController.instance.setCameraUIBackActive(true);
    }
    private void OnEnable()
    {
        // The handler is subscribed while the screen is enabled and removed in OnDisable, so VIP
        // changes refresh the list and model only while the screen is active.
        DataPort.vip.onValueChange += OnVipChange;
    }
    private void OnDisable()
    {
        DataPort.vip.onValueChange -= OnVipChange;
    }

    void OnVipChange(User_vip uv)
    {
        if (RideController.Instance != null)
        {
            RideController.Instance.UpdateDataUI();
            RideController.Instance.tbView.ReloadData(-2);
        }
        UpdataUI();
    }
    void OnDestroy()
    {
        Instance = null;

        // Turns off the food currency display that OnAfterShow turns on, and the back camera that
        // Awake turns on.
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_FOOD, false);
        if (UIController.instance != null)
            UIController.instance.setCameraUIBackActive(false);

        DestroyReNew();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        // Removes the hatch listener while the screen is hidden; ShowUI attaches a new one on the
        // next show.
        DestroyReNew();
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        MissionListController.RideEggMissionComp();//孵蛋里手动触发成就
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_FOOD, true);
        listen = true;

        // An egg is a user ride at level 0 with a hatch time set. For example, with a server time
        // of 1100, an egg due at 1000 gives -100 and is collected, while one due at 1200 gives 100
        // and is left to the listener.
        var data = DataPort.ride.GetUserRides(true).FindAll(d => d.lv == 0 && d.hatchTime > 0);
        if (data.Count > 0)
        {
            List<string> ls = new List<string>();

            foreach (var item in data)
            {
                if (item.hatchTime > 0)
                {
                    var time = item.hatchTime - Singleton.Instance.curServerTime;
                    if (time <= 0)
                    {
                        ls.Add(item.rid.ToString());
                    }
                }
            }

            if (ls.Count > 0)
            {
                // Expired eggs are settled here, so no listener is attached. The tip shows the
                // first expired ride, and when the tip hides, every collected id goes to
                // Ride.hatchEnd, whose reply calls ShowUI again.
                listen = false;
                var br = DataPort.ride.ListBase.Find(d => d.id == int.Parse(ls[0]));
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideHatchComplete", ViewState.Show,
                br, true, false, false, o =>
                {
                    var v = o.GetComponent<UIView>();
                    v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                    {
                        JsonData jd = new JsonData();
                        jd["rid"] = ls.ToArray().ToString(",");
                        SocketController.api("Ride.hatchEnd", jd, ShowUI);
                    });
                });
            }
        }
        else
        {
            listen = false;
        }
        // ShowUI runs in every case, so when eggs have expired the UI is drawn once now and again
        // after the hatchEnd reply.
        ShowUI();
    }

    /// <summary>
    /// The JsonData parameter lets ShowUI serve as the Ride.hatchEnd callback; its content is not
    /// read.
    /// </summary>
    private void ShowUI(JsonData jd = null)
    {
        if (listen)
        {
            reNew = this.gameObject.AddComponent<RideHatchReNew>();
            reNew.OnActionCall = (jjd) =>
            {
                // The listener is removed as soon as a result arrives, before any tip is opened.
                DestroyReNew();
                if (jjd.Keys.Contains("user_ride"))
                {
                    // user_ride can be an array or a single object. In both shapes only rides with
                    // a hatch time get a completion tip, and closing each tip refreshes the whole
                    // UI.
                    if (jjd["user_ride"].IsArray)
                    {
                        for (var i = 0; i < jjd["user_ride"].Count; i++)
                        {
                            var userData = new User_ride(jjd["user_ride"][i]);
                            if (userData.hatchTime > 0)
                            {
                                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideHatchComplete", ViewState.Show,
                                userData.BaseRide, true, false, false, o =>
                                {
                                    var v = o.GetComponent<UIView>();
                                    v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                                    {
                                        UpdateTotalUI();
                                    });
                                });
                            }
                        }
                    }
                    else
                    {
                        DestroyReNew();
                        var userData = new User_ride(jjd["user_ride"]);
                        if (userData.hatchTime > 0)
                        {
                            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideHatchComplete", ViewState.Show,
                            userData.BaseRide, true, false, false, o =>
                            {
                                var v = o.GetComponent<UIView>();
                                v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                                {
                                    UpdateTotalUI();
                                });
                            });
                        }
                    }
                }
            };
        }

        UpdataUI();
        // Shows the ride list if it is hidden; otherwise refreshes it in place through
        // UpdateDataUI and ReloadToTop.
        if (rideController.GetComponent<UIView>().viewState == ViewState.Hide)
        {
            UIViewSwitcher.SetState("RideController", ViewState.Show);
        }
        else
        {
            rideController.UpdateDataUI();
            rideController.ReloadToTop();
        }
    }

    private void DestroyReNew()
    {
        if (reNew != null)
            Destroy(reNew);
        reNew = null;
    }

    /// <summary>
    /// The same refresh as the end of ShowUI, run after a hatch completion tip closes.
    /// </summary>
    private void UpdateTotalUI()
    {
        UpdataUI();
        if (rideController.GetComponent<UIView>().viewState == ViewState.Hide)
        {
            UIViewSwitcher.SetState("RideController", ViewState.Show);
        }
        else
        {
            rideController.UpdateDataUI();
            rideController.ReloadToTop();
        }
    }

    public void UpdataUI()
    {
        userRole = DataPort.pet.GetRoleMain();
        // Both ride fields take the equipped ride's BaseRide, so right after this call the ride
        // part of isChanged is false. With no ride equipped, both are null.
        var eqrRide = userRole.UserRide;
        if (eqrRide != null)
        {
            equipedRideOri = eqrRide.BaseRide;
            equipedRide = eqrRide.BaseRide;
        }
        else
        {
            equipedRideOri = null;
            equipedRide = null;
        }

        modelRole.personSize = 100;
        modelRole.Data = userRole;
        modelRole.gameObject.SetActive(true);

        if (eqrRide != null)
        {
            modelRole.SetRideByBaseRide(eqrRide.BaseRide, () => { modelRole.person.gameObject.SetLayerRecursively(modelRole.person.gameObject.layer); });
        }

        // This is the non-upgrade sync, so pending choices in tempFantansy are kept.
        SaveFantasyData();
        UpdateProperty();
    }

    /// <summary> 改变单个幻化 </summary>
    internal void ChangeFanst(Base_ride br)
    {
        var rideId = br.id;
        var groupId = br.groupId;
        // The indexer throws when groupId is absent, so the group must already have been seeded by
        // SaveFantasyData.
        var cR = this.tempFantansy[groupId];
        if (cR != rideId)
        {
            this.tempFantansy[groupId] = rideId;
        }

        Instance.OnEquipBaseRide(br);
        RideDetailController.Instance.Data = br;
        rideController.tbView.ReloadData(-2); 
    }

    public void OnUpgradeRide(Base_ride br)
    {
        // Upgrading the previewed ride moves the preview to its nextId ride; a nextId of 0 leaves
        // the preview as it is.
        if (equipedRide != null && br.id == equipedRide.id)
        {
            //是当前选择幻化重置当前幻化，进行界面幻化刷新
            if (equipedRide.nextId != 0)
            {
                var br1 = DataPort.ride.ListBase.Find(d => d.id == this.equipedRide.nextId);
                OnEquipBaseRide(br1);
            }
        }

        // The upgrade flag makes SaveFantasyData overwrite any pending choice that differs from
        // the stored one.
        this.SaveFantasyData(true);
    }

    private void SaveFantasyData(bool isEvo = false)
    {
        currentFantansy.Clear();

        #region 显示默认幻化
        var grpLs = DataPort.ride.ListBaseRideGroup;
        var grpEqLs = DataPort.ride.GetUserRides(true).FindAll(d => d.status == 1);
        foreach (var item in grpLs)
        {
            if (!this.currentFantansy.ContainsKey(item.id))
            {
                var idLs = item.Rides;
                if (idLs == null) continue;
                if (idLs.Count == 0) continue;
                // Each group defaults to its lowest ride id. For example, rides 503, 501 and 502
                // sort to 501 first. The sort reorders the group's own Rides list.
                idLs.Sort((x, y) => x.id.CompareTo(y.id));
                this.currentFantansy.Add(item.id, idLs[0].id);
            }
        }
        // A ride with status 1 replaces its group's default with its BaseRide id; for example, an
        // owned 502 replaces 501.
        foreach (var item in grpEqLs)
        {
            this.currentFantansy[item.BaseRide.groupId] = item.BaseRide.id;
        }
        #endregion

        // Writes the same groups again, this time with rid instead of BaseRide.id.
        var ls = DataPort.ride.GetUserRides(true).FindAll(d => d.status == 1);
        foreach (var item in ls)
        {
            currentFantansy[item.BaseRide.groupId] = item.rid;
        }


        // A group new to tempFantansy starts at the stored ride. For a group that differs, the
        // upgrade path copies the stored ride over the pending one, and otherwise the pending pick
        // stays. For example, stored 502 with pending 503 stays 503 normally and becomes 502 after
        // an upgrade.
        foreach (var item in currentFantansy.Keys)
        {
            if (!tempFantansy.ContainsKey(item))
                tempFantansy.Add(item, this.currentFantansy[item]);

            if (tempFantansy[item] != currentFantansy[item])
            {
                if (isEvo)
                {
                    tempFantansy[item] = currentFantansy[item];
                }
                else
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// 按住加按钮
    /// </summary>
    private void OnPointerDownButtonAdd()
    {
        // Holding the add button sets the property tip's direction to 1; releasing it sets the
        // direction to -1.
        tipProperty.setDirection(1);
    }

    /// <summary>
    /// 松开加按钮
    /// </summary>
    private void OnPointerUpButtonAdd()
    {
        tipProperty.setDirection(-1);
    }

    /// <summary>
    /// 是否已经激活这只坐骑
    /// </summary>
    /// <param name="rid"></param>
    /// <returns></returns>
    public bool IsRideEquiped(int rid)
    {
        // Compares against the previewed ride, not the one stored in user data.
        if (equipedRide != null && equipedRide.id == rid)
            return true;
        return false;
    }
    /// <summary>
    /// Needs at least six text slots. The first four values use f0 and show as whole numbers. The
    /// crit rates use p0, which multiplies by 100, so 0.25 shows as 25 with a percent sign.
    /// </summary>
    public void UpdateUITextProperty(Property prop)
    {
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + prop.hp.ToString("f0");
        txtProperty[1].text = Property.GetFieldName(PropertyField.Attack) + ":" + prop.attack.ToString("f0");
        txtProperty[2].text = Property.GetFieldName(PropertyField.PDef) + ":" + prop.pDef.ToString("f0");
        txtProperty[3].text = Property.GetFieldName(PropertyField.MDef) + ":" + prop.mDef.ToString("f0");
        txtProperty[4].text = Property.GetFieldName(PropertyField.CritDamageRate) + ":" + prop.critDamageRate.ToString("p0");
        txtProperty[5].text = Property.GetFieldName(PropertyField.CritReductionRate) + ":" + prop.critReductionRate.ToString("p0");
    }

    public void UpdateProperty()
    {
        // The property tip is shown only when the user owns at least one ride.
        if (DataPort.ride.GetUserRides(false).Count > 0)
        {
            tipProperty.SetVisible(true);
            var prop = GetRideProperty();
            // An existing tip data object is reused, updated in place and then assigned back.
            var vo = tipProperty.Data == null ? new TipPropertyVo() : tipProperty.Data;
            vo.propData = prop;
            // The animation plays only when the previewed ride is not owned, which is when
            // GetRideProperty adds its level 1 values. White is set only when nothing is
            // previewed.
            if (equipedRide == null)
            {
                vo.color = "#ffffff";
                vo.animationPlay = false;
            }
            else
            {
                var userRide = DataPort.ride.GetUserRideId(equipedRide.id);
                if (userRide != null)
                {
                    vo.animationPlay = false;
                }
                else
                {
                    vo.animationPlay = true;
                }
            }

            vo.propertyfield = new PropertyField[] {
                PropertyField.Hp, PropertyField.Attack, PropertyField.PDef, PropertyField.MDef,PropertyField.CritDamageRate,PropertyField.CritReductionRate
            };

            tipProperty.Data = vo;
        }
        else
        {
            tipProperty.SetVisible(false);
        }
    }

    private Property GetRideProperty()
    {
        // The total is the permanent base plus the Property of each ride that GetLastestUserRides
        // returns from the owned rides.
        var pro = User_ride.PerminentProperty;
        var valids = DataPort.ride.GetLastestUserRides(DataPort.ride.GetUserRides(false));
        foreach (var item in valids)
        {
            pro += item.Property;
        }

        if (equipedRide != null)
        {
            var userRide = DataPort.ride.GetUserRideId(equipedRide.id);
            // A previewed ride the user does not own counts as a temporary level 1 ride, adding
            // both its Property and its PropertyUp, so the panel shows the total as if the ride
            // were owned.
            if (userRide == null)
            {
                User_ride ur = new User_ride();
                ur.rid = equipedRide.id;
                ur.lv = 1;
                pro += ur.Property;
                pro += ur.PropertyUp;
            }
        }
        return pro;
    }

    public void OnEquipBaseRide(Base_ride bRide)
    {
        // This is a reference comparison: passing the ride already previewed does nothing, so the
        // effect and the sound are not repeated.
        if (equipedRide == bRide) return;//同一坐骑，不改变界面

        equipedRide = bRide;
        // A ride spawns the first equip effect under the role model with the argument 3f and plays
        // its sound; null only removes the ride from the model.
        if (bRide != null)
        {
            modelRole.SetRideByBaseRide(bRide, () => { modelRole.person.gameObject.SetLayerRecursively(modelRole.person.gameObject.layer); });

            ObjectPoolManager.Spawn(preEffRide[0], modelRole.transform, 3f);
            PlayEquipSound(bRide);
        }
        else
        {

            modelRole.SetRideByBaseRide(bRide);
        }
        //当前坐骑改变通知改变界面
        rideController.tbView.ReloadData(-2);
        UpdateProperty();
    }

    private void PlayEquipSound(Base_ride bRide)
    {
        // Exceptions thrown while starting the load are swallowed, so the equip finishes without
        // sound.
        try
        {
            AppLoad.LoadAsset("audionolang/role", bRide.sound, () =>
            {
                var clip = LoadManager.GetBundleAsset<AudioClip>("audionolang/role", bRide.sound);
                SoundManager.I.PlayKeySound2D(clip);
            });

        }
        catch
        {
            //ignore
        }
    }

    public void PlayEffRideLvUp(int rid)
    {
        if (equipedRide != null && rid == equipedRide.id)
        { }
    }

    public void OnClose()
    {
        // With changes, the close is deferred: DressUpSaveController.CB closes RideDressUp after
        // the save dialog. Without changes, the model is hidden and the screen closes at once.
        if (isChanged())
        {
            DressUpSaveController.CB = () => { MainController.CloseUI("RideDressUp"); };
            OpenRideUpSaveController();
        }
        else
        {
            HideModels();
            MainController.CloseUI("RideDressUp");
        }
    }

    /// <summary>
    /// Builds the ride list for DressUpSave. An owned preview is listed under ShowOnly, and under
    /// ShowAndDress only above level 0; otherwise the stored ride is listed if there is one. An
    /// unowned preview is listed only under ShowOnly, and only when its vip, signId and
    /// firstRecharge are -1 and isPokedex and isHatch are 0. With no preview the list stays empty.
    /// </summary>
    private void OpenRideUpSaveController()
    {
        var data = new List<object>();

        if (equipedRide != null)
        {
            var userRide = DataPort.ride.GetUserRideId(equipedRide.id);
            if (userRide != null)
            {
                switch (VersionInit.Instance.versionVo.rideBuyType)
                {
                    case VersionEnum.RideBuyType.ShowOnly:
                        data.Add(equipedRide);
                        break;
                    case VersionEnum.RideBuyType.ShowAndDress:
                        if (userRide.lv > 0)
                        {
                            data.Add(equipedRide);
                        }
                        else
                        {
                            if (equipedRideOri != null)
                                data.Add(equipedRideOri);
                        }
                        break;
                }
            }
            else
            {
                if (equipedRide.vip == -1 && equipedRide.signId == -1 && equipedRide.firstRecharge == -1 && equipedRide.isPokedex == 0 && equipedRide.isHatch == 0)
                {
                    switch (VersionInit.Instance.versionVo.rideBuyType)
                    {
                        case VersionEnum.RideBuyType.ShowOnly:
                            data.Add(equipedRide);
                            break;
                        case VersionEnum.RideBuyType.ShowAndDress:
                            var ride = DataPort.ride.GetUserRideId(equipedRide.id);
                            if (ride != null && userRide.lv > 0)
                            {
                                data.Add(equipedRide);
                            }
                            else
                            {
                                if (equipedRideOri != null)
                                    data.Add(equipedRideOri);
                            }
                            break;
                    }
                }
                else
                {
                    if (equipedRideOri != null)
                        data.Add(equipedRideOri);
                }
            }
        }

        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "DressUpSave", ViewState.Show,
        data, true, false, false);
    }

    /// <summary>
    /// Returns the first dress in ls whose part matches, or null when none does.
    /// </summary>
    private Base_dress GetBaseDressPartFromList(int part, List<Base_dress> ls)
    {
        foreach (var item in ls)
        {
            if (item.part == part)
                return item;
        }
        return null;
    }

    public void HideModels()
    {
        modelRole.gameObject.SetActive(false);
    }

    public static bool isChanged()
    {
        if (Instance == null)
            return false;

        bool b = false;
        // A ride change counts when both rides exist with different ids or when exactly one of
        // them is null; any pending group change also counts. For example, a stored null with
        // preview 301 gives true.
        if (Instance.equipedRideOri != null && Instance.equipedRide != null)
        {
            if (Instance.equipedRideOri.id != Instance.equipedRide.id)
                b = true;
        }
        else if (Instance.equipedRideOri != null || Instance.equipedRide != null)
            b = true;

        if (Instance != null && Instance.GetChangedRide().Count > 0)
            b = true;
        return b;
    }

    public void DirectSaveNoneAsk()
    {
        // Closes the screen directly, without the save dialog.
        MainController.CloseUI("RideDressUp");
    }

    public List<int> GetChangedRide()
    {
        List<int> saveRes = new List<int>();
        foreach (var item in this.tempFantansy.Keys)
        {
            // ShowOnly reports every group whose pending ride differs from the stored one.
            // ShowAndDress reports it only when the pending ride is owned above level 0, and other
            // types report nothing. Each key is also looked up in currentFantansy, which throws if
            // that group is missing there.
            switch (VersionInit.Instance.versionVo.rideBuyType)
            {
                case VersionEnum.RideBuyType.ShowOnly:
                    if (this.tempFantansy[item] != this.currentFantansy[item])
                        saveRes.Add(this.tempFantansy[item]);
                    break;
                case VersionEnum.RideBuyType.ShowAndDress:
                    var ride = DataPort.ride.GetUserRideId(this.tempFantansy[item]);
                    if ((ride != null && ride.lv > 0) && (this.tempFantansy[item] != this.currentFantansy[item]))
                        saveRes.Add(this.tempFantansy[item]);
                    break;
                default:
                    break;
            }
        }
        return saveRes;
    }
    protected override void OnAfterHide()
    {
        base.OnAfterHide();
        // A save callback left in CommonAPI runs once with its stored object after the screen
        // hides, and is then cleared.
        if (CommonAPI.saveCallBack != null)
        {
            CommonAPI.saveCallBack(CommonAPI.saveCallBackObj);
            CommonAPI.clesrCB();
        }
    }
}
