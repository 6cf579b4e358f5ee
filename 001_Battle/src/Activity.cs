/*
 * Runs the activity window: it fetches notices, orders the tab buttons, picks a tab and loads that
 * tab's panel prefab into panelView. OnBeforeShow stores the act.getAffiche talent index and body
 * in DataPort.activity. OnAfterShow (after activity.checkExpire) and SortOldAct (after
 * NewRanking.open) both reorder the tab parents and show one rank button per new ranking. Each
 * then opens a chosen or first visible tab, or destroys the window when none is visible. A tab
 * click maps its index to a prefab name and swaps the single live panel.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Activity:MonoBehaviour
{
    [SerializeField]
    private GameObject btns;
    [SerializeField]
    private TabController tabs;
    [SerializeField]
    private Transform panelView;
    [SerializeField]
    private UnityEngine.UI.Text txt_endTime;
    [SerializeField]
    private CanvasGroup canv_top;
    [SerializeField]
    private GameObject[] btnRank;
    [SerializeField]
    private TMPro.TextMeshProUGUI[] txtRankName;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no window exists.
    /// </summary>
    public static Activity instance;
    /// <summary>
    /// Tab to open after a show; -1 means none was chosen. Being a field, a value set by one show
    /// call carries over to the next.
    /// </summary>
    private int tabIndex = -1;
    //页签的字符常量
    private string preAchieve = "ActivityPanelAchieve";
    /// <summary>
    /// These names, like preAchieve above, are prefab assets in the town/ui bundle, chosen by tab
    /// index in onClickTopTab.
    /// </summary>
    private string preAction = "ActivityPanelAction";
    private string preBank = "ActivityPanelBank";
    private string preShop = "ActivityPanelShop";
    private string preSign = "ActivityPanelSign";
    private string preSignMth = "ActivityPanelSignMth";
    private string preSnatch = "ActivityPanelSnatch";
    private string preSum = "ActivityPanelSum";
    private string preTreasure = "ActivityPanelTreasure";
    private string prePicture = "ActivityPanelPicture";
    private string preRankList = "ActivityPanelRankList";
    private string preRankNList = "NewServerRank";

    /// <summary>
    /// These values equal tab indices in onClickTopTab, so Type_Picture selects the picture prefab
    /// and Type_Rank the rank list prefab.
    /// </summary>
    public const int Type_Bank = 2;
    public const int Type_SighWeek = 3;
    public const int Type_SighDay = 4;
    public const int Type_OneYuan = 5;
    public const int Type_Picture = 10;
    public const int Type_Rank = 11;

    /// <summary>
    /// Label of the rank button behind tab 12 or 13, handed to NewServerRank when its panel is
    /// built.
    /// </summary>
    private string curRankName;

    /// <summary>
    /// The one panel under panelView. Every switch destroys it before instantiating the next.
    /// </summary>
    private GameObject currPanel;
    void Awake()
    {
        // Clicks on the tab controller arrive in onClickTopTab with the clicked index.
        tabs.clickCB = onClickTopTab;
        instance = this;
    }

    void Start()
    {

    }

    public void OnBeforeShow()
    {
        SocketController.api("act.getAffiche", null, (p) =>
        {

            object talent = p?[D.HEAD]["talent"];
            // The talent field may arrive as a double or a whole number depending on how the JSON
            // was parsed, so both are cast to int. This reads p before the null check below.
            int index = p[D.HEAD]["talent"].IsDouble ? (int)((double)p[D.HEAD]["talent"]) : (int)p[D.HEAD]["talent"];
            DataPort.activity.talentIndex = index;
            // The body is applied only when the reply carries D.BODY; otherwise this call leaves
            // DataPort.activity's data unchanged.
            if (p != null && p.Keys.Contains(D.BODY))
            {
                JsonData d = p[D.BODY];
                DataPort.activity.SetData(d);
            }
        }, true);
    }

    public void OnAfterShow()
    {
        SocketController.api("activity.checkExpire", null, (p) =>
        {
            // Tab buttons whose parent has no ActivityControl are left out of this ordering.
            List<ActivityControl> listAc = new List<ActivityControl>();
            ActivityControl ac;
            for (int i = 0; i < tabs.btnTabs.Length; i++)
            {
                ac = tabs.btnTabs[i].transform.parent.GetComponent<ActivityControl>();
                if (ac != null)
                {
                    listAc.Add(ac);
                }
            }
            // Orders tabs by data.sort, a red-dot tab ahead of a non-red one whatever their sort
            // values. Tabs without data go last.
            listAc.Sort((a, b) =>
            {
                if (a.data == null) { return b.data == null ? 0 : 1; }
                if (b.data == null) { return -1; }
                bool isARed = DataPort.redMessage.IsActivityNewRed(a.data.id);
                bool isBRed = DataPort.redMessage.IsActivityNewRed(b.data.id);
                // Example: a has sort 1, b has sort 5, and only b is red. This returns 1, so b
                // goes first. With neither red, a goes first by sort.
                if (a.data.sort < b.data.sort)
                {
                    if (isARed && !isBRed) { return -1; }
                    if (!isARed && isBRed) { return 1; }
                    return -1;
                }
                else if (a.data.sort > b.data.sort)
                {
                    if (isARed && !isBRed) { return -1; }
                    if (isBRed && !isARed) { return 1; }
                    return 1;
                }
                if (isARed && !isBRed) { return -1; }
                if (!isARed && isBRed) { return 1; }
                return 0;
            });

            // The fallback search below reads the tab parents' sibling order, so this loop decides
            // which tab opens by default.
            for (int i = 0; i < listAc.Count; i++)
            {
                listAc[i].transform.SetSiblingIndex(i);
            }

            int currRankPos = -1;
            int rankIdxMax = btnRank.Length;
            int currRanksMax = DataPort.activity.ListBaseNewranking.Count;
            // Example: with two rank buttons and one new ranking, button 0 shows that ranking's
            // name and button 1 is hidden. txtRankName must be at least as long as btnRank.
            for (int i = 0; i < rankIdxMax; i++)
            {
                if (i < currRanksMax)
                {
                    btnRank[i].SetActive(true);
                    txtRankName[i].text = DataPort.activity.ListBaseNewranking[i].name;
                    // Any shown ranking marks the rank tab as the one to open.
                    currRankPos = Type_Rank;
                }
                else
                {
                    btnRank[i].SetActive(false);
                }
                // A failure to move the button is swallowed so the rest of the setup still runs.
                try
                {
                    btnRank[i].transform.SetSiblingIndex(i);
                }
                catch { }
            }

            // Choices apply in order (rank tab, then the picture guide step, then a value passed
            // through UIViewPipeline), so the last one that applies wins.
            if (currRankPos != -1)
            {
                tabIndex = currRankPos;
            }

            if (WeakTip.instances != null)
            {
                if (WeakTip.instances.STEP_VO != null)
                {
                    // Only the picture guide at its step 3 forces the picture tab.
                    if (WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StepPicture))
                    {
                        if (WeakTip.instances.CurrStep == 3)
                        {
                            tabIndex = Type_Picture;
                        }
                    }

                }
            }

            object vipObj = UIViewPipeline.Get("Activity");
            // The stored value must be a boxed int, or this cast throws.
            if (vipObj != null) { tabIndex = (int)vipObj; }

            // An index outside the tab array goes straight to the fallback search. An index in
            // range whose tab parent is hidden shows a tip and then falls back.
            if (tabIndex > -1 && tabIndex < tabs.btnTabs.Length)
            {
                if (tabs.btnTabs[tabIndex].transform.parent.gameObject.activeSelf)
                {
                    tabs.OnSwitchTab(tabIndex);
                    return;
                }
                else
                {
                    if (tabIndex != -1)
                    {
                        DataPort.tip.ViewSys(Language.Get("A#a013"));
                    }
                }
            }
            // Fallback: pick the visible tab whose parent has the lowest sibling index, starting
            // from the tab count plus one. Example: visible parents at siblings 3 and 1 open the
            // tab at sibling 1.
            int arrLen = tabs.btnTabs.Length + 1;
            int arrPos = -1;
            for (int i = 0; i < tabs.btnTabs.Length; i++)
            {
                if (tabs.btnTabs[i].transform.parent.gameObject.activeSelf && tabs.btnTabs[i].transform.parent.GetSiblingIndex() < arrLen)
                {
                    arrLen = tabs.btnTabs[i].transform.parent.GetSiblingIndex();
                    arrPos = i;
                }
            }
            if (arrPos != -1)
            {
                tabs.OnSwitchTab(arrPos);
                return;
            }
            else if (tabIndex == -1)
            {
                UnityEngine.Object.Destroy(gameObject);
                DataPort.tip.ViewSys(Language.Get("A#a012"));
            }
        }, true);
    }

    /// <summary>
    /// Second show path: the NewRanking.open reply must arrive before the tabs are sorted.
    /// </summary>
    public void AfterShow()
    {
        JsonData send = new JsonData();
        SocketController.api("NewRanking.open", send, (d) =>
        {
            SortOldAct();
        }, true);
    }

    private void SortOldAct()
    {
        // Updates the remaining-days text now and every 20 seconds until OnDestroy cancels it.
        InvokeRepeating("updataTime", 0f, 20f);
        // Red-dot state is refreshed here, before the comparer below reads IsActivityNewRed.
        UpdateRedMessage();

        List<ActivityControl> controls = new List<ActivityControl>();
        for (int i = 0; i < tabs.btnTabs.Length; i++)
        {
            ActivityControl control = tabs.btnTabs[i].transform.parent.GetComponent<ActivityControl>();
            if (control != null)
            {
                controls.Add(control);
            }
        }
        // As in OnAfterShow, red state decides order before sort; tabs without data go last.
        controls.Sort((x, y) =>
        {
            if (x.data == null) { return y.data == null ? 0 : 1; }
            if (y.data == null) { return -1; }
            bool xRed = DataPort.redMessage.IsActivityNewRed(x.data.id);
            bool yRed = DataPort.redMessage.IsActivityNewRed(y.data.id);
            // Example: x is red with sort 9 and y is not red with sort 1. This returns -1, so x
            // comes first. When both share red state, the lower sort goes first.
            if (xRed == yRed && x.data.sort == y.data.sort) { return 0; }
            if (xRed && !yRed) { return -1; }
            if (yRed && !xRed) { return 1; }
            return x.data.sort < y.data.sort ? -1 : 1;
        });
        for (int i = 0; i < controls.Count; i++)
        {
            controls[i].transform.SetSiblingIndex(i);
        }

        int rankTab = -1;
        int rankCount = DataPort.activity.ListBaseNewranking.Count;
        for (int i = 0; i < btnRank.Length; i++)
        {
            bool shown = i < rankCount;
            btnRank[i].SetActive(shown);
            if (shown)
            {
                txtRankName[i].text = DataPort.activity.ListBaseNewranking[i].name;
                // Here a shown ranking selects tab 12, the first new-server rank tab, where
                // OnAfterShow uses Type_Rank instead.
                rankTab = 12;
            }
            try
            {
                btnRank[i].transform.SetSiblingIndex(i);
            }
            catch { }
        }
        if (rankTab != -1)
        {
            tabIndex = rankTab;
        }

        if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null
            && WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StepPicture)
            && WeakTip.instances.CurrStep == 3)
        {
            tabIndex = Type_Picture;
        }

        object pipeIndex = UIViewPipeline.Get("Activity");
        if (pipeIndex != null) { tabIndex = (int)pipeIndex; }

        if (tabIndex > -1 && tabIndex < tabs.btnTabs.Length)
        {
            if (tabs.btnTabs[tabIndex].transform.parent.gameObject.activeSelf)
            {
                tabs.OnSwitchTab(tabIndex);
                return;
            }
            // Shown when the chosen tab exists but its parent is hidden; the fallback below still
            // runs.
            DataPort.tip.ViewSys(Language.Get(17015, null, '#'));
        }

        // Same fallback as OnAfterShow: the visible tab with the lowest parent sibling index
        // opens.
        int firstSibling = tabs.btnTabs.Length + 1;
        int firstTab = -1;
        for (int i = 0; i < tabs.btnTabs.Length; i++)
        {
            Transform tabParent = tabs.btnTabs[i].transform.parent;
            if (tabParent.gameObject.activeSelf && tabParent.GetSiblingIndex() < firstSibling)
            {
                firstSibling = tabParent.GetSiblingIndex();
                firstTab = i;
            }
        }
        if (firstTab != -1)
        {
            tabs.OnSwitchTab(firstTab);
        }
        else if (tabIndex == -1)
        {
            UnityEngine.Object.Destroy(gameObject);
            DataPort.tip.ViewSys(Language.Get(17016, null, '#'));
        }
    }

    private void updataTime()
    {
        // Days left, counting today. Example: newActivDays 7 and CreateDay 3 give 5. CreateDay 8
        // gives 0, which shows the end message and closes the window.
        int day = DataPort.activity.newActivDays- DataPort.user.data.CreateDay + 1;
        if(day<=0)
        {
            txt_endTime.text = Language.Get(17017, null, '#');
            DataPort.tip.ViewSys(Language.Get(17017, null, '#'));
            onClickClose();
            return;
        }
        txt_endTime.text =Language.Get(17013, new string[] { day.ToString() }, '*');
    }

    private void UpdateRedMessage()
    {
        // Leaf paths under activity/new and activity/plan are refreshed before their parent paths,
        // with the root activity path last.
        DataPort.redMessage.UpdateMessageByName("activity/new/limitTimeActivity");
        DataPort.redMessage.UpdateMessageByName("activity/new/serverSign");
        DataPort.redMessage.UpdateMessageByName("activity/new/addCharge");
        DataPort.redMessage.UpdateMessageByName("activity/new/addCost");
        DataPort.redMessage.UpdateMessageByName("activity/new/luckMoney");
        DataPort.redMessage.UpdateMessageByName("activity/new/powerGift");
        DataPort.redMessage.UpdateMessageByName("activity/new/limitBuy");
        DataPort.redMessage.UpdateMessageByName("activity/new/onePieceBuy");
        DataPort.redMessage.UpdateMessageByName("activity/new/moneyBowl");
        DataPort.redMessage.UpdateMessageByName("activity/new/rankList");
        DataPort.redMessage.UpdateMessageByName("activity/new/puzzle");
        DataPort.redMessage.UpdateMessageByName("activity/new");

        DataPort.redMessage.UpdateMessageByName("activity/plan/daySign");
        DataPort.redMessage.UpdateMessageByName("activity/plan");

        DataPort.redMessage.UpdateMessageByName("activity");
    }

    public void OnBeforeHide()
    {
        // The same red-dot refresh also runs when the window hides.
        UpdateRedMessage();
    }


    private void onClickTopTab(int index)
    {
        // Indices 0 and 1 share one prefab; createPanel tells them apart by the flag it passes.
        // Tabs 12 and 13 also record their rank button's label for the panel.
        string viewname = string.Empty;
        switch (index)
        {
            case 0:
                viewname = preSum;
                break;
            case 1:
                viewname = preSum;
                break;
            case 2:
                viewname = preBank;
                break;
            case 3:
                viewname = preSign;
                break;
            case 4:
                viewname = preSignMth;
                break;
            case 5:
                viewname = preSnatch;
                break;
            case 6:
                viewname = preAction;
                break;
            case 7:
                viewname = preAchieve;
                break;
            case 8:
                viewname = preShop;
                break;
            case 9:
                viewname = preTreasure;
                break;
            case 10:
                viewname = prePicture;
                break;
            case 11:
                viewname = preRankList;
                break;
            case 12:
                viewname = preRankNList;
                curRankName = txtRankName[0].text;
                break;
            case 13:
                viewname = preRankNList;
                curRankName = txtRankName[1].text;
                break;
        }
       
        // Uses the prefab at once if the bundle already has it. Otherwise it loads the asset and
        // retries once in the callback, creating nothing if the prefab is still missing.
        GameObject res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
        if (res)
        {
            createPanel(index, res);
        }
        else
        {
            AppLoad.LoadAsset("town/ui", viewname, () =>
            {
                res = LoadManager.GetBundleAsset<GameObject>("town/ui", viewname);
                if (res != null)
                {
                    createPanel(index, res);
                }
            });
        }
    }

    private void createPanel(int index, GameObject res)
    {
        // Each case matches the index used for the prefab name. Tabs 10 and 11 share a plain
        // instantiate, and 12 and 13 share the rank panel setup.
        switch (index)
        {
            case 0:
                switchPanelLimit(true, res);
                break;
            case 1:
                switchPanelLimit(false, res);
                break;
            case 2:
                switchPanelBank(res);
                break;
            case 3:
                switchPanelSign(true, res);
                break;
            case 4:
                switchPanelSignMth(res);
                break;
            case 5:
                switchPanelSnatch(res);
                break;
            case 6:
                switchPanelAction(res);
                break;
            case 7:
                switchPanelAchieve(res);
                break;
            case 8:
                switchPanelShop(res);
                break;
            case 9:
                switchPanelTreasure(res);
                break;
            case 10:
            case 11:
                switchPanelPicture(res);
                break;
            case 12:
            case 13:
                switchPanelRank(res);
                break;
        }
    }
    
    private void switchPanelAchieve(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
    }

    private void switchPanelSign(bool isweek, GameObject res)
    {
        if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSign))
        {
            currPanel.GetComponent<ActivityPanelSign>().setData(isweek);
        }
        else
        {
            // The old panel is destroyed and the new one parented with worldPositionStays false,
            // so it keeps the prefab's local layout. setData then passes the week flag.
            destroyCurrPanel();
            currPanel = (GameObject)GameObject.Instantiate(res);
            currPanel.transform.SetParent(panelView, false);
            currPanel.GetComponent<ActivityPanelSign>().setData(isweek);
        }
    }

    private void switchPanelSignMth(GameObject res)
    {
        if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSignMth))
        {
            currPanel.GetComponent<ActivityPanelSignMth>().setData();
        }
        else
        {
            destroyCurrPanel();
            currPanel = (GameObject)GameObject.Instantiate(res);
            currPanel.transform.SetParent(panelView, false);
            currPanel.GetComponent<ActivityPanelSignMth>().setData();
        }
    }

    private void switchPanelLimit(bool isRech, GameObject res)
    {
        if (currPanel != null && currPanel.GetType() == typeof(ActivityPanelSum))
        {
            currPanel.GetComponent<ActivityPanelSum>().setData(isRech);
        }
        else
        {
            destroyCurrPanel();
            currPanel = (GameObject)GameObject.Instantiate(res);
            currPanel.transform.SetParent(panelView, false);
            currPanel.GetComponent<ActivityPanelSum>().setData(isRech);
        }
    }

    private void switchPanelSnatch(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
        currPanel.GetComponent<ActivityPanelSnatch>().setData();
    }

    private void switchPanelPicture(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
    }

    private void switchPanelTreasure(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
    }
    private void switchPanelShop(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
    }
    private void switchPanelAction(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
        currPanel.GetComponent<ActivityPanelAction>().setData();
    }

    private void switchPanelBank(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
        currPanel.GetComponent<ActivityPanelBank>().setData();
    }

    private void switchPanelRank(GameObject res)
    {
        destroyCurrPanel();
        currPanel = (GameObject)GameObject.Instantiate(res);
        currPanel.transform.SetParent(panelView, false);
        currPanel.GetComponent<NewServerRank>().SetContent(curRankName);
    }

    private void destroyCurrPanel()
    {
        if (currPanel)
        {
            if (currPanel.gameObject)
            {
                GameObject.Destroy(currPanel.gameObject);
                currPanel = null;
            }
        }
    }

    private void OnDestroy()
    {
        // Stops the repeating updataTime started by SortOldAct.
        CancelInvoke();
        instance = null;
    }

    public void onClickClose()
    {
        MainController.CloseUI("Activity");
    }

}
