/*
 * Runs the egg-breaking activity screen. SetData asks the server for the plan's egg state through
 * Plan.eggInit, and the reply rebuilds the egg cells, the exchange counters and the timers from
 * DataPort.activityYY.gameEgg. Config rows are split by type: type 0 rows fill the egg cells, the
 * type 1 row is the exchange, and type 2 and 3 rows fill the question panel. Each break or
 * exchange is sent as Plan.breakEgg; the reply rebuilds the screen and opens an award tip when it
 * carries addWards. A one-second refreshTime loop counts down to the activity end and the egg
 * refresh, and asks for fresh state when the refresh time arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class EggGameController : UIViewController<EggGameVo>
{
    [SerializeField]
    private Text txt_leastTime;
    [SerializeField]
    private Text txt_RefreshTime;

    [SerializeField]
    private TMPro.TextMeshProUGUI[] txt_foot;

    [SerializeField]
    private EggGameCell[] eggs;

    [SerializeField]
    private CellItemList listCells;

    private Base_plan bp;
    /// <summary>
    /// Static handle that each EggGameCell reads in Start; set in Awake and cleared in OnDestroy.
    /// </summary>
    public static EggGameController Instance;

    private System.Action _callBack;

    [SerializeField]
    private EggGameQuestion question;

    [SerializeField]
    private GameObject[] red;
    private GameObject content;
    private bool isSetListen;

    private bool isExchangeEnough;

    private Base_plan_egg exchangeBase;
    private int[] itemHammer = new int[] { 1301, 1302 };// base_plan_egg_item id

    /// <summary>
    /// True while an automatic refresh request is pending, so refreshTime sends only one at a time.
    /// The reply or the eight-second coroutine clears it.
    /// </summary>
    private bool isToJava;
    /// <summary>
    /// Set once the activity end time has passed. It stops the countdown and makes breaking and
    /// exchanging show a notice instead.
    /// </summary>
    private bool isActivityYYEnd;
    public bool isUserFree;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        listCells.newObjCB = (_parent, comCell, index) =>
        {
            GameObject txt = _parent.transform.Find("contTxt").gameObject;
            txt.SetActive(false);
        };

    }

    /// <summary>
    /// Stores the view data and starts loading; UpdateUI runs the same load again.
    /// </summary>
    public void SetData(EggGameVo _vo)
    {
        Data = _vo;
        SetData(Data.planData, Data.callBack);
    }
    void Update()
    {
    
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        SetData(Data.planData, Data.callBack);
    }

    /// <summary>
    /// Keeps the close callback and the plan, then sends Plan.eggInit. The screen fills only when
    /// the reply reaches InitData, and every other method reads bp, so this must run first.
    /// </summary>
    public void SetData(Base_plan basePlan, Action callBack)
    {
        _callBack = callBack;
        bp = basePlan;
        JsonData param = new JsonData();
        param["pid"] = bp.id;
        SocketController.api("Plan.eggInit", param, InitData);

    }

    private void OnChanged(EggGameData egg)
    {
        if (egg.pid == bp.id)
            InitData();
    }

    /// <summary>
    /// Clears the pending-refresh flag and rebuilds from the cached game data, not from the reply:
    /// type 0 rows go to the egg cells, then the timers and the exchange counters.
    /// </summary>
    private void InitData(JsonData obj = null)
    {
        isToJava = false;
        EggGameData data = DataPort.activityYY.gameEgg.GetGameData(bp.id);
        List<Base_plan_egg> listEggData = data.ListBaseData.FindAll(d=>d.type==0);
        SetEggData(listEggData);
        SetTime();
        SetCatNum();
    }

    /// <summary>
    /// Fills the exchange row and the footer counters. The exchange row's cost1 lists the required
    /// items as comma-separated "prefix_id:num" entries, so "x_7:3,x_8:2" needs 3 of id 7 and 2 of
    /// id 8. An id repeated in cost1 throws on Add. isExchangeEnough stays true only if every
    /// footer item has enough, and red[0] shows in that case.
    /// </summary>
    private void SetCatNum()
    {
        isExchangeEnough = true;
        EggGameData data = DataPort.activityYY.gameEgg.GetGameData(bp.id);
        exchangeBase = data.ListBaseData.Find(d => d.type == 1);
        listCells.setData(exchangeBase.award1, ',', true, true,true);
        Dictionary<int, int> withdrawBackIdNum = new Dictionary<int, int>();

        List<string> withdrawBackList =new List<string>(exchangeBase.cost1.ToArray(',', true, true));
        for (int i = 0; i <withdrawBackList.Count; i++)
        {
            string[] singleCell = withdrawBackList[i].ToArray(':', true, true);
            int itemId = int.Parse(singleCell[0].ToArray('_', true, true)[1]);
            int itemNum = int.Parse(singleCell[1]);
            withdrawBackIdNum.Add(itemId, itemNum);
        }
        
        Dictionary<int, int> dicTypeContainIdAndNum = DataPort.activityYY.gameEgg.GetGameData(bp.id).costDic;
        // The footer labels follow this query's id order, so txt_foot needs at least as many
        // entries as the query returns. An item with no user record counts as short even when its
        // need is 0.
        List<Base_plan_egg_item> egg2List = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_plan_egg_item>("base_plan_egg_item", "type==1", "id");
        for (int i = 0; i < egg2List.Count; i++)
        {
            User_plan_egg_item curEggItem = DataPort.activityYY.gameEgg.GetUserEggItem(bp.id, egg2List[i].id);
            int itemTypeNum = withdrawBackIdNum.ContainsKey(egg2List[i].id) ? withdrawBackIdNum[egg2List[i].id] : 0;
            if (curEggItem == null)
            {
                txt_foot[i].text = "0" + "/" + itemTypeNum;
                isExchangeEnough = false;
            }
            else
            {
                if (curEggItem.num < itemTypeNum)
                {
                    isExchangeEnough = false;
                }
                txt_foot[i].text = curEggItem.num + "/" + itemTypeNum;
            }

        }
        red[0].SetActive(isExchangeEnough);
    }

    /// <summary>
    /// Starts the one-second loop only if it is not already running, so repeated InitData calls
    /// don't stack timers.
    /// </summary>
    private void SetTime()
    {
        if (!IsInvoking("refreshTime"))
        {
            InvokeRepeating("refreshTime", 0.0f, 1.0f);
        }
    }

    private void refreshTime()
    {
        if (isActivityYYEnd)
        {
            return;
        }
        // time_e is parsed as seconds on the same scale as server time: an end of 1000 at time 940
        // shows 60 seconds left.
        int timeActivity = int.Parse(bp.time_e) - Singleton.Instance.curServerTime;
        if (timeActivity < 0)
        {
            timeActivity = 0;
            isActivityYYEnd = true;
            txt_leastTime.text = Language.Get(48039, new string[] { Func.dateFormat("d h:m:s", timeActivity, false, false) });
            return;
        }
        txt_leastTime.text = Language.Get(48039, new string[] { Func.dateFormat("d h:m:s", timeActivity, false, false) });

        int timeRefersh = DataPort.activityYY.gameEgg.refreshTime - Singleton.Instance.curServerTime;
        if (timeRefersh < 0)
        {
            timeRefersh = 0;
        }
        txt_RefreshTime.text = Language.Get(48040, new string[] { Func.dateFormat("d h:m:s", timeRefersh, false, false) });

        // When the refresh countdown reaches zero, one Plan.eggInit is sent. isToJava blocks
        // further sends until the reply arrives or eight seconds pass; if the countdown still
        // reads zero after that, the next tick sends again.
        if (timeRefersh == 0 && !isToJava)
        {
            JsonData jd = new JsonData();
            jd["pid"] = bp.id;
            SocketController.api("Plan.eggInit", jd, TimeEndCallBack);
            isToJava = true;
            StartCoroutine(DeleayRepeat());
        }

    }

    private void TimeEndCallBack(JsonData jd)
    {
        isToJava = false;
        InitData();
    }

    private IEnumerator DeleayRepeat()
    {
        yield return new WaitForSeconds(8.0f);
        isToJava = false;
    }
    private void SetEggData(List<Base_plan_egg> list)
    {
        // Sorts eggs by quality, lowest first, before assigning them to cells. Rows beyond the
        // number of cells are dropped, and cells beyond the number of rows keep their previous
        // data.
        list.Sort((x, y) => x.quality.CompareTo(y.quality));
        for (int i = 0; i < list.Count; i++)
        {
            if (i < eggs.Length)
            {
                EggGameCellVo tempVo = new EggGameCellVo();
                tempVo.pid = bp.id;
                tempVo.baseData = list[i];
                eggs[i].Data = tempVo;
            }
        }
    }

    /// <summary>
    /// Repeats the cell's cost rules to choose an action. An open free time, free breaks left, or
    /// enough of the cost item breaks the egg without spar. Otherwise the spar price is checked
    /// against the player's spar, and a shortfall opens the spar dialog. A time or times egg with
    /// no user record ignores the tap.
    /// </summary>
    public void OnClickBtnEgg(EggGameCellVo vo)
    {
        if (isActivityYYEnd)
        {
            DataPort.tip.ViewSys(Language.Get(48041));
            return;
        }
        string[] orginDataList = vo.baseData.cost1.Split(':');
        string eggType = orginDataList[0];
        switch (eggType)
        {
            case "time":
                User_plan_egg userEgg = DataPort.activityYY.gameEgg.GetUserData(vo.baseData.pid);
                if (userEgg != null)
                {
                    if (userEgg.ET == 0 || userEgg.ET - Singleton.Instance.curServerTime <= 0)
                    {
                        CallAPI(vo.baseData.id, vo.baseData.pid);
                    }
                    else
                    {
                        // The second field of cost2 is the spar price: "x:50" needs 50.
                        int costSparNum = int.Parse(vo.baseData.cost2.ToArray(':', true, true)[1]);
                        if (DataPort.user.data.spar < costSparNum)
                        {
                            OpenTipGetSpar();
                        }
                        else
                        {

                            CallAPI(vo.baseData.id, vo.baseData.pid);
                        }
                    }
                }

                break;
            case "times":
                User_plan_egg user_Egg = DataPort.activityYY.gameEgg.GetUserData(vo.baseData.pid);
                if (user_Egg != null)
                {
                    EggGameData eggGameSelf = DataPort.activityYY.gameEgg.GetGameData(vo.baseData.pid);
                    int remainCount = int.Parse(orginDataList[1]) - eggGameSelf.userData.num;
                    if (remainCount > 0)
                    {
                        CallAPI(vo.baseData.id, vo.baseData.pid);
                    }
                    else
                    {
                        int costSparNum = int.Parse(vo.baseData.cost2.ToArray(':', true, true)[1]);
                        if (DataPort.user.data.spar < costSparNum)
                        {
                            OpenTipGetSpar();
                        }
                        else
                        {

                            CallAPI(vo.baseData.id, vo.baseData.pid);
                        }
                    }
                }

                break;
            default:
                string key = eggType;
                string cost1 = eggType+":"+orginDataList[1];
                int itemId = int.Parse(key.Split('_')[1]);
                int itemNum = int.Parse(orginDataList[1]);
                
                User_plan_egg_item curUserEgg = DataPort.activityYY.gameEgg.GetUserEggItem(vo.pid, itemId);
                bool isEnoughCost1 = false;
                if (curUserEgg!=null)
                {
                    isEnoughCost1 = (curUserEgg.num >= itemNum);

                }
                if (isEnoughCost1)
                {
                    JsonData jd = new JsonData();
                    jd["id"] = vo.baseData.id;
                    jd["pid"] = vo.baseData.pid;
                    SocketController.api("Plan.breakEgg", jd, OnClickBreakEgg);

                }
                else
                {
                    int costSparNum = int.Parse(vo.baseData.cost2.ToArray(':', true, true)[1]);
                    if (DataPort.user.data.spar < costSparNum)
                    {
                        OpenTipGetSpar();
                    }
                    else
                    {

                        CallAPI(vo.baseData.id, vo.baseData.pid);
                    }

                }
                break;
        }
    }

    private void CallAPI(int id ,int pid)
    {
        JsonData jd = new JsonData();
        jd["id"] = id;
        jd["pid"] = pid;
        SocketController.api("Plan.breakEgg", jd, OnClickBreakEgg);
    }

    /// <summary>
    /// Rebuilds from cached data first, then opens the award tip if the reply carries addWards as a
    /// string.
    /// </summary>
    private void OnClickBreakEgg(JsonData jd)
    {
        InitData();
        if (((IDictionary)jd).Contains("addWards"))
        {
            string data = (string)jd["addWards"];

            MainController.OpenUI("TipEggAwards", UIController.instance.canvasFront.gameObject,
                data, true, false,
                o =>
                {
                    UIView view = o.GetComponent<UIView>();
                    view.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(() =>
                    {
                    });
                });
        }
        
    }

    /// <summary>
    /// Offers a way to the VIP screen. When that screen starts hiding, the egg screen rebuilds so
    /// the new spar balance shows.
    /// </summary>
    private void OpenTipGetSpar()
    {
        TipDialogVo value = new TipDialogVo();

        value.isAnswer = true;
        value.content = Language.Get(8);
        value.enterBtnName = Language.Get(48042);
        value.onEnter = () =>
        {
            MainController.OpenUI("VIP", null,
                null, true, false, o =>
                {
                    var view = o.GetComponent<UIView>();
                    view.stateTransform[(int)ViewState.Hide].callBeforeEnterState
                        .AddListener(() =>
                        {
                            InitData();
                        });

                });
        };

        DataPort.tip.ViewDialog(value);
    }

    /// <summary>
    /// The exchange sends the same breakEgg call with the type 1 row. isExchangeEnough comes from
    /// the most recent SetCatNum.
    /// </summary>
    public void OnClickExChange()
    {

        if (isActivityYYEnd)
        {
            DataPort.tip.ViewSys(Language.Get(48041));
            return;
        }
        if (isExchangeEnough)
        {
            JsonData jd = new JsonData();
            jd["id"] = exchangeBase.id;
            jd["pid"] = exchangeBase.pid;
            SocketController.api("Plan.breakEgg", jd, OnClickBreakEgg);

        }
        else
        {
            DataPort.tip.ViewDialog(Language.Get(48043));
        }

    }

    /// <summary>
    /// Stops coroutines, including the refresh delay, before closing, then runs the callback given
    /// to SetData.
    /// </summary>
    public void OnClickClose()
    {
        StopAllCoroutines();
        MainController.CloseUI("ActivityYYEggGame", false);
        if (_callBack != null)
        {
            _callBack();
        }
    }

    /// <summary>
    /// The question panel lists type 2 and 3 rows in id order.
    /// </summary>
    public void OnClickOpenQuesition()
    {
        EggGameData data = DataPort.activityYY.gameEgg.GetGameData(bp.id);
        List<Base_plan_egg> listExchangeData = data.ListBaseData.FindAll(d => d.type == 3 || d.type == 2);
        listExchangeData.Sort((x, y) => x.id.CompareTo(y.id));
        question.gameObject.SetActive(true);
        question.SetData(listExchangeData);
    }

    /// <summary>
    /// Close destroys the rows the panel created, so reopening it doesn't show duplicates.
    /// </summary>
    public void OnClickCloseQuestion()
    {
        question.Close();
        question.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stops the timer loop and clears the static handle and the plan.
    /// </summary>
    void OnDestroy()
    {
        if (IsInvoking("refreshTime"))
        {
            CancelInvoke("refreshTime");
        }

        Instance = null;
        bp = null;
    }
}


public class EggGameVo
{
    public Action callBack;
    public Base_plan planData;
}
