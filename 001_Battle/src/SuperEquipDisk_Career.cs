/*
 * Career-type disk panel that picks one of four views from the artifact's level, sort and
 * evolution cooldown. The views are a running cooldown with a speed-up option, a star upgrade of
 * the next point (status 0), evolution to the next level (status 1), and fully upgraded (status
 * 2). Cost strings are split into listVo rows that the table view renders. Star upgrade, evolution
 * and cooldown speed-up are each one SocketController request, and each one rebuilds the panel
 * through SetData when it is done. While cooldown runs, a repeating invoke updates the timer once
 * per second and calls SetData again once the time is up.
 */
using GM;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using LitJson;
using Random = UnityEngine.Random;

public class SuperEquipDisk_Career : SuperEquipDiskBase
{
    [SerializeField]
    GameObject obj_upgradePanel;    // 盘面升级界面

    [SerializeField]
    GameObject obj_fullPanel;       // 已完全升级的界面

    [SerializeField]
    GameObject obj_item;    // 消耗道具的开关

    [SerializeField]
    GameObject[] pref_cell; // 消耗道具的proRef

    [SerializeField]
    GameObject obj_time;  // 进化冷却时间

    [SerializeField]
    UISliderController slider_time; // 进化冷却时间进度条

    [SerializeField]
    TextMeshProUGUI txt_complete;   // 提前完成的UI

    [SerializeField]
    Text txt_time;

    Base_artifact_upgrade timeBaseUpgrade;

    /// <summary>
    /// Not used by the shown code.
    /// </summary>
    int _costAcc = 0;   // 当前进化需要花费的时间

    Base_vip _baseVip;

    [SerializeField]
    GameObject obj_vip;

    /// <summary>
    /// Records that this instance created the property-info object, so OnDestroy destroys only an
    /// object it made itself.
    /// </summary>
    bool isLoad = false;

    public SuperEquipDisk_Career() { }

    [SerializeField] GameObject[] obj_prefInfo;
    [SerializeField] RectTransform rect_container;
    [SerializeField] HeroPropertyInfoBase heroPropertyInfoController;

    /// <summary>
    /// Lazily creates the property-info view on first access and parents it at the origin of
    /// rect_container. Only the Career version type picks a prefab, obj_prefInfo[1].
    /// </summary>
    private HeroPropertyInfoBase HeroPropertyInfoController
    {
        get
        {
            if (heroPropertyInfoController == null)
            {
                GameObject go = null;
                switch (VersionInit.Instance.versionVo.superEquipType)
                {
                    case VersionEnum.SuperEquipType.SuperEquip:
                        break;
                    case VersionEnum.SuperEquipType.Career:
                        go = obj_prefInfo[1];
                        break;
                }
                isLoad = true;

                go = Instantiate(go) as GameObject;
                go.transform.SetParent(rect_container, false);
                go.transform.localPosition = Vector3.zero;

                heroPropertyInfoController = go.GetComponent<HeroPropertyInfoBase>();

            }
            return heroPropertyInfoController;
        }
    }
    protected override void Awake()
    {
        base.Awake();

        // The row count follows listVo, which SetCostUI fills.
        tableView.delegateNumberOfCells = (TableView t) =>
        {
            return listVo.Count;
        };

        // Every cost row is a fixed 150 units tall.
        tableView.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 150f;
        };

        //显示时内容  
        tableView.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            // Reuses a dequeued cell when there is one, otherwise instantiates pref_cell[0].
            // Either way the cell is bound to listVo[i].
            RectTransform rectTsf = t.DequeueReusabelCell(i);
            SuperEquipCostCell c;

            if (rectTsf == null)
            {
                rectTsf = UnityEngine.Object.Instantiate(pref_cell[0]).gameObject.GetComponent<RectTransform>();
                c = rectTsf.gameObject.GetComponent<SuperEquipCostCell>();
            }
            else
                c = rectTsf.gameObject.GetComponent<SuperEquipCostCell>();

            c.Data = listVo[i];

            return rectTsf;
        };
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        CancelEvoCoolDown();
    }

    public override void SetData(User_artifact ua, int index = -1)
    {
        base.SetData(ua, index);

        // An inactive panel returns before anything is stored, so _ua and curSelect keep their old
        // values until the next SetData.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Index -1 means select the artifact's own next point: sort clamped to the last spec
        // index. Example: sort 5 with 4 specs selects 3.
        if (index == -1)
        {
            int sort = ua.sort;
            sort = sort < ua.spec.Length ? sort : ua.spec.Length - 1;
            curSelect = sort;
        }
        else
            curSelect = index;

        _ua = ua;

        // The next-level upgrade row, whose cooldown field gives the full duration for the
        // cooldown timer.
        timeBaseUpgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == _ua.aid && d.lv == _ua.lv + 1);

        // The cooldown view needs a positive evo_cd that is still in the future and a next-level
        // row to exist.
        if (_ua.evo_cd > 0 && Singleton.Instance.curServerTime < _ua.evo_cd && timeBaseUpgrade != null)      // 处于进化冷却状态
        {
            obj_time.SetActive(true);

            obj_item.gameObject.SetActive(false);

            // Panels and buttons are shown or hidden through localScale (one or zero) instead of
            // SetActive. Both buttons are hidden during cooldown.
            obj_fullPanel.transform.localScale = Vector3.zero;
            obj_upgradePanel.transform.localScale = Vector3.one;

            btn_upgrade.transform.localScale = Vector3.zero;
            btn_upgradeEvo.transform.localScale = Vector3.zero;

            // Uses the VIP row at the level recorded for this evolution; its art_cooldown shortens
            // the total cooldown used for the progress fill.
            _baseVip = DataPort.vip.SelectFirstBase(_ua.evo_viplv);

            txt_complete.text = Language.Get(10066, new string[] { Func.Obj2StringNumber(DataPort.artifact.GetCoolDownAccCost(_ua)) });

            // Starts the once-per-second timer, which also runs its first tick at once.
            UpdateTimeUI();

            SetVip(true);
        }
        else
        {
            SetVip(false);

            CancelEvoCoolDown();
                        
            // 不处于进化冷却状态
            obj_time.SetActive(false);

            // 如果当前等级是已激活，但没有任何天赋激活
            if (ua.lv == 1 && DataPort.artifact.IsUserArtifactActivedAll(ua))       
            {               
                obj_item.gameObject.SetActive(false);

                obj_fullPanel.transform.localScale = Vector3.zero;
                obj_upgradePanel.transform.localScale = Vector3.one;


                // Level 1 with every point active: the cost and stats come from the level-2
                // upgrade row, and the evolution button replaces the upgrade button.
                Base_artifact_upgrade upgrade = null;
                upgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == 2);
                if (upgrade != null)
                {
                    _cost = upgrade.cost;
                    SetCostUI(_cost);
                    tableView.ReloadData(-2, false);

                    // Sort -1 makes the point widget keep its previous selection and leave its
                    // toggles alone.
                    SetEquipPointData(ua, ua.lv, -1);

                    btn_upgrade.transform.localScale = Vector3.zero;
                    btn_upgradeEvo.transform.localScale = Vector3.one;

                    isCanUpgrade = false;
                    status = 1;
                }
            }
            else if (ua.lv>1)
            {
                Base_artifact_star_upgrade data = null;
                // Looks up the star row for the point after the last upgraded one at this level.
                // Null means every point at this level is done.
                data = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv && d.sort == ua.sort + 1);
                if (data == null) // 全部天赋都已经激活了 
                {
                    Base_artifact_upgrade upgrade = null;
                    upgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
                    // With no row for the next level the artifact is maxed. Status 2 blocks
                    // evolution, and the early return skips SetPropertyDisplay.
                    if (upgrade == null)
                    {
                        obj_fullPanel.transform.localScale = Vector3.one;
                        obj_upgradePanel.transform.localScale = Vector3.zero;

                        SetEquipPointData(ua, ua.lv, curSelect);

                        status = 2;
                        return;
                    }
                    else
                    {
                        obj_fullPanel.transform.localScale = Vector3.zero;
                        obj_upgradePanel.transform.localScale = Vector3.one;

                        if (upgrade != null)
                        {
                            // Stored so that OnClickArtUpgradeUI can check for enough items
                            // against this cost.
                            _cost = upgrade.cost;
                            obj_item.gameObject.SetActive(false);
                        }
                        SetEquipPointData(ua, ua.lv, curSelect);

                        btn_upgrade.transform.localScale = Vector3.zero;
                        btn_upgradeEvo.transform.localScale = Vector3.one;
                        status = 1;
                        isCanUpgrade = false;
                    }      
                }
                else
                {                    
                    // A star upgrade is possible: the item row and the upgrade button are shown,
                    // and the cost rows are rebuilt from the star row's cost.
                    obj_item.gameObject.SetActive(true);

                    obj_fullPanel.transform.localScale = Vector3.zero;
                    obj_upgradePanel.transform.localScale = Vector3.one;

                    _cost = data.cost;
                    SetCostUI(_cost);

                    SetEquipPointData(ua, ua.lv, curSelect);

                    tableView.ReloadData(-2, false);
                    btn_upgrade.transform.localScale = Vector3.one;
                    btn_upgradeEvo.transform.localScale = Vector3.zero;

                    status = 0;

                    // Points must be upgraded in order, so the button is only active when the
                    // selected point is the next one. Example: sort 2 with point 2 selected is
                    // enabled; point 1 selected is greyed.
                    isCanUpgrade = _ua.sort == curSelect;

                    Func.SetGrey(btn_upgrade.gameObject, !isCanUpgrade);
                }
            }
        }

        // Reached on every path except the fully upgraded return.
        SetPropertyDisplay(ua, curSelect);
    }

    /// <summary>
    /// 开始进化冷却时间的Timer
    /// </summary>
    private void UpdateTimeUI()
    {
        // The IsInvoking guard stops repeated SetData calls from stacking extra timers. Delay 0
        // and repeat 1 give an immediate tick, then one tick per second.
        if (!IsInvoking("UpdateEvoCoodDownTime"))
            InvokeRepeating("UpdateEvoCoodDownTime", 0, 1);
    }

    /// <summary>
    /// 刷新界面进化冷却时间的方法
    /// </summary>
    void UpdateEvoCoodDownTime()
    {
        if (_ua != null)
        {
            // Seconds left until the evolution cooldown ends.
            int delayTime = _ua.evo_cd - Singleton.Instance.curServerTime;

            // Full duration after the VIP reduction. Example: cooldown 3600 with art_cooldown 0.25
            // gives 2700.
            int initCd = (int)(timeBaseUpgrade.cooldown * (1 - _baseVip.art_cooldown));

            if (_ua.evo_cd > 0 && delayTime > 0)      // 秒CD
            {                
                // Fill is the elapsed share, capped at 1. Example: initCd 2700 with 900 seconds
                // left gives (2700-900)/2700, about 0.67.
                float fillAmout = (1.0f * (initCd - delayTime)) / initCd;
                slider_time.fillAmount = fillAmout > 1f ? 1 : fillAmout;

                txt_time.text = Language.Get(10067, new string[] { Func.dateFormat("h:m:s", delayTime, false) });

                SetVip(true);
            }
            else
            {
                // Time is up: the timer stops and SetData rebuilds the panel, which now takes a
                // non-cooldown branch because evo_cd has passed.
                CancelEvoCoolDown();

                SetData(_ua);
            }
        }
            
    }

    private void SetVip(bool visible)
    {
        if(obj_vip != null)
        {
            obj_vip.SetActive(visible);
        }
    }

    private void CancelEvoCoolDown()
    {
        if (IsInvoking("UpdateEvoCoodDownTime"))
            CancelInvoke("UpdateEvoCoodDownTime");
    }

    /// <summary>
    /// The current stats are the sum of disk and artifact properties at this artifact's career
    /// slot. The next stats come from the star row for the selected point (index + 1) at this
    /// level, or from the next-level upgrade row. The first call here creates the info view through
    /// HeroPropertyInfoController.
    /// </summary>
    protected override void SetPropertyDisplay(User_artifact ua, int index)
    {
        base.SetPropertyDisplay(ua, index);

        Property nextProperty = new Property();

        // 取得另X天赋盘产出的属性
        Property[] disk_property = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort, true);
        Property[] artifact_property = DataPort.artifact.GetArtifactPropertyAll(DataPort.artifact.queueNotSort, true);
        // Career is used as the index into both property arrays.
        int i = ua.BaseArtifact.career;

        // 如果当前装备为点亮装备完成状态
        if (ua.lv == 1 && DataPort.artifact.IsUserArtifactActivedAll(ua))  
        {
            Base_artifact_upgrade baseUpgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
            if(baseUpgrade != null)
                nextProperty.InitValueFromJson(baseUpgrade.property);
        }
        else if(ua.lv > 1)
        {
            Base_artifact_star_upgrade data = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.sort == index + 1 && d.lv == ua.lv);            
            if (data != null)
                nextProperty.InitValueFromJson(data.property);
            else
            {
                Base_artifact_upgrade baseUpgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
                if (baseUpgrade != null)
                    nextProperty.InitValueFromJson(baseUpgrade.property);
            }                
        }

        Property currProperty = new Property();
        currProperty += (disk_property[i] + artifact_property[i]);
        HeroPropertyInfoController.UpdateUI(currProperty, nextProperty, i);
    }

    protected override void SetCostUI(string itemcost)
    {
        base.SetCostUI(itemcost);

        // Builds one listVo row per element of the split cost string, replacing the old rows, then
        // redraws the table.
        string[] arry = itemcost.ToArray();

        listVo.Clear();

        for (int i = 0; i < arry.Length; i++)
        {
            SuperEquipCostCellVo vo = new SuperEquipCostCellVo();
            vo.cost = arry[i];
            listVo.Add(vo);
        }

        tableView.ReloadData(-2, false);
    }

    /// <summary>
    /// 升级按钮
    /// </summary>
    public void OnClickBtnUpgrade()
    {
        // Throttles repeat clicks through the timeDelay entry "SuperEquipDisk"/"Upgrade"; the
        // reply handler marks that entry complete.
        if (!DataPort.timeDelay.IsTimeDelayComplete("SuperEquipDisk", "Upgrade", 2))
        {
            return;
        }

        // At level 2 and above in the star-upgrade view, only the next point in order can be
        // upgraded.
        if (_ua.lv >= 2 && _ua.sort != curSelect && status == 0)
        {
            DataPort.tip.ViewSys(Language.Get(10031));
            return;
        }

        if (DataPort.artifact.IsUpgradeItemEnough(_cost))
        {
            string api = "Artifact.artifact_star_lvup";

            JsonData data = new JsonData();
            data["aid"] = _ua.aid;

            // Copies basu before the request, so a failure message in the reply reads the value
            // from when the click happened.
            basuAPI = basu;
            SocketController.api(api, data, delegate (JsonData d)
            {
                DataPort.timeDelay.SetTimeDelayComplete("SuperEquipDisk", "Upgrade");

                if (d.Keys.Contains("isSuccess"))
                {
                    int isSuccess = int.Parse(d["isSuccess"].ToString());

                    // On success, a star-up effect is spawned on point sort-1 of widget aid-1. The
                    // index checks skip the effect when either index would be negative.
                    if (isSuccess == 1)
                    {
                        if (_ua.aid - 1 >= 0)
                        {
                            if (_ua.sort - 1 >= 0)
                            {
                                GameObject go = superEquipPoint[_ua.aid - 1].PointObject(_ua.sort - 1);
                                if (go != null)
                                {
                                    // The pooled effect is put on layer 12 and parented with a
                                    // fixed offset and scale. An ObjectDestroyInPool with a 1.5
                                    // delay is added to it.
                                    GameObject efgo = ObjectPoolManager.Spawn(effSuerEquipStarUp);
                                    efgo.layer = 12;
                                    efgo.transform.parent = go.transform;
                                    efgo.transform.localPosition = new Vector3(0, 6, 31);
                                    efgo.transform.localScale = new Vector3(40, 40, 40);

                                    efgo.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
                                }
                            }
                        }                     
                    }
                    else
                    {
                        // A failed roll shows the luck value of the copied row.
                        DataPort.tip.ViewSys(Language.Get(10032, new string[] {  basuAPI.luck.ToString() }));
                    }
                }

            }, true);
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get(10033));
            return;
        }

        // Runs as soon as the request is sent, before any reply; the short-of-items path returns
        // before reaching it.
        if (OnClickUpgrade != null)
            OnClickUpgrade(_ua);
    }

    public void OnClickArtUpgradeUI()
    {
        if (!DataPort.timeDelay.IsTimeDelayComplete("SuperEquipDisk", "Upgrade", 2))
        {
            return;
        }

        // Status 2 is the fully upgraded state, so there is nothing to evolve into.
        if (status == 2)
        {
            DataPort.tip.ViewSys(Language.Get(10034));
            return;
        }

        if (!DataPort.artifact.IsUpgradeItemEnough(_cost))
        {
            DataPort.tip.ViewSys(Language.Get(10033));
            return;
        }

        // 验证条件 
        if (_ua != null)
        {
            // Blocks evolution when the player's level is below the next-level row's rolelv.
            Base_artifact_upgrade upgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == _ua.aid && d.lv == _ua.lv + 1);
            if (upgrade != null)
            {
                var user = DataPort.user.GetUser();

                if (user.lv < upgrade.rolelv)
                {
                    DataPort.tip.ViewSys(Language.Get(240, new string[] { Func.Obj2StringNumber(upgrade.rolelv) }));
                    return;
                }
            }
        }
 
        JsonData dataInfo = new JsonData();
        dataInfo["aid"] = _ua.aid;

        // Held false while the request and result view are pending; it is set back to true, with
        // UpdateUIData, after the result view enters Show.
        SuperEquipController.instance.needUpdate = false;
        SocketController.api("Artifact.artifact_star_upgrade", dataInfo, delegate (JsonData data)
        {            
            // Closes the confirmation tip that led here, whatever the result.
            MainController.CloseUI("TipSuperEquipEvo");

            if (data.Keys.Contains("success"))
            {
                // Success 0 opens the failure view, which also shows the items returned in
                // addWards when the reply has them.
                int success = (int)data["success"];

                if (success == 0)       // 进化失败
                {
                    TipSuperEquipEvoFailVo vo = new TipSuperEquipEvoFailVo();

                    vo.aid = _ua.BaseArtifact.id;

                    if (data.Keys.Contains("addWards"))
                        vo.itemback = (string)data["addWards"];

                    UIViewSwitcher.LoadToState(
                    UIController.instance.canvasFront.transform,
                    "TipSuperEquipEvoFail",
                    ViewState.Show,
                    vo,
                    false, false, false,
                    delegate (GameObject o)
                    {
                        UIView uiView = o.GetComponent<UIView>();
                        // The refresh waits until the result view has fully entered Show, so the
                        // panel rebuilds behind it.
                        uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
                        {
                            SetData(_ua);
                            SuperEquipController.instance.needUpdate = true;
                            SuperEquipController.instance.UpdateUIData();
                        });
                    });
                }
                else        // 进化成功
                {
                    UIViewSwitcher.LoadToState(
                        UIController.instance.canvasFront.transform,
                        "SuperEquipUpgradeSucceedCareer",
                        ViewState.Show,
                        _ua,
                        false, false, false,
                        delegate (GameObject o)
                        {
                            UIView uiView = o.GetComponent<UIView>();
                            uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
                            {
                                SetData(_ua);

                                SuperEquipController.instance.needUpdate = true;
                                SuperEquipController.instance.UpdateUIData();
                            });
                        });
                }
            }
        }, true);
    }

    /// <summary>
    /// Opens the confirmation tip; its evolve button calls OnClickArtUpgradeUI, which does the
    /// checks and sends the request.
    /// </summary>
    public void OnClickArtUpgrade()
    {
        TipSuperEquipEvoVo vo = new TipSuperEquipEvoVo();
        vo.aid = _ua.BaseArtifact.id;
        vo.OnClickEvoBtn = OnClickArtUpgradeUI;

        UIViewSwitcher.LoadToState(
              UIController.instance.canvasFront.transform,
              "TipSuperEquipEvo",
              ViewState.Show,
              vo,
              false, false, false,
              delegate (GameObject o)
              {
                  UIView uiView = o.GetComponent<UIView>();
                  uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
                  {

                  });             
              });
    }

    /// <summary>
    /// 点击进化冷却时间加速按钮
    /// </summary>
    public void OnClickBtnAcc()
    {
        // Speed-up confirmation priced by GetCoolDownAccCost. Cancel and background clicks both
        // call SetData again through UpdateCancelUI.
        TipDialogVo tipDialog = new TipDialogVo();
        int goldValue = DataPort.artifact.GetCoolDownAccCost(_ua);
        tipDialog.content = Language.Get(10068, new string[] { Func.Obj2StringNumber(goldValue) });
        tipDialog.isAnswer = true;
        tipDialog.isHidCancel = true;
        tipDialog.onEnter = OnClickAcc;
        tipDialog.onCancel = UpdateCancelUI;
        tipDialog.OnClickBg = UpdateCancelUI;
        DataPort.tip.ViewDialog(tipDialog);
    }

    private void UpdateCancelUI()
    {
        SetData(_ua);
    }

    private void OnClickAcc()
    {
        int goldValue = DataPort.artifact.GetCoolDownAccCost(_ua);

        // Checks the player's spar balance before sending, so the request is not sent when the
        // balance is too low.
        if (goldValue > DataPort.user.GetUser().spar)
        {
            DataPort.tip.ViewSys(Language.Get(12042));
            return;
        }

        JsonData data = new JsonData();
        data["aid"] = _ua.aid;

        SocketController.api("Artifact.speedupStarUpgrade", data, delegate (JsonData dataInfo)
        {
            SetData(_ua);

            SuperEquipController.instance.needUpdate = true;
            SuperEquipController.instance.UpdateUIData();
        }, true);
    }

    /// <summary>
    /// Left empty, so point clicks wired by SetEquipPointData do not change the selection on this
    /// disk.
    /// </summary>
    protected override void OnClickPoint(int position)
    {

    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Destroys the property-info object only for the Career type and only when this instance
        // instantiated it.
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            
            case VersionEnum.SuperEquipType.Career:
                if (heroPropertyInfoController != null && isLoad)
                {
                    UnityEngine.Object.Destroy(heroPropertyInfoController.gameObject);
                }
                break;
        }
    }

    public void OnClickGotoVip()
    {
        // Rebuilds the panel once the Charge view enters Show, since a VIP change affects the
        // cooldown and its displays.
        MainController.OpenUI("Charge", null, null, true, false, delegate (GameObject obj) {
            UIView uiView = obj.GetComponent<UIView>();
            uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
            {
                SetData(_ua);
             
            });
        });
    }
}
