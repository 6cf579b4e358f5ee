/*
 * Drives the main city and farm interface: one live instance exposes its layer containers through
 * static properties, and static methods route every named UI view into one of those layers. OpenUI
 * picks a container per view name, closes conflicting panels, disables the matching floor tab and
 * loads the view; CloseUI picks a hide mode per view and, in the farm, re-shows the farm menu.
 * Scene changes run through enterFarm and loadMainScene, which set the static curScene and
 * READY_OPEN_NAME/READY_OPEN_DATA before loading. The Start of the next instance then reads those
 * values, so they must be set before the load begins. Awake sets the instance and subscribes to
 * data events, and OnDestroy clears and unsubscribes them.
 */
using DarkTonic.MasterAudio;
using static DataPort;
using midetec;
using Server;
using DORVILIO.Walk;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
    /// <summary>
    /// Floor tab buttons, indexed 0 to 3, matching the view names in OnClickFloorBtnCB and
    /// setFloorBtnInteractable; those names need at least four entries.
    /// </summary>
    [SerializeField]
    private Button[] tabBtns;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static container properties and several static
    /// methods read it and fall back to null or skip work when it is null.
    /// </summary>
    public static MainController instance;
    [SerializeField]
    private Sprite[] iconArr;
    [SerializeField]
    private Sprite sprRoleMan;
    [SerializeField]
    private Sprite sprRoleGirl;
    [SerializeField]
    private GameObject m_mainMenu;
    [SerializeField]
    private GameObject m_farmBtns;
    [SerializeField]
    private GameObject m_FloorBtns;
    [SerializeField]
    private GameObject m_TopBarPanel;
    [SerializeField]
    private GameObject m_ContainerNormal;
    [SerializeField]
    private GameObject m_ContainerFarm;
    [SerializeField]
    private GameObject m_ContainerMiddle;
    [SerializeField]
    private GameObject m_ContainerTop;
    [SerializeField]
    private GameObject m_ContainerFrontTop;
    [SerializeField]
    private GameObject activBtnList;
    [SerializeField]
    private GameObject btnBackCity;
    [SerializeField]
    private GameObject btnMission;
    [SerializeField]
    private GameObject activityCrazyBtn;
    [SerializeField]
    private GameObject yueCardBtn;
    [SerializeField]
    private GameObject facebookBtn;
    [SerializeField]
    private GameObject limitGiftBtn;
    public const string CITY = "city";
    public const string FARM = "farm";
    /// <summary>
    /// Static, so it survives scene loads; enterFarmCB and loadMainScene set it before loading, and
    /// the next instance's Start, OnDestroy and CloseUI branch on it.
    /// </summary>
    public static string curScene = "city";
    /// <summary>
    /// While true in the farm scene, CloseUI forces additive hiding and skips re-showing the farm
    /// menu.
    /// </summary>
    public static bool isOpenFarmUI;
    /// <summary>
    /// View to open once the city scene starts; Start consumes it and resets it to empty, and
    /// READY_OPEN_DATA to null.
    /// </summary>
    public static string READY_OPEN_NAME = string.Empty;
    public static object READY_OPEN_DATA;
    public static InCityType inCityType;
    public static bool IsCopyClickAct;
    private static GameObject audioObj;
    /// <summary>
    /// Server time of the last accepted OnClickMainMission, used to drop repeat clicks within one
    /// server time unit.
    /// </summary>
    private int currTime;

    /// <summary>
    /// Each container property returns null when no instance is alive, so static callers can run
    /// between scene loads.
    /// </summary>
    public static GameObject ContainerFarm
    {
    get
    {
        return (!MainController.instance) ? null : MainController.instance.m_ContainerFarm;
    }
    }
    public static GameObject ContainerFrontTop
    {
    get
    {
        return (!MainController.instance) ? null : MainController.instance.m_ContainerFrontTop;
    }
    }
    public static GameObject ContainerMiddle
    {
    get
    {
        return (!MainController.instance) ? null : MainController.instance.m_ContainerMiddle;
    }
    }
    public static GameObject ContainerNormal
    {
    get
    {
        return (!MainController.instance) ? null : MainController.instance.m_ContainerNormal;
    }
    }
    public static GameObject ContainerTop
    {
    get
    {
        return (!MainController.instance) ? null : MainController.instance.m_ContainerTop;
    }
    }
    public GameObject FloorBtns
    {
    get
    {
        return this.m_FloorBtns;
    }
    }
    /// <summary>
    /// Resolves an icon by index. -1, an index at or past the array length, no instance, or a null
    /// array slot all fall back to iconArr[0]. With no instance the result is null. For example,
    /// with 30 icons, iconid 5 gives iconArr[5] and iconid 40 gives iconArr[0].
    /// </summary>
    public static Sprite GetIconFunc(int iconid)
    {
        Sprite spr = null;
        if ((iconid != -1) && (MainController.instance != null))
        {
            if (iconid < MainController.instance.iconArr.Length)
            {
                // Index 24 is chosen by role instead of from the array: role id 0x3e9 gets
                // sprRoleMan, and every other role id gets sprRoleGirl.
                if (iconid == 0x18)
                {
                    if (DataPort.user.data.roleId == 0x3e9)
                    {
                        spr = MainController.instance.sprRoleMan;
                    }
                    else if (DataPort.user.data.roleId == 0xbb8)
                    {
                        spr = MainController.instance.sprRoleGirl;
                    }
                    else
                    {
                        spr = MainController.instance.sprRoleGirl;
                    }
                }
                else
                {
                    spr = MainController.instance.iconArr[iconid];
                }
            }
        }
        if ((spr == null) && (MainController.instance != null))
        {
            spr = MainController.instance.iconArr[0];
        }
        return spr;
    }

    private void Awake()
    {
        // The buttons are set up from current data before instance is assigned, so these calls use
        // this object directly and not the static accessors.
        num2str.Init();
        this.activityCrazyBtn.SetActive(seven.IsOpenActivityCrazy());
        this.yueCardBtn.SetActive(user.data.getFirst);
        this.ChangeUserData(null);
        facebookBtn.SetActive((BaseInit.fb != null) && (BaseInit.fb != string.Empty));
        limitGiftBtn.SetActive(limitGift.IsOpen());
        // Subscribed before any early return below, so OnDestroy's matching unsubscribe always has
        // something to remove.
        limitGift.OnValueChanged += OnLimitGiftCallBack;
        this.activBtnList.gameObject.SetActive(false);
        BtnBackCityShowHide(false);
        Input.multiTouchEnabled = false;
        instance = this;
        // Chooses the tutorial path. Teach id 4 shows the tutorial and, when it finishes, opens
        // the main mission. The two scene branches return early, so WeakTip.Show and the user data
        // subscription are skipped for them.
        if (user.data.teachID == 4)
        {
            Teach.ShowTeach(delegate
            {
                this.OnClickMainMission(null);
            });
        }
        else if ((ControllerScene.curSceneType == "scene_2") && LocalRoleCreater.isActiveSceneTwo)
        {
            Teach.ShowTeach(null);
            UIController.instance.SetUICameraActive(false);
            return;
        }
        else if ((ControllerScene.curSceneType == "scene_1") && (user.data.teachID == TeachStepManage.ID_ChangScene))
        {
            tip.ViewBlock();
            User data = user.data;
            int nextTeachID = data.teachID + 1;
            data.teachID = nextTeachID;
            UIController.instance.SetUICameraActive(false);
            LocalRoleCreater.singleton.sceneChange();
            Teach.DestroyTeach();
            return;
        }
        else
        {
            Teach.ShowTeach(null);
        }
        WeakTip.Show();
        // Removing a handler that was never added is a no-op for C# events, so OnDestroy can
        // unsubscribe even after an early return.
        user.onValueChanged += this.ChangeUserData;
    }

    /// <summary>
    /// Keeps the back-to-city and mission buttons mutually exclusive; nothing happens if
    /// btnBackCity is not assigned.
    /// </summary>
    public void BtnBackCityShowHide(bool isShow)
    {
        if (btnBackCity != null)
        {
            this.btnBackCity.gameObject.SetActive(isShow);
            this.btnMission.gameObject.SetActive(false == isShow);
        }
    }

    /// <summary>
    /// TEST servers always hide yueCardBtn. Otherwise the button is only ever turned on here, from
    /// user.data.getFirst, and never turned off.
    /// </summary>
    private void ChangeUserData(User obj)
    {
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.TEST)
        {
            this.yueCardBtn.SetActive(false);
        }
        else if (!this.yueCardBtn.gameObject.activeSelf)
        {
            this.yueCardBtn.SetActive(user.data.getFirst);
        }
    }

    /// <summary>
    /// Run by name through Invoke in Start, so renaming it breaks that call. When the current
    /// weak-tip step is a scene-change step, it advances with "Main". Otherwise it builds a step VO
    /// and advances only when no mission step VO exists.
    /// </summary>
    private void delayWeaktip()
    {
        if ((WeakTip.instances != null) && (WeakTip.instances.stepGet != null) && WeakTip.instances.stepGet.isChangScene)
        {
            WeakTip.onClickBtnNext(base.gameObject, "Main");
        }
        else if (!WeakTip.hasVOToMissionStep(null, false))
        {
            WeakTip.setVO();
            WeakTip.onClickBtnNext(base.gameObject, "Main");
        }
    }

    /// <summary>
    /// Maps a logical view name to its variant for the current version. For example, "Forge"
    /// becomes "ForgeNew" when forgeType is NEW, and "ActivityCrazy" becomes "ActivityCrazyNew"
    /// only on TEST servers. Any other name comes back unchanged.
    /// </summary>
    private static string GetOpenUIViewName(string value)
    {
        switch (value)
        {
            case "Ladder":
                if (VersionInit.Instance.versionVo.ladderType != VersionEnum.LadderType.NEW)
                {
                    break;
                }
                return "LadderMonth";

            case "ActivityCrazy":
                if (VersionInit.Instance.versionVo.serverType != VersionEnum.ServerType.TEST)
                {
                    break;
                }
                return "ActivityCrazyNew";

            case "Forge":
                if (VersionInit.Instance.versionVo.forgeType != VersionEnum.ForgeType.NEW)
                {
                    break;
                }
                return "ForgeNew";
        }
        return value;
    }

    public void OnClickActivBtn()
    {
        if (this.activBtnList)
        {
            this.activBtnList.gameObject.SetActive(!this.activBtnList.activeSelf);
            redMessage.UpdateActivityPanel();
        }
    }

    /// <summary>
    /// Maps the clicked tab to a view name. A button that is not one of the four tabs leaves the
    /// name empty, and OpenFunc.IsOpen then decides. The loader is shown before OpenUI, which is
    /// called with isShowLoading false.
    /// </summary>
    private void OnClickFloorBtnCB(object _btn)
    {
        Button btn = _btn as Button;
        string uiViewName = string.Empty;
        bool isAdd = false;
        if (btn == this.tabBtns[0])
        {
            uiViewName = "SuperEquip";
        }
        else if (btn == this.tabBtns[1])
        {
            uiViewName = "Mission";
        }
        else if (btn == this.tabBtns[2])
        {
            uiViewName = "HeroUpgradeMainRole";
            Teach.StepNext(11, -1);
        }
        else if (btn == this.tabBtns[3])
        {
            uiViewName = "HeroPet";
        }
        if (OpenFunc.IsOpen(uiViewName, null))
        {
            LoaderUI.Instance.SetLoaderUIShowHide(true);
            OpenUI(uiViewName, null, null, false, isAdd, null);
        }
        else
        {
            tip.ViewSys(Language.Get(36, null, '#'), false);
        }
    }

    /// <summary>
    /// These three tab views are closed before the scene reload starts.
    /// </summary>
    public void OnClickBackCity()
    {
        ControllerNode.onCloseUI("HeroPet");
        ControllerNode.onCloseUI("SuperEquip");
        ControllerNode.onCloseUI("HeroUpgradeMainRole");
        loadMainScene(string.Empty, null, InCityType.NORMAL);
    }

    public void OnClickEnterFarm()
    {
        enterFarm();
    }

    public void OnClickFacebook()
    {
        Application.OpenURL(BaseInit.fb);
    }

    /// <summary>
    /// The callback runs directly only when CommonAPI.IsHas returns false for it and this button.
    /// </summary>
    public void OnClickFloorBtn(Button btn)
    {
        if (!CommonAPI.IsHas(new Action<object>(this.OnClickFloorBtnCB), btn))
        {
            this.OnClickFloorBtnCB(btn);
        }
    }

    /// <summary>
    /// The flag is cleared first so CloseUI does not force additive hiding, then set again so the
    /// Farm view opens as a farm UI with the "seeds" data.
    /// </summary>
    public void OnClickGotoFarmSeeds()
    {
        isOpenFarmUI = false;
        CloseUI("Farm.Menu", false);
        isOpenFarmUI = true;
        OpenUI("Farm", this.m_ContainerFarm, "seeds", false, false, null);
    }

    public void OnClickGotoFarmWish()
    {
        isOpenFarmUI = false;
        CloseUI("Farm.Menu", false);
        isOpenFarmUI = true;
        OpenUI("Farm", this.m_ContainerFarm, "wish", false, false, null);
    }

    public void OnClickLeaveFarm()
    {
        Farm.curView = string.Empty;
        loadMainScene(string.Empty, null, InCityType.NORMAL);
    }

    public void OnClickLimitGift()
    {
        limitGift.SetLoginOpen();
    }

    /// <summary>
    /// Throttled on server time. If currTime is 100, a click at 100 is dropped and a click at 101
    /// is accepted. Before the mission opens, the weak-tip step advances with "MainToMission"
    /// unless the current step already lists that transition and has a panel function.
    /// </summary>
    public void OnClickMainMission(Button btn = null)
    {
        if ((Singleton.Instance.curServerTime - this.currTime) < 1)
        {
            return;
        }
        this.currTime = Singleton.Instance.curServerTime;
        if ((WeakTip.instances == null) || (WeakTip.instances.stepGet == null) || (WeakTip.instances.stepGet.openPanelFunc == null) || (WeakTip.instances.stepGet.nextTypes.IndexOf("MainToMission") == -1))
        {
            WeakTip.onClickBtnNext(base.gameObject, "MainToMission");
        }
        if (!CommonAPI.IsHas(new Action<object>(this.toMainMission), null))
        {
            this.toMainMission(null);
        }
        // Only for real button clicks: shows the locked message when the current step's jump
        // target function is not open.
        if (((btn != null) && (WeakTip.instances != null)) && (((WeakTip.instances.STEP_VO != null) && (WeakTip.instances.STEP_VO.jumpOpenFunc != -1)) && !OpenFunc.IsOpen((BtnFuncCellType)WeakTip.instances.STEP_VO.jumpOpenFunc)))
        {
            tip.ViewSys(Language.Get(36, null, '#'), false);
        }
    }

    private void toMainMission(object _obj = null)
    {
        Teach.StepNext(0, -1);
        MissionListController.ToMainMission(null);
    }

    /// <summary>
    /// Leaving from the farm keeps the weak-tip state. Any other scene resets and hides it.
    /// </summary>
    private void OnDestroy()
    {
        StopSound();
        instance = null;
        if (curScene != FARM && WeakTip.instances != null)
        {
            WeakTip.instances.end = false;
            WeakTip.instances.hideClear(false);
        }
        DataPort.limitGift.OnValueChanged -= OnLimitGiftCallBack;
        user.onValueChanged -= this.ChangeUserData;
    }

    private void OnLimitGiftCallBack(List<User_charge_gift> list)
    {
        if (limitGiftBtn != null)
        {
            limitGiftBtn.SetActive(limitGift.IsOpen());
        }
    }

    /// <summary>
    /// When the dress-up has unsaved changes, the panel is closed and the city or farm action is
    /// deferred to DressUpSaveController.CB. curScene is read when that callback runs, not now.
    /// </summary>
    public void onClickCity()
    {
        if (DressUpController.isChanged())
        {
            CloseUIToView("DressUp", true, true, false);
            DressUpSaveController.CB = delegate
            {
                if (curScene == CITY)
                {
                    ResetBtnEnabled();
                    CloseUI(string.Empty, false);
                }
                else if (curScene == FARM)
                {
                    this.OnClickLeaveFarm();
                }
            };
        }
        else if (curScene == CITY)
        {
            ResetBtnEnabled();
            CloseUI(string.Empty, false);
        }
        else if (curScene == FARM)
        {
            this.OnClickLeaveFarm();
        }
    }

    public static void ResetBtnEnabled()
    {
    }

    public void OnClickOpenUI(string _viewName)
    {
        if (_viewName.Equals("CopyActivPanel"))
        {
            IsCopyClickAct = false;
        }
        OpenUI(_viewName, null, null, false, false, null);
    }

    /// <summary>
    /// Opens a named view after gating on OpenFunc.IsOpen, and for FirstRecharge and Charge also on
    /// GameConfig.canCharge. Any exception is reported with the view name and swallowed, except for
    /// NpcTalkV2, which is swallowed silently.
    /// </summary>
    public static void OpenUI(string _UIViewName, GameObject _parent = null, object obj = null, bool isAdd = false, bool isShowLoading = false, Action<GameObject> callBack = null)
    {
        try
        {
            if (OpenFunc.IsOpen(_UIViewName, obj) && (((_UIViewName != "FirstRecharge") && (_UIViewName != "Charge")) || GameConfig.canCharge))
            {
                if ((instance != null) && (instance.activBtnList != null))
                {
                    instance.activBtnList.gameObject.SetActive(false);
                }
                TipUserInfoCity.CheckTipUserInfoCity();
                WeakTip.NextStep(_UIViewName, false);
                if (LocalRoleCreater.singleton != null)
                {
                    LocalRoleCreater.singleton.stopUserRole();
                }
                // Default layer. The switch below overrides it per view, and an explicit _parent
                // always wins at load time.
                GameObject container = ContainerNormal;
                // An open Mission panel is hidden whenever a different view opens.
                if ((_UIViewName != "Mission") && (UIViewManager.FindPanel("Mission") != null))
                {
                    CloseUIToView("Mission", true, true, false);
                }
                bool isPanelView = false;
                switch (_UIViewName)
                {
                    case "NoticeAct":
                    case "ResetHero":
                        container = UIController.instance.canvasFront.gameObject;
                        break;

                    case "ReadyFightActiv":
                    case "ReadyFightActivBoar":
                    case "TowerPanel":
                    case "TowerDespair":
                        if ((Copy.single != null) && (_parent == null))
                        {
                            container = Copy.single.ContainerPanel2;
                        }
                        else
                        {
                            container = ContainerNormal;
                        }
                        closeOther(_UIViewName);
                        break;

                    case "CopyActivPanel":
                    case "CopyActivList":
                    case "CopyActiv_dig":
                    case "CopyActivList_boar":
                        if (Copy.single != null)
                        {
                            container = Copy.single.ContainerPanel;
                        }
                        else
                        {
                            container = ContainerTop;
                        }
                        if (_UIViewName.Equals("CopyActivPanel"))
                        {
                            IsCopyClickAct = false;
                        }
                        closeOther(_UIViewName);
                        break;

                    case "GuildList":
                        container = ContainerMiddle;
                        break;

                    case "SelectMap":
                    case "title":
                    case "SignMthPanel":
                    case "ActivTurnDisc":
                    case "EquipPetStrengthen":
                    case "EquipPetDecompose":
                    case "EquipPetCheck":
                    case "EquipPetWash":
                    case "EquipPetWeapon":
                        container = ContainerTop;
                        break;

                    case "Menu":
                    case "Mission":
                    case "ResetName":
                    case "Chat":
                    case "Social":
                    case "SocialSendFlower":
                    case "SocialFlowerRecord":
                    case "Mail":
                    case "Bag":
                    case "Options":
                    case "NpcTalkV2":
                    case "Forge":
                    case "ActivityCrazy":
                        container = ContainerTop;
                        closeOther(_UIViewName);
                        break;

                    case "EquipsStone":
                    case "EquipsRefine":
                    case "EquipsStrengthen":
                    case "HeroUpgrade":
                    case "HeroUpgradeMainRole":
                    case "GuideStrengthen":
                    case "ReadyFight":
                    case "CopySelect":
                    case "MaidLive2D":
                    case "ChouCardV2":
                    case "Exchange":
                    case "DressUp":
                    case "Ladder":
                    case "Activity":
                    case "RideDressUp":
                    case "GameGuess":
                    case "GuildMain":
                    case "MonsterCard":
                    case "SuperEquip":
                    case "LimitGift":
                        isPanelView = true;
                        break;

                    case "Farm":
                        UIViewManager.instance.TogglePanelStateInst(UIViewManager.FindPanel("Farm.Menu"), ViewState.Show, ViewState.Show, false, true, false);
                        container = ContainerFarm;
                        break;

                    case "GulfTreasure":
                        container = ContainerFarm;
                        break;

                    // Tip and purchase views go on the front canvas and are always added, not
                    // swapped. With no instance the container is null, and the CanvasFront tag
                    // lookup below supplies the parent.
                    case "TipTitle":
                    case "TipEquipPet":
                    case "BoundMobile":
                    case "TipBuyAction":
                    case "Charge":
                    case "Ranking":
                    case "VIP":
                    case "FirstRecharge":
                    case "GoldPointing":
                        container = ((bool)instance) ? UIController.instance.canvasFront.gameObject : null;
                        isAdd = true;
                        break;
                }
                // Panel views stay in ContainerNormal unless changed here, and they first close
                // overlays that would sit above them.
                if (isPanelView)
                {
                    if (_UIViewName.Equals("GuildMain"))
                    {
                        // When Guild_List.Show handles the request, nothing is loaded and the
                        // no-touch overlay is not shown.
                        if (Guild_List.Show(obj))
                        {
                            return;
                        }
                    }
                    else if (_UIViewName.Equals("ChouCardV2"))
                    {
                        // Opening the card view hides every UIView under ContainerFrontTop first.
                        UIView[] componentsInChildren = ContainerFrontTop.GetComponentsInChildren<UIView>();
                        if (componentsInChildren != null)
                        {
                            for (int i = 0; i < componentsInChildren.Length; i++)
                            {
                                CloseUIToView(componentsInChildren[i].name, true, false, false);
                            }
                        }
                    }
                    if (_UIViewName.Equals("RideDressUp") && (GuildMain.instance != null))
                    {
                        GuildMain.instance.OnClickClose();
                    }
                    if (UIViewManager.FindPanel("HeroUpExp") != null)
                    {
                        CloseUIToView("HeroUpExp", true, true, false);
                    }
                    if (UIViewManager.FindPanel("EquipUpgrade") != null)
                    {
                        CloseUIToView("EquipUpgrade", true, true, false);
                    }
                    if (UIViewManager.FindPanel("Bag") != null)
                    {
                        CloseUIToView("Bag", true, true, false);
                    }
                    if (UIViewManager.FindPanel("Activity") != null)
                    {
                        CloseUIToView("Activity", true, true, false);
                    }
                    // Exchange and Activity opened without a parent go to ContainerMiddle.
                    // Exchange goes to the front canvas instead when a ladder controller or the
                    // hero card draw view is active.
                    if ((_UIViewName == "Exchange") || (_UIViewName == "Activity"))
                    {
                        if (_parent == null)
                        {
                            if (_UIViewName.Equals("Exchange") && (UIViewManager.FindPanel("title") != null))
                            {
                                CloseUIToView("title", true, true, false);
                            }
                            if (_UIViewName.Equals("Exchange") && ((DataPort.ladder.LadderController != null) || (DrawHeroCardV2.instance != null)))
                            {
                                container = UIController.instance.canvasFront.gameObject;
                            }
                            else
                            {
                                container = ContainerMiddle;
                            }
                        }
                    }
                }
                if (instance)
                {
                    // Disables the floor tab that matches the logical view name before any version
                    // remapping.
                    instance.setFloorBtnStatus(_UIViewName, isAdd);
                }
                if ((_parent == null) && (container == null))
                {
                    _parent = GameObject.FindWithTag("CanvasFront");
                }
                DataPort.tip.ViewNoTouchShow();
                // Remapped only after all name checks above, so a "Ladder" request is classified
                // as Ladder even when the loaded view is LadderMonth.
                _UIViewName = GetOpenUIViewName(_UIViewName);
                UIViewSwitcher.LoadToState((_parent == null) ? container.transform : _parent.transform, _UIViewName, ViewState.Show, obj, isAdd, false, false, callBack, isShowLoading);
            }
            else
            {
                tip.ViewSys(Language.Get(36, null, '#'), false);
            }
        }
        catch (Exception exception)
        {
            if (_UIViewName != "NpcTalkV2")
            {
                SocketServer.ReportErr(exception.StackTrace + "   viewName:" + _UIViewName);
            }
        }
    }

    /// <summary>
    /// Loads straight into the Canvas-tagged object or _parent, skipping the gate, container choice
    /// and panel closing that OpenUI does.
    /// </summary>
    public static void directOpen(string _UIViewName, GameObject _parent = null, object obj = null, bool isAdd = false)
    {
        UIViewSwitcher.LoadToState((_parent == null) ? GameObject.FindWithTag("Canvas").transform : _parent.transform, _UIViewName, ViewState.Show, obj, isAdd, false, false, null, false);
    }

    /// <summary>
    /// Closes the full-screen panels that conflict with a top-level view. CopySelect stays open
    /// when the incoming view is one of the copy activity or tower views.
    /// </summary>
    private static void closeOther(string _UIViewName)
    {
        if (((_UIViewName != "CopyActivList_boar") && (_UIViewName != "TowerPanel")) && (((_UIViewName != "TowerDespair") && (_UIViewName != "CopyActiv_dig")) && ((_UIViewName != "CopyActivList") && (_UIViewName != "CopyActivPanel"))))
        {
            if (UIViewManager.FindPanel("CopySelect") != null)
            {
                CloseUI("CopySelect", false);
            }
        }
        if (UIViewManager.FindPanel("HeroUpgradeMainRole") != null)
        {
            CloseUI("HeroUpgradeMainRole", false);
        }
        if (UIViewManager.FindPanel("HeroPet") != null)
        {
            CloseUI("HeroPet", false);
        }
        if (UIViewManager.FindPanel("Exchange") != null)
        {
            CloseUI("Exchange", false);
        }
        if (UIViewManager.FindPanel("DressUp") != null)
        {
            CloseUI("DressUp", false);
        }
        if (UIViewManager.FindPanel("Ladder") != null)
        {
            CloseUI("Ladder", false);
        }
        if (UIViewManager.FindPanel("LadderMonth") != null)
        {
            CloseUI("LadderMonth", false);
        }
        if (UIViewManager.FindPanel("title") != null)
        {
            CloseUI("title", false);
        }
        if (UIViewManager.FindPanel("ChouCardV2") != null)
        {
            CloseUI("ChouCardV2", false);
        }
        if (UIViewManager.FindPanel("SuperEquip") != null)
        {
            CloseUI("SuperEquip", false);
        }
        if (UIViewManager.FindPanel("Activity") != null)
        {
            CloseUI("Activity", false);
        }
    }

    /// <summary>
    /// Hides a view with a mode chosen by name. Mission and the purchase and ladder popups return
    /// early with fixed flags and without name remapping. Other views are remapped and hidden, then
    /// the farm menu is re-shown when a non-additive close happens in the farm scene outside farm
    /// UI mode.
    /// </summary>
    public static void CloseUI(string viewName, bool isAdd = false)
    {
        WeakTip.NextStep(viewName, true);
        if ((curScene == FARM) && isOpenFarmUI)
        {
            isAdd = true;
        }
        switch (viewName)
        {
            // Exchange is hidden additively when a view it opened over (HeroUpgradeMainRole,
            // Ladder or LadderMonth) is still present, so that view stays shown.
            case "Exchange":
                if (UIViewManager.FindPanel("HeroUpgradeMainRole") != null)
                {
                    isAdd = true;
                }
                if (UIViewManager.FindPanel("Ladder") != null)
                {
                    isAdd = true;
                }
                if (UIViewManager.FindPanel("LadderMonth") != null)
                {
                    isAdd = true;
                }
                break;

            case "Mission":
                ResetBtnEnabled();
                CloseUIToView(viewName, false, false, true);
                return;

            case "Bag":
            case "CopySelect":
            case "ChouCardV2":
            case "HeroUpgradeMainRole":
            case "HeroPet":
                ResetBtnEnabled();
                break;

            case "VIP":
            case "FirstRecharge":
            case "Charge":
            case "Ranking":
            case "GoldPointing":
            case "LadderFightRecord":
            case "LadderInstruction":
            case "ladderPlayerInfo":
            case "TipForgeDecomposeConfirm":
                CloseUIToView(viewName, true, false, true);
                return;

            // While RideUpController has an instance, Activity is hidden additively and the tail
            // logic is skipped.
            case "Activity":
                if (RideUpController.Instance != null)
                {
                    CloseUIToView(viewName, true, false, true);
                    return;
                }
                break;
        }
        viewName = GetOpenUIViewName(viewName);
        CloseUIToView(viewName, isAdd, false, true);
        // The curScene != CITY test combined with the FARM check means only the farm scene reaches
        // the menu toggle.
        if (((instance != null) && !isAdd) && (curScene != CITY))
        {
            if (curScene == FARM)
            {
                if (!isOpenFarmUI)
                {
                    UIViewManager.instance.TogglePanelStateInst(UIViewManager.FindPanel("Farm.Menu"), ViewState.Show, ViewState.Show, true, true, false);
                }
            }
        }
    }

    /// <summary>
    /// No-op when the panel is not found, so callers can close views that may not be open.
    /// </summary>
    public static void CloseUIToView(string viewName, bool isAdd = false, bool queued = true, bool instant = false)
    {
        UIView uiView = UIViewManager.FindPanel(viewName);
        if (uiView != null)
        {
            UIViewSwitcher.SetState(viewName, ViewState.Hide, null, isAdd, queued, instant, null);
        }
    }

    public void OnHideAfterEnterState()
    {
        Debug.Log("onHideBeforeEnterState");
    }

    public void OnHideAfterLeaveState()
    {
    }

    public void OnHideBeforeEnterState()
    {
        Debug.Log("onHideBeforeEnterState");
    }

    public void OnHideBeforeLeaveState()
    {
        Debug.Log("OnHideBeforeLeaveState");
    }

    public void OnShowAfterEnterState()
    {
    }

    public void OnShowAfterLeaveState()
    {
        Debug.Log("OnShowAfterLeaveState");
    }

    public void OnShowBeforeEnterState()
    {
        Debug.Log("onShowBeforeEnterState");
    }

    public void OnShowBeforeLeaveState()
    {
        Debug.Log("OnShowBeforeLeaveState");
    }

    /// <summary>
    /// AudioPlay returns true when the clip is not yet loaded. The asset is then loaded and played
    /// from the completion callback. Errors thrown by the load call are ignored.
    /// </summary>
    public static void PlaySound(string url, string key)
    {
        if (AudioPlay(url, key))
        {
            try
            {
                AppLoad.LoadAsset(url, key, delegate
            {
                AudioPlay(url, key);
            });
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Only one clip object is tracked at a time, and it is destroyed here and by every new
    /// AudioPlay.
    /// </summary>
    public static void StopSound()
    {
        if (audioObj != null)
        {
            UnityEngine.Object.Destroy(MainController.audioObj);
            MainController.audioObj = null;
        }
    }

    /// <summary>
    /// The MasterAudio playlist is stopped before the current scene's own sound starts.
    /// </summary>
    public void setAudio()
    {
        MasterAudio.StopPlaylist();
        if (ControllerScene.instance != null)
        {
            ControllerScene.instance.PlaySceneSound();
        }
    }

    /// <summary>
    /// Leaves exactly the given tab non-interactable and enables the rest.
    /// </summary>
    private void setBtnStatus(Button btn)
    {
        foreach (Button button in this.tabBtns)
        {
            if (button == btn)
            {
                button.interactable = false;
            }
            else
            {
                button.interactable = true;
            }
        }
    }

    private void setFloorBtnStatus(string viewName, bool isAdd)
    {
        if (this.tabBtns != null)
        {
            this.setFloorBtnInteractable(viewName, false);
        }
    }

    /// <summary>
    /// Sets the interactable state of the tab that matches the view name. Names other than the four
    /// tab views change nothing.
    /// </summary>
    public void setFloorBtnInteractable(string viewName, bool isAdd)
    {
        if (this.tabBtns != null)
        {
            switch (viewName)
            {
                case "SuperEquip":
                    this.tabBtns[0].interactable = isAdd;
                    break;

                case "Mission":
                    this.tabBtns[1].interactable = isAdd;
                    break;

                case "HeroUpgradeMainRole":
                    this.tabBtns[2].interactable = isAdd;
                    break;

                case "HeroPet":
                    this.tabBtns[3].interactable = isAdd;
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles the middle, normal and top containers and the floor buttons. The farm and front-top
    /// containers are left as they are.
    /// </summary>
    public void setShowCont(bool isShow)
    {
        ContainerMiddle.gameObject.SetActive(isShow);
        ContainerNormal.gameObject.SetActive(isShow);
        ContainerTop.gameObject.SetActive(isShow);
        this.FloorBtns.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Registers the renew and check actions, adding hero skill renewal only when the version
    /// enables it.
    /// </summary>
    private void Start()
    {
        IsCopyClickAct = false;
        this.setAudio();
        RenewAction.AddCompAction();
        ReNewBuyAction.AddBuyAction();
        switch (VersionInit.Instance.versionVo.heroSkillType)
        {
            case VersionEnum.HeroSkillType.NO:
                break;

            case VersionEnum.HeroSkillType.YES:
                HeroSkillReNew.AddCompAction();
                break;
        }
        LimitGiftReNew.AddCompAction();
        CheckForMailNew.AddCompAction();
        UpDatePower.AddCompAction(base.gameObject);
        CommonCell.CreatePool();
        // In the city, a landing notice takes priority over sign-in panels. Either one overrides a
        // READY_OPEN_NAME set by loadMainScene only when its condition holds.
        if (curScene == CITY)
        {
            if (((NoticeAct_Controller.IsOpen_NoticeAct() && (DataPort.noticeAct.userData.isAuto == 0)) && Port_sign.isLand) && OpenFunc.IsOpen(BtnFuncCellType.h活动公告))
            {
                READY_OPEN_NAME = "NoticeAct";
            }
            else if (Port_sign.isLand)
            {
                if (DataPort.sign.HasSignBuyServerOrDay(0))
                {
                    READY_OPEN_NAME = "Activity";
                    READY_OPEN_DATA = 3;
                }
                else if (DataPort.sign.HasSignBuyMth())
                {
                    READY_OPEN_NAME = "SignMthPanel";
                }
            }
            // Cleared so the landing popups are offered only once per login.
            Port_sign.isLand = false;
            instance.m_TopBarPanel.gameObject.SetActive(false);
            // Opens the pending view once and resets both values, so a later scene load starts
            // clean.
            if ((READY_OPEN_NAME != null) && !READY_OPEN_NAME.Equals(string.Empty))
            {
                OpenUI(READY_OPEN_NAME, null, READY_OPEN_DATA, false, false, null);
                READY_OPEN_NAME = string.Empty;
                READY_OPEN_DATA = null;
            }
        }
        else if (curScene == FARM)
        {
            instance.m_TopBarPanel.gameObject.SetActive(true);
        }
        DataPort.note.OpenNote();
        ChatWorldScroll.Open();
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
        // Delayed by 0.3 seconds through a string method name.
        base.Invoke("delayWeaktip", 0.3f);
        UIViewManager.instance.AddViews(ContainerNormal);
        DataPort.redMessage.init();
        DataPort.redMessage.UpdateMessageByName("all", null);
        DataPort.vt.Init();
        ValidationTimer.AddCompAction();
    }

    /// <summary>
    /// Returns true when the clip is not available, meaning nothing was played. Otherwise it
    /// replaces any previous clip object with a new object named by key and plays the clip.
    /// </summary>
    private static bool AudioPlay(string url, string key)
    {
        AudioClip bundleAsset = LoadManager.GetBundleAsset<AudioClip>(url, key);
        if (bundleAsset == null)
        {
            return true;
        }
        StopSound();
        audioObj = new GameObject(key);
        AudioSource source = audioObj.AddComponent<AudioSource>();
        source.clip = bundleAsset;
        source.Play();
        return false;
    }

    /// <summary>
    /// Shows the locked message when farming is not open. When already in the farm, nothing
    /// happens.
    /// </summary>
    public static void enterFarm()
    {
        if (OpenFunc.IsOpen(BtnFuncCellType.z庄园种植))
        {
            if (curScene != FARM)
            {
                if (!CommonAPI.IsHas(new Action<object>(MainController.enterFarmCB), null))
                {
                    enterFarmCB(null);
                }
            }
        }
        else
        {
            tip.ViewSys(Language.Get(36, null, '#'), false);
        }
    }

    private static void enterFarmCB(object obj = null)
    {
        // curScene is set before the load so the next instance's Start and OnDestroy treat the
        // scene as the farm.
        curScene = FARM;
        WeakTip.NextStep("tofarm", false);
        UISceneLoader.Create(new UISceneLoadConfig("scene_farm", true, 40f), new UISceneLoadConfig("Main", true, 40f), true, string.Empty, true);
    }

    /// <summary>
    /// Stores the pending view and data for the next Start, switches state to the city, and loads
    /// "scene_" + ControllerMap.curSence. FIGHT entries also set TeachStepManage.isFightOue.
    /// </summary>
    public static void loadMainScene(string _viewName = "", object _data = null, InCityType _inCityType = InCityType.NORMAL)
    {
        READY_OPEN_NAME = _viewName;
        READY_OPEN_DATA = _data;
        curScene = CITY;
        isOpenFarmUI = false;
        inCityType = _inCityType;
        if (inCityType == InCityType.FIGHT)
        {
            TeachStepManage.isFightOue = true;
        }
        UISceneLoader.Create(new UISceneLoadConfig("scene_" + ControllerMap.curSence, true, 40f), new UISceneLoadConfig("Main", true, 40f), true, string.Empty, true);
    }

    /// <summary>
    /// Same as loadMainScene, except that the tutorial clears the pending view, and the view name
    /// is also passed to the loader.
    /// </summary>
    public static void loadMainSceneF(string _viewName = "", object _data = null, InCityType _inCityType = InCityType.NORMAL)
    {
        if (TeachStepManage.IsTeach())
        {
            _viewName = string.Empty;
            _data = null;
        }
        READY_OPEN_NAME = _viewName;
        READY_OPEN_DATA = _data;
        curScene = CITY;
        isOpenFarmUI = false;
        inCityType = _inCityType;
        if (_inCityType == InCityType.FIGHT)
        {
            TeachStepManage.isFightOue = true;
        }
        // "GulfTreasureBack" clears the pending view and loads the gulf treasure scene only when
        // no GulfTreasure instance exists. Otherwise no scene is loaded.
        if (_viewName.Equals("GulfTreasureBack"))
        {
            READY_OPEN_NAME = string.Empty;
            if (GulfTreasure.instance == null)
            {
                UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure", true, 40f), new UISceneLoadConfig("Main", true, 40f), true, "GulfTreasure", true);
            }
        }
        else
        {
            UISceneLoader.Create(new UISceneLoadConfig("scene_" + ControllerMap.curSence, true, 40f), new UISceneLoadConfig("Main", true, 40f), true, _viewName, true);
        }
    }
}
