/*
 * Renders one group of rides as a list cell. UpdateUI picks the ride to show: the owned ride
 * recorded for the group in RideUpController's tempFantansy, or else the group's first ride. It
 * then sets the lock mask, buy info, button labels and reminder text from ownership, hatching
 * state and the ride's acquisition fields. bRideLast holds the ride currently shown, and the
 * button handlers read it to show details, open VIP, recharge, sign-in or purchase views, or send
 * Ride.LvUp and Ride.GrowUp requests. While a ride in the group hatches, UpdateHatchTimer repeats
 * every second until the next refresh or destroy.
 */
using GM;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Its data is a Base_ride_group. Start wires every RideComCell and the cell's own Button to the
/// click handlers below.
/// </summary>
public class RideGroupListCell : UIDataController<Base_ride_group>{
    public Action<RideGroupListCell,RideComCell> onClickRideComCellCall;//点击坐骑回调
    public Action<RideGroupListCell> onClickRideGroupListCellCall;//点击listcell回调
    public Action<RideGroupListCell> onClickTestRide;//Test

    #region Object
    /// <summary>
    /// Indexed by SetUpgradeButtonStyle's value (0 or 1) for the upgrade button's normal sprite,
    /// alongside imgStyle for its pressed sprite.
    /// </summary>
    [SerializeField] Sprite[] imgButton;

    [SerializeField] RideComCell[] rideComCells;
    [SerializeField] Text txtName;
    [SerializeField] Text txtReminder;
    [SerializeField] Text txt_lv;
    [SerializeField] Button btnBlue;
    [SerializeField] TMPro.TextMeshProUGUI txtBtnEquip;
    [SerializeField] Button btnUpgrade;
    [SerializeField] TMPro.TextMeshProUGUI txtBtnUpgrade;
    [SerializeField] GameObject buyInfo;
    [SerializeField] Image imgCostType;
    [SerializeField] Text textCost;
    /// <summary>
    /// The default purchase branch of UpdateUI always uses the sprite at index 2.
    /// </summary>
    [SerializeField] Sprite[] spExpendType;
    //灰色遮罩
    [SerializeField] GameObject img_lock;

    [HideInInspector]
    public Base_ride bRideLast;
    [SerializeField] Sprite[] imgStyle;
    [SerializeField] Text txt_tower;

    /// <summary>
    /// SetStatusActive always shows exactly one of RideGet and RideUnGet.
    /// </summary>
    [SerializeField] GameObject RideGet;
    [SerializeField] GameObject RideUnGet;

    [SerializeField] UISliderController slider;
    [SerializeField] Text txt_leastTime;
    /// <summary>
    /// The group's user ride with a hatchTime above 0, read on every tick of UpdateHatchTimer.
    /// </summary>
    User_ride hatchRide;
    [SerializeField] GameObject pref_egg;
    /// <summary>
    /// Instantiated from pref_egg only the first time a hatch is shown, kept across refreshes and
    /// destroyed in OnDestroy.
    /// </summary>
    [SerializeField] GameObject egg;
    [SerializeField] RectTransform transformAdd;

    #endregion Object
    public Action<Base_ride> OnClickGoToCardDrawAct;//选择消耗物回调

    #region MonoBehaviour
    /// <summary>
    /// Assigning onClick, instead of adding to it, leaves each RideComCell with a single handler.
    /// The cell's own Button is optional.
    /// </summary>
    void Start() {
        foreach(RideComCell c in rideComCells) {
            c.onClick = OnClickRideComCell;
        }

        //列表点击
        var btnComponent = GetComponent<Button>();
        if(btnComponent != null) {
            btnComponent.onClick.AddListener(OnClickListCell);
        }
    }

    /// <summary>
    /// UpdateUI calls this before deciding whether a new timer is needed, so repeated refreshes
    /// never stack a second repeating UpdateHatchTimer.
    /// </summary>
    void CancelInvokeFunc() {
        if(IsInvoking("UpdateHatchTimer")) {
            CancelInvoke("UpdateHatchTimer");
        }
    }

    public override void UpdateUI() {
        base.UpdateUI();
        CancelInvokeFunc();

        // rs[0] is read on every path below, so the group is expected to hold at least one ride.
        List<Base_ride> rs = data.Rides;
        User_ride uRideLast = null;
        // Index of the first ride in the group that the user owns above level 0. It is only used
        // as found or not found.
        int reRide = rs.FindIndex((d) => {
            if(DataPort.ride.IsContainRideId(d.id)) {
                User_ride u = DataPort.ride.GetUserRideId(d.id);
                return u != null && u.lv > 0;
            }
            return false;
        });
        if(reRide != -1) {
            // When any ride is owned, the shown ride comes from tempFantansy keyed by the first
            // ride's groupId, not from rs[reRide]. For example, if group 5 maps to ride 502, the
            // cell shows 502 even when the match was found at index 0.
            int groupId = rs[0].groupId;
            int rideID = RideUpController.Instance.tempFantansy[groupId];
            uRideLast = DataPort.ride.GetUserRideId(rideID);
            rideComCells[0].Data = uRideLast.BaseRide;
        }else {
            rideComCells[0].Data = rs[0];
        }

        // Chooses the reminder format at the end of UpdateUI. Only the owned branch sets it to
        // true.
        bool showActiveProperty = false;
        //有UserRide
        if(uRideLast != null) {
            SetStatusActive(true);
            img_lock.SetActive(false);
            showActiveProperty = true;
            //显示坐骑信息
            UpdateUITextWithUserRide(uRideLast);

            //获取进阶信息  存储会用到的信息
            bRideLast = uRideLast.BaseRide;
            int equip = uRideLast.equip;
            Property pOrigi = uRideLast.Property;
            User_ride RidePreview = uRideLast.Copy();
            RidePreview.lv = bRideLast.lvMax;
            Property pTarget = RidePreview.Property;
            //信息栏要消失
            SetBuyInfo(false);

            //按钮变成休息
            txtBtnUpgrade.text = Language.Get(30037);
            SetUpgradeButtonStyle();
            btnUpgrade.interactable = true;

            //是否激活
            if(RideUpController.Instance.IsRideEquiped(uRideLast.rid)) {
                txtBtnEquip.text = Language.Get(30038);
            }else {
                txtBtnEquip.text = Language.Get(30039);
            }
            txt_tower.gameObject.SetActive(false);
        }else {
            //无UserRide
            bRideLast = rs[0];//UI显示第一个变成最后
                              //显示坐骑信息
            UpdateUITextWithBaseRide(rs[0]);
            //坐骑孵化 如果可以孵化
            int fan = rs.FindIndex((d) => {
                if(DataPort.ride.IsContainRideId(d.id)) {
                    User_ride u = DataPort.ride.GetUserRideId(d.id);
                    return u != null && u.lv == 0 && u.hatchTime > 0;
                }
                return false;
            });
            if(fan != -1) {
                //设置数据
                hatchRide = DataPort.ride.GetListUserRidesByGroup(Data).Find(d=>d.hatchTime>0);
                //图层
                SetStatusActive(false);
                //预览图
                if(egg == null) {
                    egg = Instantiate(pref_egg);
                    egg.transform.SetParent(transformAdd,false);
                }

                // One immediate call fills the text and bar before the first repeat, which comes
                // after 1 second.
                UpdateHatchTimer();
                InvokeRepeating("UpdateHatchTimer", 1.0f, 1.0f);
            } else {
                hatchRide = null;
                //设置属性
                SetStatusActive(true);
                txt_tower.gameObject.SetActive(false);
                img_lock.SetActive(false);
                showActiveProperty = false;



                //图鉴物品
                if(bRideLast.isHatch == 1) {
                    SetStatusActive(true);
                    //没有获得这只坐骑 按钮显示为：图鉴解锁
                    txtBtnUpgrade.text = Language.Get(30040);
                    SetUpgradeButtonStyle();
                    //灰色遮罩
                    img_lock.SetActive(true);
                    showActiveProperty = false;
                    //信息栏消失
                    SetBuyInfo(false);
                }else if(bRideLast.isPokedex == 1) {
                    //不可购买
                    SetBuyInfo(false);
                    SetStatusActive(true);
                    txt_tower.gameObject.SetActive(false);
                    //没有获得这只坐骑 按钮显示为：去向图鉴寻求命运
                    txtBtnUpgrade.text = Language.Get(30041);
                    SetUpgradeButtonStyle(0, 186.4f);
                    //灰色遮罩
                    img_lock.SetActive(false);
                    showActiveProperty = false;
                }else if(bRideLast.vip != -1) {
                    //vip不可购买
                    SetBuyInfo(false);
                    //没有获得这只坐骑 按钮显示为：前往充值
                    txtBtnUpgrade.text = ConvertVIPInfo(bRideLast.vip);
                    // Style 1 selects the second sprite pair of imgButton and imgStyle.
                    SetUpgradeButtonStyle(1, 186.4f);
                    btnUpgrade.interactable = true;
                }else if(bRideLast.firstRecharge != -1) {
                    //首充不可购买
                    SetBuyInfo(false);
                    //没有获得这只坐骑 按钮显示为：前往充值
                    txtBtnUpgrade.text = Language.Get(30043);
                    SetUpgradeButtonStyle(1);
                    btnUpgrade.interactable = true;
                }else if(bRideLast.signId != -1) {
                    //签到不可购买
                    SetBuyInfo(false);
                    //按钮显示为：前往签到
                    txtBtnUpgrade.text = Language.Get(30044);
                    SetUpgradeButtonStyle(1);
                    btnUpgrade.interactable = true;
                }else if(bRideLast.tower != -1) {
                    //tower
                    //没有达到等级的不可购买
                    SetBuyInfo(false);
                    // The tower source unlocks when the required layer is at or below the main
                    // tower's passlayer. With tower 20, passlayer 25 shows buy info and hides the
                    // mask, while passlayer 15 shows the mask and txt_tower.
                    if(bRideLast.tower <= DataPort.tower.GetMainTower().passlayer) {
                        SetBuyInfo(true);
                        img_lock.gameObject.SetActive(false);
                        txt_tower.gameObject.SetActive(false);
                    }else {
                        //listcell上的挡板
                        txt_tower.gameObject.SetActive(true);
                        //挡板
                        img_lock.gameObject.SetActive(true);
                    }
                    //没有获得这只坐骑 按钮显示为：购买
                    if(VersionInit.Instance.versionVo.rideBuyType == VersionEnum.RideBuyType.Buy) {
                        txtBtnUpgrade.text = Language.Get(30045);
                    }else {
                        txtBtnUpgrade.text = Language.Get(283);
                    }

                    //tower信息
                    txt_tower.text = Language.Get(30046, new string[] { bRideLast.tower.ToString() });
                    SetUpgradeButtonStyle();
                }else {
                    SetBuyInfo(true);
                    //钻石购买设定
                    imgCostType.sprite = spExpendType[2];
                    // The cost shown is the element at index 1 of price after ToArray(':', true,
                    // true).
                    textCost.text = bRideLast.price.ToArray(':', true, true)[1];
                    //买 解锁
                    if(VersionInit.Instance.versionVo.rideBuyType == VersionEnum.RideBuyType.Buy) {
                        txtBtnUpgrade.text = Language.Get(30045);
                        //没有获得这只坐骑 灰色遮罩消失
                        img_lock.SetActive(false);
                    }else {
                        txtBtnUpgrade.text = Language.Get(283);
                        //没有获得这只坐骑 灰色遮罩出现
                        img_lock.SetActive(true);
                    }
                    SetUpgradeButtonStyle();
                    btnUpgrade.interactable = true;
                }


                //是否激活
                if(RideUpController.Instance.IsRideEquiped(Data.id)) {
                    txtBtnEquip.text = Language.Get(30038);
                }else {
                    txtBtnEquip.text = Language.Get(30030);
                }

                // An exId of 0 means there is no exchange source. In that case shopId, achvId and
                // activityId are tried in that order to pick the reminder.
                if(bRideLast.exId == 0) {
                    if(bRideLast.shopId > 0) {
                        textCost.text = bRideLast.price.ToArray(':', true, true)[1];
                    }else if(bRideLast.achvId > 0) {
                        //需要成就hint，标识需要成就解锁
                        Base_achieve dAchieve = M.BaseISingleton<DB.DBManager>.I.DBH.GetBaseData<Base_achieve>(bRideLast.achvId);
                        txtReminder.text = Language.Get(30047, new string[] { dAchieve.name });
                    }else if(bRideLast.activityId > 0) {
                        //需要活动hint，标识需要活动解锁
                        txtReminder.text = Language.Get(30048);
                    }else {
                        //默认hint，标识可能剩余几次抽卡获得
                        txtReminder.text = Language.Get(30049);
                    }
                }else {
                    //兑换物hint，标识可以从哪个坐骑兑换
                    Base_ride rItem = DataPort.ride.ListBase.Find(d => d.id == bRideLast.exId);
                    txtReminder.text = Language.Get(30050, new string[] { rItem.name });
                }
            }
        }

        //根据条件来提示属性
        Property pItem = new Property();
        pItem.InitValueFromJson(bRideLast.propertyUp, string.Empty);
        // Unowned rides list the bonus. Owned rides either show the final bonus when there is
        // neither a next stage nor an exchange, or preview the next stage.
        if(!showActiveProperty) {
            //没有激活
            txtReminder.text = Language.Get(30051, new string[] { pItem.ToStringArray(":+", false).ToString("  ") });
        } else if(uRideLast.BaseRide.nextId == 0 && uRideLast.BaseRide.exId == 0) {
            //已经进阶到最大 数据
            txtReminder.text = pItem.ToStringArray(":", false).ToString("  ");
        } else if(uRideLast.BaseRide.nextId != 0) {
            //可以进阶 预览
            Base_ride bRideNext = DataPort.ride.ListBase.Find(d => d.id == uRideLast.BaseRide.nextId);
            Property pNext = new Property();
            pNext.InitValueFromJson(bRideNext.propertyUp, string.Empty);
            string strItem = pItem.ToStringArray(":+", false).ToString(string.Empty);
            string strNext = pNext.ToStringArray(":+", false).ToString(string.Empty);
            // Keeps the text after the first ':'. If strNext is "atk:+12", IndexOf gives 3 and the
            // substring from 4 is "+12".
            string strNextV = strNext.Substring(strNext.IndexOf(':') + 1);
            txtReminder.text = Language.Get(30052, new string[] { strItem, strNextV });
        }else {
            // Reached when nextId is 0 but exId is not.
            txtReminder.text = pItem.ToStringArray(":", false).ToString(":");
        }
    }
    /// <summary>
    /// On a gameMela server the VIP level goes through ConvertVIP2GM and text 311. Otherwise the
    /// raw level goes into text 30042.
    /// </summary>
    string ConvertVIPInfo(int vip) {
        string str = string.Empty;
        if(VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.gameMela) {
            int vipId = DataPort.vip.ConvertVIP2GM(vip);
            str = Language.Get(311, new string[] { vipId.ToString() });
        }else {
            str = Language.Get(30042, new string[] { vip.ToString() });
        }
        return str;
    }
    /// <summary>
    /// In Unlock mode the buy info is always hidden whatever value says. In Buy mode it follows
    /// value, and any other mode leaves it unchanged.
    /// </summary>
    void SetBuyInfo(bool value) {
        switch(VersionInit.Instance.versionVo.rideBuyType) {
            case VersionEnum.RideBuyType.Buy:
            buyInfo.SetActive(value);
            break;
            case VersionEnum.RideBuyType.Unlock:
            buyInfo.SetActive(false);
            break;
        }
    }
    /// <summary>
    /// The remaining time is hatchTime minus server time, clamped at 0. At 0 the repeat stops, but
    /// the zero is still drawn. The fill is 1 - time/54000 clamped to [0,1]: 13500 gives 0.75, and
    /// anything above 54000 gives 0.
    /// </summary>
    public void UpdateHatchTimer() {
        int time = hatchRide.hatchTime - Singleton.Instance.curServerTime;
        time = time >= 0 ? time : 0;
        if(time == 0) {
            //结束计时
            CancelInvoke("UpdateHatchTimer");
        }
        //时间
        txt_leastTime.text = Language.Get(30053, new string[] { Func.dateFormat("xx:xx:xx", time) });

        float f = 1 - 1.0f * time / 54000;
        f = f < 0 ? 0 : f > 1 ? 1 : f;
        slider.fillAmount = f;
    }
    /// <summary>
    /// SpriteState is a struct, so it is copied, changed and assigned back for the pressed sprite
    /// to take effect.
    /// </summary>
    void SetUpgradeButtonStyle(int value = 0,float width = -1) {
        Button button = btnUpgrade.GetComponent<Button>();
        SpriteState SS = button.GetComponent<Selectable>().spriteState;
        SS.pressedSprite = imgStyle[value];
        button.GetComponent<Selectable>().spriteState = SS;
        btnUpgrade.GetComponent<Image>().sprite = imgButton[value];
    }
    #endregion MonoBehaviour

    #region  UI点击、显示
    /// <summary>
    /// Updates the name and level and moves bRideLast to the clicked ride before forwarding the
    /// click, so later button presses act on it.
    /// </summary>
    void OnClickRideComCell(RideComCell c) {
        //显示坐骑信息
        Base_ride bRide = c.Data;
        User_ride uRide = DataPort.ride.GetUserRideId(bRide.id);
        if(uRide != null) {
            UpdateUITextWithUserRide(uRide);
        }else {
            UpdateUITextWithBaseRide(bRide);
        }
        onClickRideComCellCall?.Invoke(this,c);
    }

    /// <summary>
    /// Advances the guide step before forwarding the click.
    /// </summary>
    void OnClickListCell() {
        //引导
        WeakTip.NextStep("XXOOa");
        onClickRideGroupListCellCall?.Invoke(this);
    }
    void UpdateUITextWithUserRide(User_ride uRide) {
        var bRide = uRide.BaseRide;
        this.txtName.text = bRide.name;
        // Shown as current level over lvMax, for example "3/10".
        this.txt_lv.text = uRide.lv.ToString() + "/" + bRide.lvMax.ToString();
        this.bRideLast = bRide;
    }
    /// <summary>
    /// A ride the user does not own always shows level 0, for example "0/10".
    /// </summary>
    void UpdateUITextWithBaseRide(Base_ride bRide) {
        string lv = "0";
        this.txtName.text = bRide.name;
        this.txt_lv.text = lv + "/" + bRide.lvMax.ToString();
        this.bRideLast = bRide;
    }
    /// <summary>
    /// Stops the hatch timer and destroys the egg so nothing outlives the cell.
    /// </summary>
    void OnDestroy() {
        CancelInvokeFunc();
        bRideLast = null;

        if(egg != null) {
            Destroy(egg.gameObject);
        }
        OnClickGoToCardDrawAct = null;
    }
    /// <summary>
    /// Passes null when the ride is already equipped, so the same button toggles equip off and on.
    /// </summary>
    public void OnClickBtnEquipRide() {
        RideUpController.Instance.OnEquipBaseRide(RideUpController.Instance.IsRideEquiped(bRideLast.id) ? null : bRideLast);
    }
    //黄色按钮  与 确认 按钮公用
    public void OnClickBtnYellow() {
        User_ride uRide = DataPort.ride.GetUserRideId(bRideLast.id);
        if(uRide != null) {
            RideController.Instance.OnShowDetailFromRideGroupListCell(this);
            return;
        }else {
            bool isVip = bRideLast.vip > -1;
            bool isPokedex = bRideLast.isPokedex == 1;
            bool isHatch = bRideLast.isHatch == 1;
            if(isHatch) {
                DataPort.tip.ViewSys(Language.Get(30055));
                return;
            } else if(isPokedex) {
                OnClickGoToCardDraw();
                return;
            }else if(isVip) {
                if(VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.gameMela) {
                    var vip = DataPort.vip.ConvertVIP2GM(bRideLast.vip).ToString();
                    var vo = new ExchangeOpenVO(Exchange.TYPE_GM, false, vip);
                    MainController.OpenUI("Exchange", obj: vo, isAdd: false, callBack: AfterOtherHide);
                }else {
                    VipSelectType type = new VipSelectType(-1);
                    type.selectVip = bRideLast.vip;
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIP", ViewState.Show, type, true, false, false, AfterOtherHide);
                }
            }else if(bRideLast.firstRecharge != -1) {
                if(!OpenFunc.IsOpen("FirstRecharge")) {
                    DataPort.tip.ViewSys(Language.Get(30056));
                    return;
                }
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "FirstRecharge", ViewState.Show, null,
                    true, false, false, AfterOtherHide);
            } else if(bRideLast.signId != -1) {
                UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "Activity", ViewState.Show, 3,
                    true, false, false, AfterOtherHide);
            }else if(bRideLast.tower != -1 && bRideLast.tower > DataPort.tower.GetMainTower().passlayer) {
                DataPort.tip.ViewSys(Language.Get(30057, new string[] { bRideLast.tower.ToString() }));
            }else {
                OnClickBtnBuyRide();
                return;
            }
        }
    }

    /// <summary>
    /// Adds a listener to the opened view's Hide state, so UpdateAfterGetRide runs after that view
    /// finishes hiding. Each call adds another listener.
    /// </summary>
    void AfterOtherHide(GameObject o) {
        var viewsw = o.GetComponent<UIView>();
        viewsw.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() => {
            UpdateAfterGetRide();
        });
    }

    /// <summary>
    /// Prefers DressController when it exists, which also redraws this cell. Otherwise it reloads
    /// RideController's table and RideUpController.
    /// </summary>
    protected void UpdateAfterGetRide() {
        if(DressController.Instance != null) {
            UpdateUI();
            DressController.Instance.tbView.ReloadData();
        }else if(RideController.Instance != null) {
            RideController.Instance.tbView.ReloadData();
            RideUpController.Instance.UpdataUI();
        }
    }

    public void OnClickBtnBuyRide() {
        //不能在孵化的时候购买
        if(bRideLast.isHatch == 1) {
            DataPort.tip.ViewSys(Language.Get(30055));
            return;
        }
        //准备购买选项的信息
        OpenBuyRide();
    }
    /// <summary>
    /// rideBuyType picks the TipRideBuy or TipRideUnlock view. Both success callbacks refresh only
    /// while RideController exists.
    /// </summary>
    void OpenBuyRide() {
        switch(VersionInit.Instance.versionVo.rideBuyType) {
            case VersionEnum.RideBuyType.Buy:
            BuyRideVo vo = new BuyRideVo();
            vo.ride = bRideLast;
            vo.OnSucceed = (r) => {
                if(RideController.Instance) {
                    RideUpController.Instance.UpdataUI();
                    RideController.Instance.tbView.ReloadData();
                }
            };
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideBuy", ViewState.Show, vo, false, false, false, (o) => { });
            break;
            case VersionEnum.RideBuyType.Unlock:
            TipRideUnlockVo tipVo = new TipRideUnlockVo();
            tipVo.ride = bRideLast;
            tipVo.OnSucceed = (r) => {
                if(RideController.Instance) {
                    RideUpController.Instance.UpdataUI();
                    RideController.Instance.tbView.ReloadData();
                }
            };
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideUnlock", ViewState.Show, tipVo,
                false, false, false, (o) => { });
            break;
        }
    }
    /// <summary>
    /// Dereferences uRide, so the user must own bRideLast. Below lvMax, the cost text is parsed as
    /// gold and checked against the user's gold before Ride.LvUp is sent. At lvMax, Ride.GrowUp is
    /// sent instead.
    /// </summary>
    public void OnClickBtnUpgrade() {
        User_ride uRide = DataPort.ride.GetUserRideId(bRideLast.id);
        if(uRide.lv < bRideLast.lvMax) {
            //孵化
            //检查金币是否足够
            int gold = Func.str2NumberInt(textCost.text, System.Globalization.NumberStyles.Any);
            if(DataPort.user.data.gold < gold) {
                DataPort.tip.ViewSys(Language.Get(12013));
                return;
            }
            JsonData json = new JsonData();
            json["rid"] = bRideLast.id;
            SocketController.api("Ride.LvUp", json, (j) => {
                RideUpController.Instance.PlayEffRideLvUp(uRide.rid);
                RideController.Instance.tbView.ReloadData();
            }, true);

        }else {
            // A cost text containing "red" opens the stone purchase tip and a message instead of
            // sending the request.
            if(textCost.text.Contains("red")) {
                //弹提示
                OpenBuyTip();
                DataPort.tip.ViewSys(Language.Get(30035));
            }else {
                //休息进阶
                JsonData json = new JsonData();
                json["rid"] = bRideLast.id;
                SocketController.api("Ride.GrowUp", json, (j) => {
                    RideUpController.Instance.OnUpgradeRide(bRideLast);
                }, true);
            }
        }
    }

    /// <summary>
    /// Builds the buy tip from the item row and the shop row for ITEM_RIDE_STONE. baseId is set
    /// twice and ends up as the shop row's id.
    /// </summary>
    private void OpenBuyTip() {
        TipBuyVo vo = new TipBuyVo();

        Base_item item = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_item>("base_item", "id=" + BaseIDSet.ITEM_RIDE_STONE.ToString());
        Base_shop bShop = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + BaseIDSet.ITEM_RIDE_STONE.ToString() + "'");

        vo.baseId = item.id;
        vo.name = item.name;
        vo.content = item.info;
        vo.currency = Currency.Spar;
        vo.originData = item;

        vo.baseId = bShop.id;
        vo.price = bShop.price;
        vo.onSuccess = () => {
            RideUpController.Instance.UpdateProperty();
            RideController.Instance.ReloadToTop();
        };
        DataPort.tip.ViewBuy(vo);
    }
    #endregion 按钮响应

    public void SetStatusActive(bool value) {
        RideGet.SetActive(value);
        RideUnGet.SetActive(!value);
    }
    /// <summary>
    /// Hands the shown ride to whoever subscribed, for the pokedex source.
    /// </summary>
    public void OnClickGoToCardDraw() {
        OnClickGoToCardDrawAct?.Invoke(bRideLast);
    }
}
