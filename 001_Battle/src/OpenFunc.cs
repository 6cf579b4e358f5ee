/*
 * Gates a function entry button by the unlock rules in the base_openfunc table. That table is
 * loaded once into a static list shared by every instance and by the static IsOpen checks. On
 * Start the component takes the first row matching its button and entry types, subscribes to user
 * and mission changes, and calls change. While the player's level, VIP or mission progress falls
 * short, change greys, disables or hides the button and adds a lock label. Once the requirement is
 * met it restores the button, removes the label and disables itself, and pressing a locked button
 * shows a tip naming the missing requirement.
 */
using GM;
using DB;
using DG.Tweening;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 开启按钮 查询逻辑
public class OpenFunc : MonoBehaviour, IPointerDownHandler {
    [SerializeField]
    private BtnFuncCellType btnType;//类型 对应base表数据
    [SerializeField]
    private BtnFuncIcoType enterType;//开启类型 图标(false)还是按钮(true)
    /// <summary>
    /// Row chosen in Start; it stays null when no row matches, and in that case the component
    /// disables itself before anything reads it.
    /// </summary>
    private Base_openFunc data;//数据
    private Button btn;
    private Animator btnAnim;
    /// <summary>
    /// isGrey records that the grey look was applied, so unlocking removes it only then; isSetting
    /// records that any locked state was applied at all.
    /// </summary>
    private bool isGrey;
    private bool isSetting;
    /// <summary>
    /// Static cache of table rows sorted by id, shared by all instances; it is null until baseList
    /// is first read and again after ClearData.
    /// </summary>
    private static System.Collections.Generic.List<Base_openFunc> _baseList;
    /// <summary>
    /// Lock-label prefab, loaded the first time this instance needs it; imgLock is the copy created
    /// from it under this object.
    /// </summary>
    private GameObject imgLockRES;
    private OpenFuncLock imgLock;
    /// <summary>
    /// Cached result of isOpen: -1 means not yet computed, 1 open, 0 closed.
    /// </summary>
    private int _isOpen = -1;

    public static void ClearData() {
        // The next baseList read queries the table again.
        _baseList = null;
    }
    public static System.Collections.Generic.List<Base_openFunc> baseList {
        get {
            if (_baseList != null) {
                return _baseList;
            }
            // Reads every row ordered by id; the lookups below take the first match, so with
            // duplicate type ids the lowest id wins.
            _baseList = DBManager.I.DBH.SelectDB<Base_openFunc>("base_openfunc", "1 ORDER BY id", string.Empty);
            return _baseList;
        }
    }
    //设置按钮类型
    public void setBtnType(BtnFuncCellType _btnType, BtnFuncIcoType _enterType) {
        // This only changes the row lookup if it is called before Start, which reads both types
        // once.
        btnType = _btnType;
        enterType = _enterType;
    }

    protected void Start() {
        int length = baseList.Count;
        for (int a = 0; a < length; a++) {
            // Matches on both type and entry kind, unlike the static IsOpen, which matches on type
            // only.
            if (baseList[a].typeID == (int)btnType && baseList[a].enterType == (int)enterType) {
                data = baseList[a];
                break;
            }
        }
        if (data == null) {
            // No row means no unlock rule, so the button stays as authored and the script turns
            // off; a disabled component also stops getting pointer events, so OnPointerDown never
            // reads a null data.
            ToEnabled();
            return;
        }
        // The Button may sit on this object or on a child; the Animator is looked up on whichever
        // button was found.
        btn = this.gameObject.GetComponent<Button>();
        if (btn == null) {
            btn = this.gameObject.GetComponentInChildren<Button>();
        }
        if (btn) {
            btnAnim = btn.GetComponent<Animator>();
        }
        DataPort.user.onValueChanged += change;
        DataPort.mission.onValueChanged += changeMis;
        // Sets the initial state; only calls with a null argument, this one and mission changes,
        // may send the notice request below.
        change(null);
    }
    private void changeMis(User_mission obj) {
        // A mission change re-evaluates with a null argument, so it can also retry the notice
        // request.
        change(null);
    }
    private void change(User obj) {
        if (data.typeID == (int)BtnFuncCellType.h活动公告) {
            // While the notice activity is closed, the entry is hidden; if the player meets the
            // row's level, the server is asked to init it.
            if (!NoticeAct_Controller.IsOpen_NoticeAct()) {
                if (obj == null) {
                    if (data.lv <= DataPort.user.data.lv) {
                        SocketController.api("NoticeAct.initNoticeAct", null, p => {
                            // Re-checks after the server reply and shows the entry only if the
                            // notice activity is now open.
                            if (NoticeAct_Controller.IsOpen_NoticeAct()) {
                                this.gameObject.SetActive(true);
                            }
                        }, true);
                    }
                }
                // Hidden at once whether or not a request was sent; only the callback above brings
                // it back.
                this.gameObject.SetActive(false);
                return;
            }
        }
        if (data.typeID == (int)BtnFuncCellType.t特惠) {
            bool isClose = false;
            // Hidden when the account is older than newActivDays, there are no activities, or
            // every activity has ended; for example CreateDay 8 with newActivDays 7 hides it.
            if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays || DataPort.activity.baseActivList.Count == 0) {
                isClose = true;
            }
            if (!isClose) {
                Base_activity overActiv = DataPort.activity.baseActivList.Find(p => {
                    return p.IsEnd == false;
                });
                if (overActiv == null) {
                    isClose = true;//已无买礼包活动 不开启入口
                }
            }
            if (isClose) {
                this.gameObject.SetActive(false);
                return;
            }
        }
        // Locked when a level-type row (openType 1) has its level unmet and either needs no VIP or
        // its VIP is unmet, or when a mission-type row's mission is not done; for example lv 20,
        // vipLv 3 with user lv 15 and vip 3 is open, but with vip 2 it is locked.
        if ((data.openType == 1 && (data.lv > DataPort.user.data.lv && data.vipLv == 0 || (data.openType == 1 && data.lv > DataPort.user.data.lv && data.vipLv > DataPort.user.data.vip))) || (data.openType != 1 && !DataPort.user.IsMissionOpenFun(data.openType, data.mid))) {
            isSetting = true;//开启按钮设置
            // beforState 2 greys and disables the button, 3 hides the object, and any other value
            // only disables the button and its animation.
            if (data.beforState == 2) {
                if (btnAnim) {
                    btnAnim.enabled = false;
                }
                if (btn) {
                    btn.enabled = false;
                }
                isGrey = true;
                if (data.enterType == 1) {
                    // For button-type entries, the listed types get a different final SetGrey
                    // argument from all other entries.
                    if (data.typeID == (int)BtnFuncCellType.c藏宝海湾 ||
                        data.typeID == (int)BtnFuncCellType.m魔法森林 ||
                        data.typeID == (int)BtnFuncCellType.x小偷哥布林 ||
                        data.typeID == (int)BtnFuncCellType.y野猪大作战 ||
                        data.typeID == (int)BtnFuncCellType.j剿灭余党 ||
                        data.typeID == (int)BtnFuncCellType.b宝石矿区 ||
                        data.typeID == (int)BtnFuncCellType.j竞技场 ||
                        data.typeID == (int)BtnFuncCellType.t通天魔塔 ||
                        data.typeID == (int)BtnFuncCellType.m魔物图鉴 ||
                        data.typeID == (int)BtnFuncCellType.s世界Boss ||
                        data.typeID == (int)BtnFuncCellType.f符文之塔 ||
                        data.typeID == (int)BtnFuncCellType.j绝望之地 ||
                        data.typeID == (int)BtnFuncCellType.w王者之战) {
                        Func.SetGrey(this.gameObject, true, true, false);
                    } else {
                        Func.SetGrey(this.gameObject, true, true, true);
                    }
                } else {
                    Func.SetGrey(this.gameObject, true, true, true);
                }
            } else if (data.beforState == 3) {
                this.gameObject.SetActive(false);
            } else {
                if (btnAnim) {
                    btnAnim.enabled = false;
                }
                if (btn) {
                    btn.enabled = false;
                }
                isGrey = false;
            }
            // The lock label is added in every locked state, including the hidden one.
            addLockIco();
        } else {
            // Restoring runs only if a locked state was applied earlier, so a button that was open
            // from the start is left untouched.
            if (isSetting) {
                if (data.beforState == 3) {
                    this.gameObject.SetActive(true);
                }
                if (btnAnim) {
                    btnAnim.enabled = true;
                }
                if (btn) {
                    btn.enabled = true;
                }
                if (isGrey) {
                    Func.SetGrey(this.gameObject, false, true, true);
                }
            }
            if (imgLock != null) {
                Destroy(imgLock.gameObject);
            }
            // ToEnabled disables the component and drops the user-change listener.
            ToEnabled();
        }
    }
    //是否开启
    public bool isOpen() {
        // Computed once per instance; later level or mission changes do not update the cached
        // value.
        if (_isOpen == -1) {
            _isOpen = IsOpen(btnType) ? 1 : 0;
        }
        return _isOpen == 1 ? true : false;
    }
    //是否开启xx
    public static bool IsOpen(BtnFuncCellType _btnType) {
        int lv, lvVip;
        // These overloads discard the requirement values they don't return.
        return IsOpen(_btnType, out lv, out lvVip);
    }
    public static bool IsOpen(BtnFuncCellType _btnType, out int lv) {
        lv = 0;
        int lvVip;
        return IsOpen(_btnType, out lv, out lvVip);
    }
    //是否开启xx
    public static bool IsOpen(BtnFuncCellType _btnType, out int lv, out int lvVip) {
        lv = 0;
        lvVip = 0;
        // With no user data loaded, every entry counts as closed.
        if (DataPort.user.data == null) {
            return false;
        }
        if (_btnType == BtnFuncCellType.t特惠) {
            // Same special-offer window tests as in change, applied before the table row is
            // checked.
            if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays) {
                return false;
            }
            if (DataPort.activity.baseActivList.Count == 0) {
                return false;
            }
            Base_activity overActiv = DataPort.activity.baseActivList.Find(p => {
                return p.IsEnd == false;
            });
            if (overActiv == null) {
                return false;//已无买礼包活动 不开启入口
            }
        }
        Base_openFunc data = null;
        int length = baseList.Count;
        for (int a = 0; a < length; a++) {
            // Takes the first row by type alone, whatever its entry kind.
            if (baseList[a].typeID == (int)_btnType) {
                data = baseList[a];
                break;
            }
        }
        if (data != null) {
            if (data.typeID == (int)BtnFuncCellType.h活动公告) {
                if (!NoticeAct_Controller.IsOpen_NoticeAct()) {
                    return false;
                }
            }
            lv = data.lv;
            lvVip = data.vipLv;
            // Same rule as the locked test in change, negated; for example lv 30, vipLv 5 is open
            // for a level-12 user with vip 5 but closed with vip 4, and vipLv 0 means level alone
            // decides.
            return ((data.openType == 1 && (data.lv <= DataPort.user.data.lv || (data.vipLv != 0 && !(data.vipLv > DataPort.user.data.vip)))) || (data.openType != 1 && DataPort.user.IsMissionOpenFun(data.openType, data.mid)));
        } else {
            // No row for the type means no restriction.
            return true;
        }
    }
    //是否开启xxx
    public static bool IsOpen(string _viewName, System.Object vData = null) {
        int typeID = -1;
        Base_openFunc data = null;
        if (_viewName == "FirstRecharge" || _viewName == "Charge") {
            // Charge views are closed when GameConfig.canCharge is false, before any table check.
            if (!GameConfig.canCharge) {
                return false;
            }
        }
        // Maps a view name to a type id, with vData picking a sub-type; cases that leave typeID at
        // -1 fall back to a lookup by view name.
        switch (_viewName) {
            case "SignMthPanel":
                // The sign panel needs the sign activity and the y运营计划 entry open; its typeID
                // stays -1, so a row with its own view name is also checked.
                if (!DataPort.activity.inSignActivity) {
                    return false;
                } else {
                    if (!IsOpen(BtnFuncCellType.y运营计划)) {
                        return false;
                    }
                }
                break;
            case "GoldPointing":
                typeID = (int)BtnFuncCellType.d点金手;
                break;
            case "Farm":
                typeID = (int)BtnFuncCellType.z庄园种植;
                break;
            case "Activity":
                typeID = (int)BtnFuncCellType.t特惠;
                break;
            case "Charge":
                typeID = (int)BtnFuncCellType.c充值;
                break;
            case "TipFlowerRanking":
                typeID = (int)BtnFuncCellType.h好友;
                break;
            case "ChouCardV2":
                typeID = (int)BtnFuncCellType.z召唤;
                // vData must be a boxed int to pick the card or equipment draw type; any other
                // value keeps the summon type.
                if (vData != null && vData.GetType() == typeof(int)) {
                    if ((int)vData == DrawHeroCardV2.Type_Card) {
                        typeID = (int)BtnFuncCellType.t图鉴抽卡;
                    } else if ((int)vData == DrawHeroCardV2.Type_Equip) {
                        typeID = (int)BtnFuncCellType.c抽卡装备;
                    }
                }
                break;
            case "Exchange":
                typeID = (int)BtnFuncCellType.s商店;
                if (vData != null) {
                    // vData is read as an ExchangeOpenVO; a typeOpen outside the four listed
                    // values keeps the general shop type.
                    if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_LADDER) {
                        typeID = (int)BtnFuncCellType.j竞技商店;
                    } else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_SPAR) {
                        typeID = (int)BtnFuncCellType.j晶石商店;
                    } else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_NORMAL) {
                        typeID = (int)BtnFuncCellType.s商店;
                    } else if ((vData as ExchangeOpenVO).typeOpen == Exchange.TYPE_Guild) {
                        typeID = (int)BtnFuncCellType.g公会商店;
                    }
                }
                break;
            case "DressUp":
                typeID = (int)BtnFuncCellType.z装扮;
                break;
            case "RideDressUp":
                typeID = (int)BtnFuncCellType.z坐骑;
                break;
            case "Mission":
                typeID = (int)BtnFuncCellType.r任务;
                if (vData != null) {
                    if ((string)vData == MissionController.Type_Main) {
                        typeID = (int)BtnFuncCellType.r任务;
                    } else if ((string)vData == MissionController.Type_Day) {
                        typeID = (int)BtnFuncCellType.r日常任务;
                    }
                }
                break;
            case "HeroUpgradeMainRole":
                typeID = (int)BtnFuncCellType.z主角;
                if (vData != null && vData.GetType() == typeof(HeroUpgradeOpenType)) {
                    if ((HeroUpgradeOpenType)vData == HeroUpgradeOpenType.EQUIP) {
                        typeID = (int)BtnFuncCellType.z主角装备标签页;
                    } else if ((HeroUpgradeOpenType)vData == HeroUpgradeOpenType.SKILL) {
                        typeID = (int)BtnFuncCellType.z主角技能;
                    }
                }
                break;
            case "HeroPet":
                typeID = (int)BtnFuncCellType.y英雄;
                break;
            case "CopyActivList":
                typeID = -1;
                if (vData != null) {
                    // Chapters 1 to 3 map to the three activity copies; any other chapter leaves
                    // -1, so the lookup goes by view name.
                    if ((vData as User_copyActNum).chapter == 3) {
                        typeID = (int)BtnFuncCellType.x小偷哥布林;
                    } else if ((vData as User_copyActNum).chapter == 1) {
                        typeID = (int)BtnFuncCellType.m魔法森林;
                    } else if ((vData as User_copyActNum).chapter == 2) {
                        typeID = (int)BtnFuncCellType.j剿灭余党;
                    }
                }
                break;
            default:
                break;
        }
        // Looks the row up by view name; with no such row the view has no entry limit.
        if (typeID == -1) {
            for (int a = 0; a < baseList.Count; a++) {
                if (baseList[a].viewName == _viewName) {
                    data = baseList[a];
                    break;
                }
            }
            if (data == null) {
                return true;//无入口限制
            }
        }
        // Otherwise looks the row up by the mapped type id; with no such row the view counts as
        // open.
        if (data == null) {
            for (int a = 0; a < baseList.Count; a++) {
                if (baseList[a].typeID == typeID) {
                    data = baseList[a];
                    break;
                }
            }
        }
        if (data != null) {
            return ((data.openType == 1 && (data.lv <= DataPort.user.data.lv || (data.vipLv != 0 && !(data.vipLv > DataPort.user.data.vip)))) || (data.openType != 1 && DataPort.user.IsMissionOpenFun(data.openType, data.mid)));
        } else {
            return true;
        }
    }

    //点击后提示
    public void OnPointerDown(PointerEventData eventData) {
        //没有开启
        if (data.openType != 1) {
            // For a mission-gated entry, the tip names the mission found in base_mission by mid;
            // openType 2 uses a different message from other types, and a missing mission row
            // gives a generic message.
            if (!DataPort.user.IsMissionOpenFun(data.openType, data.mid)) {
                Base_mission _missonData = DBManager.I.DBH.SelectFirstDB<Base_mission>("base_mission", "id=" + data.mid, string.Empty);
                if (_missonData != null) {
                    if (data.openType == 2) {
                        DataPort.tip.ViewSys(Language.Get(69
                        , new string[] { _missonData.name }, '#'), false);
                    } else {
                        DataPort.tip.ViewSys(Language.Get(68
                        , new string[] { _missonData.name }, '#'), false);
                    }
                } else {
                    DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                }
            }
        } else if (data.vipLv > 0) {
            //等级或vip不足
            if (data.lv > DataPort.user.data.lv || data.vipLv > DataPort.user.data.vip) {
                // On hans_bt3 servers, a VIP shortfall is reported first with its own message;
                // elsewhere the level message is shown even when only VIP is short.
                if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.hans_bt3) {
                    if (data.vipLv > DataPort.user.data.vip) {
                        DataPort.tip.ViewSys(Language.Get(329, null, '#'), false);
                        return;
                    }
                    if (data.lv > DataPort.user.data.lv) {
                        DataPort.tip.ViewSys(Language.Get(70
                        , new string[] { data.lv.ToString() }, '#'), false);
                        return;
                    }
                } else {
                    DataPort.tip.ViewSys(Language.Get(70
                    , new string[] { data.lv.ToString() }, '#'), false);
                }
            }
            //等级不足
        } else if (data != null && data.lv > DataPort.user.data.lv) {
            // A level-only row reports the required level.
            DataPort.tip.ViewSys(Language.Get(70
            , new string[] { data.lv.ToString() }, '#'), false);
        }
    }

    //按钮data数据
    public static Base_openFunc OpenDB(BtnFuncCellType _btnType) {
        // Returns the first row with the type, or null when there is none.
        int length = baseList.Count;
        for (int a = 0; a < length; a++) {
            if (baseList[a].typeID == (int)_btnType) {
                return baseList[a];
            }
        }
        return null;
    }

    //创建锁图标
    void addLockIco() {
        // Without a row there is nothing to label.
        if (data == null) {
            return;
        }
        // lockico -1 means no label, so any existing one is removed.
        if (data.lockico == -1) {
            if (imgLock != null) {
                Destroy(imgLock.gameObject);
            }
            imgLock = null;
            return;
        }
        if (imgLock != null) {//已创建过
            return;
        }
        // The prefab is loaded asynchronously the first time; later calls instantiate it straight
        // away.
        if (imgLockRES == null) {
            AppLoad.LoadAsset("town/ui", "openfunclock", () => {
                imgLockRES = LoadManager.GetBundleAsset<GameObject>("town/ui", "openfunclock");
                if (imgLockRES != null) {
                    // Checked again because two calls made before the load finishes each start a
                    // load; the check keeps a single label instance.
                    if (imgLock == null) {
                        GameObject newimgRED = GameObject.Instantiate(imgLockRES);
                        imgLock = newimgRED.GetComponent<OpenFuncLock>();
                        // Passing false keeps the prefab's local layout instead of its world
                        // position.
                        imgLock.transform.SetParent(this.transform, false);
                    }
                    imgLock.setData(data);//换标签数据
                }
            });
        } else {
            if (imgLock == null) {
                GameObject newImgLock = GameObject.Instantiate(imgLockRES);
                imgLock = newImgLock.GetComponent<OpenFuncLock>();
                imgLock.transform.SetParent(this.transform, false);
            }
            // setData refreshes the label's text and variant from the row.
            imgLock.setData(data);//换标签数据
        }
    }
    //关闭脚本
    private void ToEnabled() {
        // Disabling also stops pointer events from reaching OnPointerDown.
        this.enabled = false;
        DataPort.user.onValueChanged -= change;
    }
    private void OnDestroy() {
        //关闭锁图标
        if (imgLock != null) {
            Destroy(imgLock.gameObject);
        }
        // Both listeners are removed here, since ToEnabled removes only the user one.
        DataPort.user.onValueChanged -= change;
        DataPort.mission.onValueChanged -= changeMis;
    }
}
