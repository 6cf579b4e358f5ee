/*
 * Drives a multi-stage battle event screen from server state. OnBeforeShowC requests the data;
 * each reply sets the title and the countdown, swaps in the stage panel for the current State,
 * moves the tab and arrow, and starts a one-second Showtime timer that reloads when the deadline
 * is reached. States 1 to 3 and 9 each have their own panel, while 4 to 8 share the sixteen-battle
 * panel. The review and rank buttons swap between the review view and a fresh load, and OnDestroy
 * undoes the currency display and stops the timer.
 */
using LitJson;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KingOfBattleController : MonoBehaviour
{
    [SerializeField]
    private GameObject kobReadyJoinStage;
    [SerializeField]
    private GameObject kobPreliminaries;
    [SerializeField]
    private GameObject kobPreliminariesEnd;
    [SerializeField]
    private GameObject kobSixteenBattle;
    [SerializeField]
    private GameObject kobResultRank;

    [SerializeField]
    private GameObject panelSprite;

    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField]
    private LanguageLabel txtInfo;

    [SerializeField]
    private TabController tabController;

    [SerializeField]
    private Image[] imgArrow;
    [SerializeField]
    private Sprite[] sprArrow;

    [SerializeField]
    private Button btnSixteenBattle;
    [SerializeField]
    private Button btnRank;

    private GameObject curPanel;

    /// <summary>
    /// Seconds left until the event deadline, kept only while the deadline is still ahead.
    /// </summary>
    private int progressTime;

    public void OnBeforeShowC()
    {
        GetData();

        // Both buttons start hidden; SelectPanel shows the review button once the state reaches 9.
        btnSixteenBattle.gameObject.SetActive(false);
        btnRank.gameObject.SetActive(false);
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_FSCOIN, true);
    }
    /// <summary>
    /// 获取界面信息
    /// </summary>
    private void GetData(Action<JsonData> _callBack = null)
    {
        JsonData dic = new JsonData();
        SocketController.api("FightServers.GetData", dic, (JsonData d) =>
        {
            txtTitle.text = Language.Get(54017, new string[] { DataPort.kingOfBattle.Num.ToString() }, '#');
            if (DataPort.kingOfBattle.Time >= Singleton.Instance.curServerTime)
            {
                // With the deadline 3725 seconds ahead the countdown shows 3725 seconds; once it
                // has passed, the previous value is kept.
                progressTime = DataPort.kingOfBattle.Time - Singleton.Instance.curServerTime;
            }
            txtInfo.text = DataPort.kingOfBattle.Info + Func.dateFormat("xx:xx:xx", progressTime);
            SelectPanel(d);
            ChangeTab();
            // GetData runs again at every deadline, so this check keeps the countdown timer from
            // being scheduled more than once.
            if (!IsInvoking("Showtime"))
            {
                InvokeRepeating("Showtime", 0, 1.0f);
            }
            if (_callBack != null)
            {
                _callBack(d);
            }
        });
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    private void Showtime()
    {
        if (DataPort.kingOfBattle.Time >= Singleton.Instance.curServerTime)
        {
            progressTime = DataPort.kingOfBattle.Time - Singleton.Instance.curServerTime;
            txtInfo.text = DataPort.kingOfBattle.Info + Func.dateFormat("xx:xx:xx", progressTime);
            // The refresh fires on the second the deadline is reached. If a tick skips that
            // second, the branch below reloads once on the next tick.
            if (DataPort.kingOfBattle.Time == Singleton.Instance.curServerTime)
            {
                GetData();
            }
        }
        else if (progressTime > 0)
        {
            // Zeroing first makes this reload happen once: later ticks see progressTime at 0 and
            // skip it.
            progressTime = 0;
            GetData();
        }
    }
    /// <summary>
    /// 切换并显示面板
    /// </summary>
    /// <param name="_jsondata"></param>
    private void SelectPanel(JsonData _jsondata)
    {
        if (curPanel != null)
        {
            // The old stage panel is destroyed before a new one is made, so only one is shown; a
            // State outside 1 to 9 leaves the area empty.
            Destroy(curPanel);
            curPanel = null;
        }
        switch (DataPort.kingOfBattle.State)
        {
            case 1:
                curPanel = Instantiate(kobReadyJoinStage);
                curPanel.transform.SetParent(panelSprite.transform, false);
                curPanel.GetComponent<KOBReadyJoinStage>().SetContent();
                break;
            case 2:
                curPanel = Instantiate(kobPreliminaries);
                curPanel.transform.SetParent(panelSprite.transform, false);
                curPanel.GetComponent<KOBPreliminaries>().SetContent();
                break;
            case 3:
                curPanel = Instantiate(kobPreliminariesEnd);
                curPanel.transform.SetParent(panelSprite.transform, false);
                curPanel.GetComponent<KOBPreliminariesEnd>().SetContent();
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                curPanel = Instantiate(kobSixteenBattle);
                curPanel.transform.SetParent(panelSprite.transform, false);
                // Only the review reply carries _isShowBtn (set to false); normal loads use the
                // panel's default content.
                if (_jsondata.Contains("_isShowBtn"))
                {
                    curPanel.GetComponent<KOBSixteenBattle>().SetContent(bool.Parse(_jsondata["_isShowBtn"].ToString()));
                }
                else
                {
                    curPanel.GetComponent<KOBSixteenBattle>().SetContent();
                }
                break;
            case 9:
                curPanel = Instantiate(kobResultRank);
                curPanel.transform.SetParent(panelSprite.transform, false);
                curPanel.GetComponent<KOBResultRank>().SetContent();
                btnSixteenBattle.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 改变页签
    /// </summary>
    private void ChangeTab()
    {
        // State 5, for example, selects tab 2 and arrow 2; state 9 passes -1, which matches no
        // index, so no arrow is highlighted.
        switch (DataPort.kingOfBattle.State)
        {
            case 1:
                tabController.OnSwitchTab(0);
                ChangeArrow(0);
                break;
            case 2:
            case 3:
                tabController.OnSwitchTab(1);
                ChangeArrow(1);
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                tabController.OnSwitchTab(2);
                ChangeArrow(2);
                break;
            case 9:
                tabController.OnSwitchTab(3);
                ChangeArrow(-1);
                break;
        }
    }

    private void ChangeArrow(int _index)
    {
        for (int i = 0, length = imgArrow.Length; i < length; i++)
        {
            if (i == _index)
            {
                // sprArrow[1] marks the current stage and sprArrow[0] the others, so sprArrow
                // needs at least two sprites.
                imgArrow[i].sprite = sprArrow[1];
            }
            else
            {
                imgArrow[i].sprite = sprArrow[0];
            }
        }
    }
    /// <summary>
    /// 点击说明
    /// </summary>
    public void OnClickExplain()
    {
        //页面说明
        DataPort.tip.ViewExplain(22);
    }
    /// <summary>
    /// 点击关闭界面
    /// </summary>
    public void OnClickCloseUI()
    {
        // Closing goes through MainController, which brings about this object's OnDestroy cleanup.
        MainController.CloseUI("KingOfBattle");
    }
    /// <summary>
    /// 回顾十六强
    /// </summary>
    public void OnClickSixteenBattle()
    {
        JsonData dic = new JsonData();
        SocketController.api("FightServers.Review", dic, (JsonData d) =>
        {
            txtTitle.text = Language.Get(54017, new string[] { DataPort.kingOfBattle.Num.ToString() }, '#');
            if (DataPort.kingOfBattle.Time >= Singleton.Instance.curServerTime)
            {
                progressTime = DataPort.kingOfBattle.Time - Singleton.Instance.curServerTime;
            }
            txtInfo.text = DataPort.kingOfBattle.Info + Func.dateFormat("xx:xx:xx", progressTime);
            // Tells SelectPanel to build the sixteen-battle panel without its button; the tab is
            // not changed here.
            d["_isShowBtn"] = false;
            SelectPanel(d);

            btnSixteenBattle.gameObject.SetActive(false);
            // Switches to the rank button so the player can return to the live view.
            btnRank.gameObject.SetActive(true);

        });
    }
    /// <summary>
    /// 查看排行
    /// </summary>
    public void OnClickRank()
    {
        // A full reload restores the current-state panel, and the callback then swaps the buttons
        // back.
        GetData((JsonData d) =>
        {
            btnSixteenBattle.gameObject.SetActive(true);
            btnRank.gameObject.SetActive(false);
        });
    }
    private void OnDestroy()
    {
        // Reverses the currency display set in OnBeforeShowC, and CancelInvoke stops the Showtime
        // timer.
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_FSCOIN, false);
        CancelInvoke();
    }
}
