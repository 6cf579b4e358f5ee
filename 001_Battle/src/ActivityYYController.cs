/*
 * Runs the activity window in one of two layouts chosen by the version's activityYYType. GetData
 * fetches the plan list from the server and may jump straight to a plan requested through the UI
 * pipeline. It then fills either a scrolling list of ActivityYYCell rows (Type1) or a tab bar
 * (Type2). OnClickPanel opens the chosen plan: Type1 reuses the two panels already in the scene or
 * opens separate UIs, while Type2 instantiates prefabs under ObjPanel and tracks them in curPanel.
 * Most panel callbacks call SetContent(true) and then GetData, which shows the list again with
 * fresh data.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Events;
using static VersionEnum;

/// <summary>
/// Open argument a caller can pass for "ActivityYY". param is JSON text whose integer "openType"
/// GetData maps to a plan.
/// </summary>
public class ActivityYYOpenVo
{
    public string param = string.Empty;
}

public class ActivityYYController : DataListController<Base_plan>
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no window exists.
    /// </summary>
    public static ActivityYYController Instance;
    [SerializeField] private GameObject activityYYList;

    [SerializeField] private ActivityYYPanelSum activityYYPanelSum;
    [SerializeField] private ActivityYYSpecialPanelController activityYYPancelSpecial;

    [SerializeField] private ActivityYYTab activityYYTab;

    [SerializeField] private GameObject prefEgg;
    [SerializeField] private GameObject content;
    [SerializeField] private GameObject ObjPanel;
    [SerializeField] private GameObject _activityYYPanelSum;
    [SerializeField] private GameObject _activityYYPancelSpecial;
    [SerializeField] private GameObject _activityYYPanelPicture;
    /// <summary>
    /// The current Type2 panel instance; OnClickPanel destroys it before building the next one.
    /// </summary>
    private GameObject curPanel;

    /// <summary>
    /// The plan last opened or selected. In Type2, when no jump is requested, it decides which plan
    /// opens by default.
    /// </summary>
    public Base_plan curBasePlan;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Subscribes only in Type2, which matches the conditional unsubscribe in OnDestroy.
        if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
        {
            DataPort.activity.onValueChangedUserPlan += OnPlanChange;
        }
    }

    /// <summary>
    /// Only the tab bar is reloaded, and this is skipped when no tab is assigned.
    /// </summary>
    private void OnPlanChange(User_plan obj)
    {
        if (activityYYTab != null)
            activityYYTab.Reload();
    }

    /// <summary>
    /// Called before the window shows; it only starts the data fetch.
    /// </summary>
    public void OnBeforeShowT()
    {
        GetData();
    }

    void GetData()
    {
        // Type1 shows the list and hides the tab bar, and Type2 does the reverse. Any other type
        // leaves both as they are.
        if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
        {
            if (activityYYTab != null)
            {
                activityYYTab.gameObject.SetActive(false);
            }
            if (activityYYList != null)
            {
                activityYYList.SetActive(true);
            }
        }
        else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
        {
            if (activityYYTab != null)
            {
                activityYYTab.gameObject.SetActive(true);
            }
            if (activityYYList != null)
            {
                activityYYList.SetActive(false);
            }
        }
        JsonData jsonData = new JsonData();
        // Everything below runs in the server reply; a reply without "list" changes nothing.
        SocketController.api("Plan.getData", jsonData, (d) =>
        {
            if (d.Keys.Contains("list"))
            {
                DataPort.activity.LoadBasePlan(d["list"]);
                // The pipeline value is either a string naming a target or an ActivityYYOpenVo;
                // when it is null, no jump is made.
                object obj = UIViewPipeline.Get("ActivityYY");
                if (obj != null)
                {
                    int openPlanType = 0;
                    string msg = string.Empty;
                    if (obj.GetType() == typeof(string))
                    {
                        // A plain string keeps openPlanType at 0, so an unrecognised string ends
                        // in the default search for type 0.
                        msg = (string)obj;
                    }
                    else if (obj.GetType() == typeof(ActivityYYOpenVo))
                    {
                        ActivityYYOpenVo vo = (ActivityYYOpenVo)obj;
                        JsonData paramJsonData = LitJson.JsonMapper.ToObject(vo.param);
                        // For example, a param of {"openType":3} maps to "snatch". An openType
                        // with no matching case leaves msg empty and falls through to the default
                        // search by that type.
                        openPlanType = (int)paramJsonData["openType"];
                        switch (openPlanType)
                        {
                            case 3:
                                msg = "snatch";
                                break;
                            case (int)PlanEnum.Limit:
                                msg = "limitShop";
                                break;
                            case (int)PlanEnum.LuckyGame:
                                msg = "luckyGame";
                                break;
                            case (int)PlanEnum.TurnDisc:
                                msg = "TurnDisc";
                                break;
                            default:
                                break;
                        }
                    }
                    Base_plan temp = null;

                    switch (msg)
                    {
                        case "luckyGame":
                            // Each named case takes the first plan of its type. If no plan is
                            // found, or the plan's time_s is still ahead, a tip is shown instead
                            // of opening anything.
                            curBasePlan = temp = DataPort.activity.listPlan.Find((da) => { return da.type == (int)PlanEnum.LuckyGame; });
                            if (temp != null)
                            {
                                if (Singleton.Instance.curServerTime < int.Parse(temp.time_s))
                                {
                                    DataPort.tip.ViewSys(Language.Get(48001));
                                    break;
                                }
                                OnClickPanel(temp);
                            }
                            else
                            {
                                DataPort.tip.ViewSys(Language.Get(48001));
                            }
                            break;
                        case "TurnDisc":
                            curBasePlan = temp = DataPort.activity.listPlan.Find((da) => { return da.type == (int)PlanEnum.TurnDisc; });
                            if (temp != null)
                            {
                                if (Singleton.Instance.curServerTime < int.Parse(temp.time_s))
                                {
                                    DataPort.tip.ViewSys(Language.Get(48001));
                                    break;
                                }
                                OnClickPanel(temp);
                            }
                            else
                            {
                                DataPort.tip.ViewSys(Language.Get(48001));
                            }
                            break;
                        case "snatch":
                            // The search already requires time_s to be no later than now, so only
                            // a started snatch plan can be found; otherwise language key 48002 is
                            // shown.
                            curBasePlan = temp = DataPort.activity.listPlan.Find((da) => { return int.Parse(da.time_s) <= Singleton.Instance.curServerTime && da.type == (int)PlanEnum.SingleSnatch; });
                            if (temp != null)
                            {
                                if (Singleton.Instance.curServerTime < int.Parse(temp.time_s))
                                {
                                    DataPort.tip.ViewSys(Language.Get(48001));
                                    return;
                                }
                                OnClickPanel(temp);
                            }
                            else
                            {
                                DataPort.tip.ViewSys(Language.Get(48002));
                            }
                            break;
                        case "limitShop":
                            curBasePlan = temp = DataPort.activity.listPlan.Find((da) => { return da.type == (int)PlanEnum.Limit; });
                            if (temp != null)
                            {
                                if (Singleton.Instance.curServerTime < int.Parse(temp.time_s))
                                {
                                    DataPort.tip.ViewSys(Language.Get(48001));
                                    break;
                                }
                                OnClickPanel(temp);
                            }
                            else
                            {
                                DataPort.tip.ViewSys(Language.Get(48002));
                            }
                            break;
                        default:
                            // The default case takes the first plan of openPlanType that has
                            // already started.
                            curBasePlan = temp = DataPort.activity.listPlan.Find((da) => { return da.type == openPlanType && !(Singleton.Instance.curServerTime < int.Parse(da.time_s)); });
                            if (temp != null)
                            {
                                OnClickPanel(temp);
                            }
                            else
                            {
                                DataPort.tip.ViewSys(Language.Get(48002));
                            }
                            break;
                    }
                }
                // The list or tab fill below runs whether or not a plan was opened above.
                if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
                {
                    // Type1 binds the freshly loaded listPlan to the list and reloads it;
                    // OnUpdateCell fills each row.
                    dataList = DataPort.activity.listPlan;
                    Reload();
                }
                else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2 && activityYYTab != null)
                {

                    // An id of 0 also counts as no selection, and the first plan then becomes the
                    // default.
                    if (curBasePlan == null || curBasePlan.id == 0)
                    {
                        if (DataPort.activity.listPlan.Count > 0)
                        {
                            curBasePlan = DataPort.activity.listPlan[0];
                        }
                    }

                    // The tabs always receive the full plan list, including plans that have not
                    // started.
                    activityYYTab.SetContent(DataPort.activity.listPlan);
                    // The default plan is opened only when there is no jump request, so a plan
                    // opened from the pipeline is not replaced.
                    if (obj == null)
                    {
                        OnClickPanel(curBasePlan);
                    }
                    // This is reassigned on every fetch, so only the latest handler is active. The
                    // clicked plan is stored before RefreshTab runs.
                    activityYYTab.OnClickPanelCB = (Base_plan _basePlan) =>
                    {
                        OnClickPanel(_basePlan);
                        curBasePlan = _basePlan;
                        activityYYTab.RefreshTab();
                    };
                }
            }
        });
    }
    /// <summary>
    /// Shows the list container again, then reloads everything from the server.
    /// </summary>
    public void ToApi()
    {
        SetContent(true);
        GetData();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityYYCell comp = cell.GetComponent<ActivityYYCell>();
        // The handler is assigned only while the field is empty, so a cell that is filled again
        // keeps a single handler.
        if (comp.OnClickPanelCB == null)
        {
            comp.OnClickPanelCB = OnClickPanel;
        }
        comp.SetContent(dataList[i]);
    }

    /// <summary>
    /// Opens obj in the panel area and then hides the list container. In Type2, the previous panel
    /// is destroyed first.
    /// </summary>
    void OnClickPanel(Base_plan obj)
    {
        if (curPanel != null)
        {
            // The field is cleared so that a type which builds nothing leaves curPanel null.
            Destroy(curPanel);
            curPanel = null;
        }

        switch (obj.type)
        {
            // These types share the special panel. In Type1 its reload callback calls GetData; in
            // Type2 it gets no callback.
            case (int)ActivittyYYTabType.Snatch:
            case (int)ActivittyYYTabType.Shop:
            case (int)ActivittyYYTabType.LuckyGame:
            case (int)ActivittyYYTabType.TreasureHunt:
            case (int)ActivittyYYTabType.EggGame:
                if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
                {
                    activityYYPancelSpecial.gameObject.SetActive(true);
                    activityYYPancelSpecial.SetData(obj, () =>
                    {
                        GetData();
                    });
                    // Type1 keeps the two scene panels exclusive by hiding the other one.
                    activityYYPanelSum.gameObject.SetActive(false);
                }
                else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
                {
                    // The copy is parented with worldPositionStays false and filled without a
                    // callback.
                    curPanel = Instantiate(_activityYYPancelSpecial);
                    curPanel.transform.SetParent(ObjPanel.transform, false);
                    curPanel.GetComponent<ActivityYYSpecialPanelController>().SetData(obj, null);
                }
                break;
            // Type 12 opens the egg game, whose callback shows the list again and refetches.
            case 12:
                if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
                {
                    EggGameVo eggVo = new EggGameVo();
                    eggVo.planData = obj;
                    eggVo.callBack = () =>
                    {
                        SetContent(true);
                        GetData();
                    };
                    MainController.OpenUI("ActivityYYEggGame", UIController.instance.canvasFront.gameObject, eggVo);
                }
                else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
                {
                    // Type2 loads the bundle first. The panel is built only inside the load
                    // callback, and only if the asset is found.
                    AppLoad.LoadAsset("town/ui", "ActivityYYEggGame", () =>
                    {
                        GameObject obj_Egg = LoadManager.GetBundleAsset<GameObject>("town/ui", "ActivityYYEggGame");
                        if (obj_Egg != null)
                        {
                            EggGameVo eggVo = new EggGameVo();
                            eggVo.planData = obj;
                            eggVo.callBack = () =>
                            {
                                SetContent(true);
                                GetData();
                            };
                            curPanel = Instantiate(obj_Egg);
                            curPanel.transform.SetParent(ObjPanel.transform, false);
                            curPanel.GetComponent<EggGameController>().SetData(eggVo);
                        }
                    });
                }
                break;
            // This follows the same split as type 12: Type1 opens the turn-disc UI, and Type2
            // builds the bundle prefab.
            case (int)PlanEnum.TurnDisc:
                if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
                {
                    ActivTurnDiscVoNew vo = new ActivTurnDiscVoNew();
                    vo.bp = obj;
                    vo.callBack = () =>
                    {
                        SetContent(true);
                        GetData();
                    };
                    MainController.OpenUI("ActivTurnDisc", null, vo);
                }
                else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
                {
                    AppLoad.LoadAsset("town/ui", "ActivTurnDisc", () =>
                    {
                        GameObject atdObj = LoadManager.GetBundleAsset<GameObject>("town/ui", "ActivTurnDisc");
                        if (atdObj != null)
                        {
                            ActivTurnDiscVoNew vo = new ActivTurnDiscVoNew();
                            vo.bp = obj;
                            vo.callBack = () =>
                            {
                                SetContent(true);
                                GetData();
                            };
                            curPanel = Instantiate(atdObj);
                            curPanel.transform.SetParent(ObjPanel.transform, false);
                            ActivTurnDisc act= curPanel.GetComponent<ActivTurnDisc>(); 
                            act.SetData(vo);
                        }
                    });
                }
                break;
            // In either layout, type 17 first tries the already loaded bundle asset and loads the
            // bundle only if that asset is missing. No plan data is passed to this panel.
            case 17:
                string _viewName ="ActivityYYPanelPicture";
                // The lookup result overwrites the serialized field on every call.
                _activityYYPanelPicture = LoadManager.GetBundleAsset<GameObject>("town/ui", _viewName);
                if (_activityYYPanelPicture)
                {
                    curPanel = Instantiate(_activityYYPanelPicture);
                    curPanel.transform.SetParent(ObjPanel.transform, false);
                }
                else
                {
                    AppLoad.LoadAsset("town/ui", _viewName, () =>
                    {
                        _activityYYPanelPicture = LoadManager.GetBundleAsset<GameObject>("town/ui", _viewName);
                        if (_activityYYPanelPicture != null)
                        {
                            curPanel = Instantiate(_activityYYPanelPicture);
                            curPanel.transform.SetParent(ObjPanel.transform, false);
                        }
                    });
                }
                break;
            // Type 19 follows the same lookup-then-load pattern. Its callback is empty, so the
            // panel's callback does not refresh this window.
            case 19:
                GameObject _objN = LoadManager.GetBundleAsset<GameObject>("town/ui", "ActivTurnDiscNew");
                ActivTurnDiscVoNew atdN = new ActivTurnDiscVoNew();
                atdN.bp = obj;
                atdN.callBack = () =>
                {
                };
                if (_objN)
                {
                    curPanel = Instantiate(_objN);
                    curPanel.transform.SetParent(ObjPanel.transform, false);

                    curPanel.GetComponent<ActivTurnDiscNew>().SetData(atdN);
                }
                else
                {
                    AppLoad.LoadAsset("town/ui", "ActivTurnDiscNew", () =>
                    {
                        _objN = LoadManager.GetBundleAsset<GameObject>("town/ui", "ActivTurnDiscNew");
                        if (_objN != null)
                        {
                            curPanel = Instantiate(_objN);
                            curPanel.transform.SetParent(ObjPanel.transform, false);

                            curPanel.GetComponent<ActivTurnDiscNew>().SetData(atdN);
                        }
                    });
                }
                break;
            default:
                // Any other type goes to the summary panel, mirroring the special-panel case.
                if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type1)
                {
                    activityYYPanelSum.SetContent(obj, () =>
                    {
                        GetData();
                    });
                    activityYYPancelSpecial.gameObject.SetActive(false);
                }
                else if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
                {
                    curPanel = Instantiate(_activityYYPanelSum);
                    curPanel.transform.SetParent(ObjPanel.transform, false);
                    curPanel.GetComponent<ActivityYYPanelSum>().SetContent(obj, null);
                }
                break;
        }
        // The list container is hidden for every type, whether or not a panel was built.
        SetContent(false);
    }

    /// <summary>
    /// Toggles the list container; callbacks call it with true before refetching.
    /// </summary>
    public void SetContent(bool visible)
    {
        content.SetActive(visible);
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("ActivityYY");
    }

    /// <summary>
    /// Clears Instance and removes the Type2 subscription made in Awake.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
        if (VersionInit.Instance.versionVo.activityYYType == ActivityYYType.Type2)
        {
            DataPort.activity.onValueChangedUserPlan -= OnPlanChange;
        }
    }
}
