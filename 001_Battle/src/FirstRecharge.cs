/*
 * Drives the first-recharge panel. Awake picks the charge entries for the extreme card (type 4),
 * the month card (type 0) and the basic offer (type 5, or the cheapest entry when none has type
 * 5), chooses currency sprites and hides server-specific objects. Start then fills texts and
 * prices and builds one reward cell per award. updataUI sets the main button to one of three
 * states from the player's getFirst flag and totalCharge. Card purchases go through VelvaRaSDK.pay
 * with buy_t and buy_t2 as callbacks, which report to the server and refresh the panel; the three
 * card entries are statics cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using LitJson;

public class FirstRecharge : MonoBehaviour {

	[SerializeField]
	private TextMeshProUGUI txt_btnName;	//按钮显示文本
    [SerializeField]
    private Button btn_get;
    [SerializeField]
    private GameObject view;
	[SerializeField]
	private GameObject cellParentRES;                      //link scrollview's child renderer prefab       
	private List<GameObject> listObj;                      //scrollview's object list

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it points at this panel only between those calls.
    /// </summary>
    public static FirstRecharge instances;

    /// <summary>
    /// Shared statics filled in Awake by charge type and nulled in OnDestroy; the Recharge methods
    /// pay for them, and buy_t and buy_t2 tell them apart by id.
    /// </summary>
    public static Base_charge cardExtremeC;
    public static Base_charge cardMonthC;
    public static Base_charge cardSixC;

    //高级卡月卡
    [SerializeField]
    private RectTransform rectBg;
    [SerializeField]
    private GameObject obj_charge;
    [SerializeField]
    private Image imgCardExtreme;
    [SerializeField]
    private Image imgCardMonth;
    [SerializeField]
    private Sprite[] sprCardExtreme;
    [SerializeField]
    private Sprite[] sprCardMonth;
    [SerializeField]
    private Text txt_basic;
    [SerializeField]
    private Text txt_ExtraCard;
    [SerializeField]
    private Text txt_monthCard;

    [SerializeField]
    private GameObject[] obj_charges;
    [SerializeField]
    private TextMeshProUGUI txt_ext;
    [SerializeField]
    private TextMeshProUGUI txt_month;
    [SerializeField]
    private TextMeshProUGUI txt_first;

    /// <summary>
    /// Charge entries with showPos false whose type is neither 0 nor 4, set in Awake.
    /// </summary>
    List<Base_charge> bc = new List<Base_charge>();

    /// <summary>
    /// The card last passed to pay; buy_t compares its id with the extreme and month cards to
    /// choose the follow-up message.
    /// </summary>
    Base_charge curBc;
    private bool isClose;
    /// <summary>
    /// VIP level last seen by ShowChargeAwards; when the current level differs, the level-up view
    /// opens and this value is updated.
    /// </summary>
    private int vipOri;
    void Awake()
    {
        bc = DataPort.charge.GetListBaseCharge().FindAll(p => p.showPos == false && p.type != 4 && p.type != 0);
        cardExtremeC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 4);
        cardMonthC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 0);
        cardSixC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 5);
        // Without a type 5 entry the cheapest charge is used: the list is sorted by ascending
        // price and its first element taken, so prices 30, 6, 68 sort to 6, 30, 68 and the 6 entry
        // is picked.
        if (cardSixC == null)
        {
            List<Base_charge> list = DataPort.charge.GetListBaseCharge();
            list.Sort((x, y) => x.price.CompareTo(y.price));
            cardSixC = list[0];
        }
        // The sprite index follows the extreme card's currency: 0 for USD, 1 for TWD, 2 for HKD.
        // Any other currency leaves both images with the sprites they already have. Awake reads
        // this currency directly, so it expects a type 4 entry to exist.
        switch (cardExtremeC.currency)
        {
            case "USD":
                imgCardExtreme.sprite = sprCardExtreme[0];
                imgCardMonth.sprite = sprCardMonth[0];
                break;
            case "TWD":
                imgCardExtreme.sprite = sprCardExtreme[1];
                imgCardMonth.sprite = sprCardMonth[1];
                break;
            case "HKD":
                imgCardExtreme.sprite = sprCardExtreme[2];
                imgCardMonth.sprite = sprCardMonth[2];
                break;
        }
        SetObjCharges();
    }

    private void SetCardPrice()
    {
        txt_ext.text = GetPrice(cardExtremeC);
        txt_month.text = GetPrice(cardMonthC);
        txt_first.text = GetPrice(cardSixC);
    }

    /// <summary>
    /// Parses the charge's property JSON, takes the object keyed by the charge's currency and joins
    /// its symbol and price. For example, property {"USD":{"symbol":"$","price":"4.99"}} with
    /// currency USD gives "$4.99". A null charge or a currency missing from the JSON gives an empty
    /// result.
    /// </summary>
    private string GetPrice(Base_charge bc)
    {
        string symbol = string.Empty;
        string price = string.Empty;
        if (bc != null)
        {
            var data = LitJson.JsonMapper.ToObject(bc.property);
            if (data.Keys.Contains(bc.currency))
            {
                data = data[bc.currency];
                symbol = data["symbol"].ToString();
                price = data["price"].ToString();
            }
        }
        return symbol + price;
    }

    /// <summary>
    /// On the Torvavex server the first two charge objects are hidden.
    /// </summary>
    private void SetObjCharges()
    {
        // Other server types leave every obj_charges entry as it was; on Torvavex the array needs
        // at least two elements.
        VersionEnum.ServerType serverType = VersionInit.Instance.versionVo.serverType;
        switch (serverType)
        {
            case VersionEnum.ServerType.Torvavex:
                obj_charges[0].SetActive(false);
                obj_charges[1].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Each label is filled only when both the card and the label exist, so a prefab without one of
    /// the labels still works.
    /// </summary>
    private void SetCardText()
    {
        if (cardSixC != null && txt_basic != null)
        {
            txt_basic.text = cardSixC.info;
        }
        if (cardExtremeC != null && txt_ExtraCard != null)
        {
            txt_ExtraCard.text = cardExtremeC.info;
        }
        if (cardMonthC != null && txt_monthCard != null)
        {
            txt_monthCard.text = cardMonthC.info;
        }
    }

    /// <summary>
    /// Runs after Awake, so the card statics are already set when texts and prices are filled.
    /// </summary>
    void Start()
	{
        instances = this;
        SetCardText();
        SetCardPrice();
        string awards = DataPort.firstCharge.award;
        display(awards);
	}
	public void OnBeforeEnter()
	{ }
	private void display(string awards)
	{
		// Empty pieces are dropped, so "a,,b" builds two cells. The button state is set before the
		// cells are built.
		string[] awardList = awards.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);           
		updataUI();
		setContent(awardList);
	} 

	/// <summary>
	/// Three states: reward already taken disables and greys the button; charged but not yet
	/// claimed shows the claim text; never charged shows the charge text and the card offers.
	/// </summary>
	private void updataUI()
	{
        try
        {
            if (DataPort.user.data.getFirst) //player get the first charge reward
            {
                btn_get.interactable = false;
                Func.SetGrey(btn_get.gameObject);
                txt_btnName.text = Language.Get(15);
                SetCardDisplay(false);
            }
            else if (DataPort.user.data.totalCharge > 0) //get charge before,but not get reward
            {
                txt_btnName.text = Language.Get(5);
                SetCardDisplay(false);
            }
            else//never charge
            {
                txt_btnName.text = Language.Get(40012);
                SetCardDisplay(true);                
            }
        }
        catch (Exception)
        {
        }            
	}

    /// <summary>
    /// The background is taller while the card offers show: 761 on Torvavex and 907 elsewhere. It is
    /// 653 when they are hidden.
    /// </summary>
    void SetCardDisplay(bool value)
    {
        obj_charge.SetActive(value);
        VersionEnum.ServerType serverType = VersionInit.Instance.versionVo.serverType;
        switch (serverType)
        {
            case VersionEnum.ServerType.Torvavex:
                rectBg.SetHeight(value ? 761 : 653);
                break;
            default:
                rectBg.SetHeight(value ? 907 : 653);
                break;
        }
    }

	//load loot prefab from infomation(awardList) 
	private void setContent(string[] awardList)
	{
		// A null list builds nothing and leaves listObj null, which OnDestroy checks for.
		if (awardList == null)
		{
			return;
		}
		listObj = new List<GameObject>();
		for (var i = 0; i < awardList.Length; i++)
		{
            // Each cell is an active copy of cellParentRES, parented to view without keeping its
            // world position; CommonCell.Create then fills it from one award string.
            GameObject obj = Instantiate(cellParentRES);
            obj.SetActive(true);
            obj.transform.SetParent(view.transform, false);
			CommonCell cell = CommonCell.Create(obj.transform, awardList[i]);
            listObj.Add(obj);
		}
	}

    /// <summary>
    /// Same order of checks as updataUI: if the reward was claimed, a notice shows; if the player
    /// has charged, the reward is requested from the server; otherwise the panel closes and the
    /// Charge view opens.
    /// </summary>
    public void OnClickRecharge()
    {
        if (DataPort.user.data.getFirst)
        {
            DataPort.tip.ViewSys(Language.Get(40013));
            return;
        }
        if (DataPort.user.data.totalCharge > 0)
        {
            DataPort.firstCharge.getAwardToSever(CBSever);
            return;
        }
        OnClickClose();
        MainController.OpenUI("Charge");
    }

    /// <summary>
    /// Only a reply containing firstChargeAward closes the panel and shows the award list; any
    /// other reply leaves the panel open.
    /// </summary>
    void CBSever(LitJson.JsonData data)
    {
        if (data.Contains("firstChargeAward"))
        {
            OnClickClose();
            string award = data["firstChargeAward"].ToString();
            DataPort.tip.ViewAwardList(award);
        }
    }

	public void OnClickClose()
	{		
		MainController.CloseUI("FirstRecharge", true);
	}
	
	/// <summary>
	/// Each cell's CommonCell is cleared (looked up among inactive objects too: the closed panel is
	/// already hidden as it goes) before the list is dropped, and the statics are reset so a later
	/// panel reloads them in Awake.
	/// </summary>
	void OnDestroy()
	{
        if (listObj != null)
        {
            for (int i=0; i<listObj.Count; i++)
            {
                listObj[i].GetComponentInChildren<CommonCell>(true).Clear();
            }
            listObj.Clear();
            listObj = null;
        }
        instances = null;
        cardExtremeC = null;
        cardMonthC = null;
        cardSixC = null;
    }

    /// <summary>
    /// When GameConfig.canCharge is false a notice shows and pay is not called. curBc is set before
    /// pay so buy_t can tell which card was bought.
    /// </summary>
    public void RechargeExtremeCard()
    {
        if (GameConfig.canCharge == false)
        {
            DataPort.tip.ViewSys(Language.Get(40014));
            return;
        }
        curBc = cardExtremeC;
        VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid + "", curBc.price.ToString(), curBc.info, curBc.name, curBc.property, buy_t, buy_t2, 0, 0);
    }

    /// <summary>
    /// Same flow as RechargeExtremeCard, for the month card.
    /// </summary>
    public void RechargeMonthCard()
    {
        if (GameConfig.canCharge == false)
        {
            DataPort.tip.ViewSys(Language.Get(40014));
            return;
        }
        curBc = cardMonthC;
        VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid + "", curBc.price.ToString(), curBc.info, curBc.name, curBc.property, buy_t, buy_t2, 0, 0);
    }

    /// <summary>
    /// Same flow as RechargeExtremeCard, for the basic offer.
    /// </summary>
    public void RechargeSixCard()
    {
        if (GameConfig.canCharge == false)
        {
            DataPort.tip.ViewSys(Language.Get(40014));
            return;
        }
        curBc = cardSixC;
        VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid + "", curBc.price.ToString(), curBc.info, curBc.name, curBc.property, buy_t, buy_t2, 0, 0);
    }

    /// <summary>
    /// First pay callback. titleRecevie is closed whatever the result; on success Recharge.execute
    /// is sent, and its reply refreshes the button and then offers the daily missions for the
    /// extreme or month card, or shows the addWards list for any other card. The reply does nothing
    /// while isClose is true.
    /// </summary>
    private void buy_t(bool success, string msg)
    {
        DataPort.titleRecevie.Close();
        if (success)
        {
            SocketController.api("Recharge.execute", null, (LitJson.JsonData obj) =>
            {
                if (!isClose)
                {

                    UpdateUI();
                    if (curBc.id == cardExtremeC.id)
                    {
                        DataPort.tip.ViewAnswer(Language.Get(40015), onEnter);
                    }
                    else if (curBc.id == cardMonthC.id)
                    {
                        DataPort.tip.ViewAnswer(Language.Get(40016), onEnter);
                    }
                    else
                    {
                        if (obj.Contains("addWards"))
                        {
                            ShowChargeAwards((string)obj["addWards"]);
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Confirm action of the card purchase prompts: opens the Mission view on its daily tab.
    /// </summary>
    void onEnter()
    {
        MainController.OpenUI("Mission", null, MissionController.Type_Day);
    }

    /// <summary>
    /// Shows the awards, then compares the VIP level with vipOri. On a change it loads the level-up
    /// view on the front canvas with the first base VIP record and CloseUI as its callback, and
    /// stores the new level so the view shows once per change.
    /// </summary>
    void ShowChargeAwards(string awards)
    {
        DataPort.tip.ViewAwardList(awards, o =>
        {

        });
        if (vipOri != DataPort.vip.VipLv())
        {
            Base_vip vip = DataPort.vip.SelectFirstBase(0);
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIPLvUpSucceed", ViewState.Show, vip, true, false, false, CloseUI);
            vipOri = DataPort.vip.VipLv();
        }
    }

    /// <summary>
    /// Hooks the level-up view's Hide state so titleRecevie, closed by the pay callbacks, reopens
    /// and advances only after that view has finished hiding.
    /// </summary>
    void CloseUI(GameObject go)
    {
        UIView ui = go.GetComponent<UIView>();
        ui.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
        {
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
        });
    }

    /// <summary>
    /// Second pay callback, acting only when b is false. It sends the id to a server call chosen by
    /// card: the extreme and month cards use their own endpoints and prompts; the basic offer and
    /// any other id use Recharge.RechargeRMB and show the addWards list. Only the basic-offer
    /// branch checks for addWards before reading it.
    /// </summary>
    void buy_t2(bool b, int id)
    {
        if (b == false)
        {
            DataPort.titleRecevie.Close();

            LitJson.JsonData data = new LitJson.JsonData();
            data["id"] = id;
            if (id == cardExtremeC.id)
            {
                SocketController.api("Recharge.RechargeExtremeCard", data, obj =>
                {
                    UpdateUI();
                    DataPort.tip.ViewAnswer(Language.Get(40015), onEnter);
                });
            }
            else if (id == cardMonthC.id)
            {
                SocketController.api("Recharge.RechargeMonthCard", data, obj =>
                {
                    UpdateUI();
                    DataPort.tip.ViewAnswer(Language.Get(40016), onEnter);
                });
            }
            else if (id == cardSixC.id)
            {
                SocketController.api("Recharge.RechargeRMB", data, obj =>
                {
                    UpdateUI();
                    if (obj.Contains("addWards"))
                    {
                        ShowChargeAwards((string)obj["addWards"]);
                    }
                });
            }
            else
            {
                SocketController.api("Recharge.RechargeRMB", data, obj =>
                {
                    UpdateUI();
                    ShowChargeAwards((string)obj["addWards"]);
                });
            }
        }
    }

    /// <summary>
    /// Refresh used by the payment replies; it runs updataUI.
    /// </summary>
    void UpdateUI()
    {
        updataUI();
    }
}
