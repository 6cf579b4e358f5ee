/*
 * Runs the treasure-map overlay: two countdown labels, the daily open-count label, a toggle for
 * hiding other players, and the big-chest purchase prompt. Awake sets the static instance and
 * starts refreshShowtime every second. It restores the hide-player choice from PlayerPrefs, fills
 * the open-count label and subscribes to chest changes. It also shows a pending goto tip if
 * tipR3Name was set before loading. The isShowTip flag is set by ShowChestTime or by that pending
 * tip, and cleared when the chest countdown reaches zero. OnDestroy stops the timer, unsubscribes
 * and clears the chest data.
 */
using UnityEngine;
using UnityEngine.UI;
using DB;
using System;
using DORVILIO.Walk;
using LitJson;
using TMPro;

public class GulfTreasure : MonoBehaviour
{
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text txtBuyChestTime;
    [SerializeField]
    private GameObject ShowHidePlayerObj;
    [SerializeField]
    private GameObject vipObj;
    [SerializeField]
    private Text vipText;
    [SerializeField]
    private Text openChestNumText;
    [SerializeField]
    private RectTransform vipRectTranform;
    [SerializeField]
    private RectTransform openRectTranform;
    [SerializeField]
    private GameObject effChest;
    [SerializeField]
    private GameObject chestTime;
    [SerializeField]
    private GameObject TipBuyChest;
    [SerializeField]
    private TextMeshProUGUI txtTipNeedSpar;


    public static string tipR3Name = string.Empty;//不为空的话进入后直接弹出提示

    public static GulfTreasure instance;
    /// <summary>
    /// Both countdowns in refreshShowtime write this field, so it holds whichever was computed
    /// last.
    /// </summary>
    int progressTime = 0;
    /// <summary>
    /// Lets the chest block run one more tick after expiry. For example, with chestET 100 and ticks
    /// at 99 and 101, chestLeft is 1 and then 0, so the label still reaches zero and the flag
    /// resets.
    /// </summary>
    int chestLeft = 0;

    bool isShowHidePlayer;

    private Base_vip baseVip;
    bool isShowTip = false;

    void Awake()
    {
        Debug.Log("init GulfTreasure");
        instance = this;



        // Starts with no delay and repeats every second. The method is named by string, so
        // renaming refreshShowtime silently stops the timer. CancelInvoke in OnDestroy ends it.
        InvokeRepeating("refreshShowtime", 0, 1);
        MainController.instance.BtnBackCityShowHide(true);

        // VIP players get an empty string here. OnValueChanged treats that empty text as the
        // signal to move the open-count label.
        vipText.text = DataPort.user.data.vip <= 0 ? Language.Get("treasure20") : string.Empty;


        string _isShow = "0";
        // A missing key returns an empty string, which is not "1", so the toggle starts off and
        // the "0" above is overwritten either way.
        _isShow = PlayerPrefs.GetString("GulfShowHide");

        isShowHidePlayer = _isShow == "1";

        ShowHidePlayerObj.SetActive(isShowHidePlayer);
        if (LocalRoleCreater.singleton != null)
        {
            // The role creator receives the inverse of the toggle.
            LocalRoleCreater.singleton.SetShowHidePlayer(!isShowHidePlayer);
        }

        // Fills the open-count label once. The handler ignores its argument, so null is fine.
        OnValueChanged(null);

        DataPort.chest.onValueChangedUserChest += OnValueChanged;


        // The pending tip is used once: it is copied to tipName and cleared so the next load does
        // not show it again, and isShowTip is raised.
        if (tipR3Name != string.Empty)
        {
            ShowTipGoto(tipR3Name);

            this.tipName = tipR3Name;
            tipR3Name = string.Empty;
            isShowTip = true;
        }

        txtTipNeedSpar.text = DataPort.BaseInit.rainCost.ToString();

        // The first VIP entry in list order that has goldBoxOpen above 0. OnClickBigChest uses its
        // lv as the required VIP level.
        baseVip = DataPort.vip.ListBase.Find((Base_vip d) => { return d.goldBoxOpen > 0; });
    }


    string tipName = string.Empty;

    public void OnClickRank()
    {
        UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "GulfTreasureRank", ViewState.Show, null);
    }

    void refreshShowtime()
    {
        if (DataPort.chest.chestET >= Singleton.Instance.curServerTime || chestLeft > 0)
        {

            progressTime = chestLeft = Mathf.Max(0, DataPort.chest.chestET - Singleton.Instance.curServerTime);

            timeText.text = "<color=#fff7c4>" + Language.Get("treasure7") + "</color>" + "\n" + Func.dateFormat("xx:xx:xx", progressTime);

            // On the first tick at or past the expiry second the goto-tip flag resets.
            if (chestLeft == 0)
            {
                isShowTip = false;
            }
        }

        // The bought-chest label clears at the exact expiry second. Once that second has passed,
        // this block no longer runs and the label is left as it was.
        if (DataPort.chest.buyChestET >= Singleton.Instance.curServerTime)
        {
            progressTime = DataPort.chest.buyChestET - Singleton.Instance.curServerTime;
            txtBuyChestTime.text = Func.dateFormat("xx:xx:xx", progressTime);

            if (progressTime <= 0)
            {
                txtBuyChestTime.text = string.Empty;
            }
        }
    }

    void ShowTipGoto(string _name)
    {
        TipGotoData _data = new TipGotoData();
        _data.info = "<color=#FFF36EFF>" + _name + "</color>" + Language.Get("treasure6");
        _data.isShowBtn = false;
        // Remaining seconds of the chest cooldown, so the tip closes when the countdown ends.
        _data.closeTime = DataPort.chest.chestET - Singleton.Instance.curServerTime;
        DataPort.tip.ViewGoto(_data);
    }

    public void OnClickShowHidePlayer()
    {
        isShowHidePlayer = !isShowHidePlayer;
        ShowHidePlayerObj.SetActive(isShowHidePlayer);
        if (LocalRoleCreater.singleton != null)
        {
            LocalRoleCreater.singleton.SetShowHidePlayer(!isShowHidePlayer);
        }

        if (isShowHidePlayer)
        {

            // Stored as "1" or "0", matching the value Awake reads back.
            PlayerPrefs.SetString("GulfShowHide", "1");
        }
        else
        {
            PlayerPrefs.SetString("GulfShowHide", "0");
        }

    }

    public void OnClickFormation()
    {
        ForamtionData _data = new ForamtionData();
        _data.curFormationType = FormationType.NORMAL;
        _data.bgFight = LoadManager.GetBundleAsset<Sprite>("town/ui", "4_1");
        UIViewSwitcher.LoadToState(MainController.ContainerTop.transform, "Formation", ViewState.Show, _data);
    }

    public void ShowChestTime()
    {
        isShowTip = true;
        // Switching off before switching on makes the object go through activation again even if
        // it was already active.
        chestTime.gameObject.SetActive(false);
        chestTime.gameObject.SetActive(true);
    }

    public void ShowEffChest()
    {
        effChest.gameObject.SetActive(false);
        effChest.gameObject.SetActive(true);
    }

    public void HideChestAllEff()
    {
        chestTime.gameObject.SetActive(false);
        effChest.gameObject.SetActive(false);
    }

    public bool IsCheckShowTipGoto()
    {
        return isShowTip;
    }

    public void OnClickUI()
    {
        MainController.loadMainScene("");
    }

    public void OnClickExplain()
    {
        DataPort.tip.ViewExplain(5);
    }

    public void OnClickChat()
    {
        MainController.OpenUI("Chat");
    }

    public void OnClickBigChest()
    {
        // The purchase is refused while the bought-chest timer runs, including its final second,
        // and then below the VIP level taken from baseVip.
        if (DataPort.chest.buyChestET >= Singleton.Instance.curServerTime)
        {
            DataPort.tip.ViewSys(Language.Get("treasure21"));
            return;
        }
        if (DataPort.user.data.vip < baseVip.lv)
        {
            DataPort.tip.ViewSys(Language.Get("treasure25", baseVip.lv.ToString()));
            return;
        }

        TipBuyChest.SetActive(true);
    }

    public void OnClickBuyBigChest()
    {

        JsonData _data = new JsonData();
        // The reply content is not checked. Any reply closes the prompt.
        SocketController.api("Chest.Rain", _data, (JsonData d) =>
        {
            OnClickCloseTip();
        });
    }

    public void OnClickCloseTip()
    {
        TipBuyChest.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
        CancelInvoke();
        DataPort.chest.onValueChangedUserChest -= OnValueChanged;
        DataPort.chest.ClearData();
    }

    void OnValueChanged(User_chest obj)
    {
        // Remaining opens are the maximum minus userChest.num, or the full maximum when there is
        // no userChest. For example, a maximum of 10 with num 3 shows 7.
        string _tipText = Language.Get("treasure22", (DataPort.chest.userChest == null ? DataPort.chest.GetChestOpenMaxNum() : (DataPort.chest.GetChestOpenMaxNum() - DataPort.chest.userChest.num)).ToString());

        openChestNumText.text = _tipText;

        if (vipText.text.Equals(string.Empty))
        {
            // When there is no VIP notice, the open-count label moves up to the VIP label's Y
            // position to fill the gap.
            openRectTranform.SetAnchorPositionY(vipRectTranform.anchoredPosition.y);
        }
    }



}
