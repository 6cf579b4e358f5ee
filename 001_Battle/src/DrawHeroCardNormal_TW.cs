/*
 * Runs the normal hero-card draw panel. Awake reads the one-draw and ten-draw ticket costs from
 * the first '|' segment of the pump cost config. Each frame Update swaps between the free one-draw
 * panel and the paid one with its countdown, based on the box's oneET. Draw buttons first ask
 * DataPort.box.IsCardHeroCanDraw, then check ticket A, apply a 3-second server-time gate and send
 * BoxPump.normalBox. Replies play the hero animation, queue extra awards for showExpAward and
 * Update, and refresh the least-draws label when the version setting asks for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class DrawHeroCardNormal_TW : MonoBehaviour {

    [SerializeField]
    private GameObject m_FreeChou;
    [SerializeField]
    private GameObject m_OneChou;

    [SerializeField]
    private Text txtFreeTime;
    [SerializeField]
    private TextMeshProUGUI txtOneSpar;
    [SerializeField]
    private TextMeshProUGUI txtTenSpar;
    [SerializeField]
    private TextMeshProUGUI txtRunNum;
    [SerializeField]
    private Text txt_leastNum;

    private string cardAwards;
    private string[] prizes;
    /// <summary>
    /// Shared through the class; each Start replaces it with a new DrawCardModel.
    /// </summary>
    public static DrawCardModel data;

    /// <summary>
    /// Server time of the last accepted draw. Replies set it to now minus 2, so the next draw
    /// passes the 3-second gate about one second later.
    /// </summary>
    private int currTime;
    private int oneHeroCoupon;
    private int tenHeroCoupon;

    public int showAwardTime = 0;
    public static DrawHeroCardNormal_TW instance;

    void Awake()
    {

        string[] sparStr = DataPort.BaseInit.pumpcost.ToArray('|', true, true);
        // Segment 0 holds this panel's costs, where the limited panel reads segment 1. Example:
        // "a:1,b:10|..." gives 1 and 10. At least two "key:value" entries are required.
        sparStr = sparStr[0].ToArray(',', true, true);
        oneHeroCoupon = System.Convert.ToInt32(sparStr[0].ToArray(':', true, true)[1]);
        tenHeroCoupon = System.Convert.ToInt32(sparStr[1].ToArray(':', true, true)[1]);
        instance = this;
    }
    void Start() {
        var mainCtrl = MonsterCardMain.instances;
        if (mainCtrl)
        {
            // Hidden for the panel's lifetime and restored in OnDestroy.
            mainCtrl.setVisible(false);
        }
        data = new DrawCardModel();
        // Both draw panels start hidden; the first Update with box data enables exactly one of
        // them.
        m_OneChou.gameObject.SetActive(false);
        m_FreeChou.gameObject.SetActive(false);
        txtTenSpar.text = "X" + tenHeroCoupon.ToString();
        // Shows the box's num count, where the limited panel shows limitnum.
        txtRunNum.text = Language.Get(20008, new string[] { DataPort.box.userBoxDataTW.num.ToString() });
        UpdateLeastTimes();
    }

    public void onVisible()
    {
        gameObject.GetComponent<CardHeroLimit_TW>().onVisible();
    }

    void OnDisable()
    {
    }

    private CardDrawController drawCard;
    public void OnClickCardDraw()
    {
        if (drawCard == null)
        {
            AppLoad.LoadAsset("town/ui", "CardDraw", () =>
            {
                var prefab = LoadManager.GetBundleAsset<GameObject>("town/ui", "CardDraw");
                CardDrawController obj = (Instantiate(prefab) as GameObject).GetComponent<CardDrawController>();
                obj.transform.SetParent(this.transform, false);
                drawCard = obj;
            });
        }
        else
        {
            drawCard.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only the RefreshShopWithLeastNum version type writes the label, using
    /// DataPort.box.GetCardHeroLeastNum. Any other type leaves the text as it was. Runs in Start
    /// and after each draw reply.
    /// </summary>
    private void UpdateLeastTimes()
    {
        VersionEnum.CardHeroLimitNumType type = VersionInit.Instance.versionVo.cardHeroLimitNumType;
        switch (type)
        {
            case VersionEnum.CardHeroLimitNumType.RefreshShopWithLeastNum:
                int num = DataPort.box.GetCardHeroLeastNum();
                txt_leastNum.text = Language.Get(312, new string[] { Func.Obj2StringNumber(num) });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// With box data present, oneET above 0 shows the paid one-draw panel with a countdown
    /// formatted from oneET, and otherwise the free panel. Below that, the award countdown runs as
    /// in the limited panel.
    /// </summary>
    void Update()
    {
        if (DataPort.box.userBoxDataTW == null)
        {
            return;
        }
        if(DataPort.box.userBoxDataTW.oneET > 0)
        {
            m_OneChou.gameObject.SetActive(true);
            if (txtFreeTime != null)
            {
                txtFreeTime.text = Language.Get(20003, new string[] { Func.dateFormat("xx:xx:xx", DataPort.box.userBoxDataTW.oneET) });
            }
            m_FreeChou.gameObject.SetActive(false);
            if (txtOneSpar != null)
            {
                txtOneSpar.text = "X" + oneHeroCoupon.ToString();
            }
        }else
        {
            m_OneChou.gameObject.SetActive(false);
            m_FreeChou.gameObject.SetActive(true);
        }

        if (showAwardTime > 0) {
            showAwardTime--;
            if (showAwardTime == 0 && !showAwardStr.Equals(string.Empty)) {
                DataPort.tip.ViewAwardList(showAwardStr, null);
                showAwardStr = string.Empty;
            }
        }
    }

    public void onClickOneBtn()
    {
        // Result 1 or 2 shows a system message and stops the draw; any other value lets it go on.
        switch (DataPort.box.IsCardHeroCanDraw(1))
        {
            case 1:
                DataPort.tip.ViewSys(Language.Get(313), false);
                return;
            case 2:
                DataPort.tip.ViewSys(Language.Get(314), false);
                return;
        }
        User_item userItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketA);
        // The ticket check only applies while oneET is above 0, so a one-draw with oneET at 0 or
        // below is sent without checking ticket A.
        if (DataPort.box.userBoxDataTW.oneET > 0)
        {
            if ((userItem == null) || (oneHeroCoupon > userItem.num))
            {
                DataPort.tip.ViewAnswerGo(Language.Get(50044) + Language.Get(50046), Language.Get(4), ()=>
                {
                    DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketA);
                });
                return;
            }
        }

        // Example: last request at 50, click at 52, so 2 < 3 and it is ignored.
        if ((Singleton.Instance.curServerTime - currTime) < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager_TW.setListOld();
        LitJson.JsonData data = new LitJson.JsonData();
        data["type"] = 0;
        SocketController.api("BoxPump.normalBox", data, DrawOneCB);
    }

    private void OpenRecharge()
    {
        MainController.OpenUI("Charge");
    }

    /// <summary>
    /// Queues extra awards, plays the animation with onClickOneBtn as the repeat action, then
    /// refreshes the count label, the gate time and the least-draws label.
    /// </summary>
    private void DrawOneCB(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        if (obj.Keys.Contains("awards_extra"))
        {
            string[] expstr = obj["awards_extra"].ToString().ToArray(',', true, true);
            for (int i = 0; i < expstr.Length; i++)
            {
                expStr.Add(expstr[i]);
            }
        }

        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            showHeroEff(cardAwards, onClickOneBtn);
            // The new-hero draw's teach step of this version (8), as DrawHeroCardV2 steps it.
            Teach.StepNext(8);
        }

        print("获得角色奖励: " + cardAwards);
        txtRunNum.text = Language.Get(20008, new string[] { DataPort.box.userBoxDataTW.num.ToString() });
        currTime = Singleton.Instance.curServerTime - 2;
        UpdateLeastTimes();
    }

    private void ClickCardCallBack()
    {
        this.gameObject.SetActive(true);
    }

    private void showHeroEff(string cardAwards, Action cbFunc)
    {
        List<CardPlayVO_TW> dataList= new List<CardPlayVO_TW>();
        string[] itemsArr = cardAwards.ToArray(',', true, true);
        for (int i = 0; i < itemsArr.Length; i++)
        {
            dataList.Add(new CardPlayVO_TW(itemsArr[i]));
        }
        CardAnimManager_TW.onShowHeroEff(dataList, cbFunc,isOnlyOne:true);
    }

    private string showAwardStr = string.Empty;
    private List<string> expStr = new List<string>();
    /// <summary>
    /// Same merge as the limited panel, e.g. ["x:1","x:2"] gives "x:3", but Update waits 6 frames
    /// before showing it.
    /// </summary>
    public void showExpAward()
    {
        currTime = Singleton.Instance.curServerTime - 2;
        showAwardStr = string.Empty;
        if ((expStr == null) || (expStr.Count == 0))
        {
            return;
        }

        List<string> lisCid = new List<string>();
        List<int> lisNum = new List<int>();
        for (int i = 0; i < expStr.Count; i++)
        {
            string[] prop = expStr[i].ToArray(':', true, true);
            int index = lisCid.IndexOf(prop[0]);
            if (index == -1)
            {
                lisCid.Add(prop[0]);
                lisNum.Add(int.Parse(prop[1]));
            } else {
                lisNum[index] += int.Parse(prop[1]);
            }
        }

        for (int i = 0; i < lisCid.Count; i++)
        {
            if (i == 0)
            {
                showAwardStr += lisCid[i] + ":" + lisNum[i];
            } else {
                showAwardStr += "," + lisCid[i] + ":" + lisNum[i];
            }
        }
        showAwardTime = 6;
        expStr.Clear();
    }

    /// <summary>
    /// Reads the id from the part before ':' after its '_', e.g. "e_101:1" gives 101. Ids not found
    /// in the equip base list are dropped before the animation manager gets the list.
    /// </summary>
    private void showEquipEff(string cardAwards, Action cbFunc)
    {
        string[] itemsArr = cardAwards.ToArray(',', true, true);
        List<int> lis = new List<int>();
        for (int i = 0; i < itemsArr.Length; i++)
        {
            string[] item = itemsArr[i].ToArray(':', true, true);
            var itemArr = item[0].ToArray('_', true, true);
            lis.Add(System.Convert.ToInt32(itemArr[1]));
        }
        List<Base_equip> resList = new List<Base_equip>();
        for (int i = 0; i < lis.Count; i++)
        {
            Base_equip res = DataPort.equip.ListBaseEquip.Find(p => p.id == lis[i]);
            if (res != null)
            {
                resList.Add(res);
            }
        }
        CardAnimManager_TW.onShowEquipEff(resList, cbFunc);
    }

    /// <summary>
    /// Unlike the one-draw button, this always requires tenHeroCoupon units of ticket A.
    /// </summary>
    public void onClickTenBtn()
    {
        switch (DataPort.box.IsCardHeroCanDraw(10))
        {
            case 1:
                DataPort.tip.ViewSys(Language.Get(313), false);
                return;
            case 2:
                DataPort.tip.ViewSys(Language.Get(314), false);
                return;
        }
        User_item userItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketA);
        if ((userItem == null) || (tenHeroCoupon > userItem.num))
        {
            DataPort.tip.ViewAnswerGo(Language.Get(50044) + Language.Get(50046), Language.Get(4), ()=>
            {
                DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketA);
            });
            return;
        }

        if ((Singleton.Instance.curServerTime - currTime) < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager_TW.setListOld();
        LitJson.JsonData data = new LitJson.JsonData();
        data["type"] = 1;
        SocketController.api("BoxPump.normalBox", data, DrawTenCB);
    }

    /// <summary>
    /// Same as DrawOneCB apart from the repeat action, but it does not refresh txtRunNum or step
    /// Teach.
    /// </summary>
    private void DrawTenCB(LitJson.JsonData obj)
    {
        cardAwards = string.Empty;
        if (obj.Keys.Contains("err"))
        {
        }
        if (obj.Keys.Contains("awards_extra"))
        {
            string[] expstr = obj["awards_extra"].ToString().ToArray(',', true, true);
            for (int i = 0; i < expstr.Length; i++)
            {
                expStr.Add(expstr[i]);
            }
        }

        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            print("10连抽角色:" + cardAwards + "   \n物品长度:" + cardAwards.ToArray(',',true,true).Length);
            showHeroEff(cardAwards, onClickTenBtn);
        }
        currTime = Singleton.Instance.curServerTime - 2;
        UpdateLeastTimes();
    }

    /// <summary>
    /// No user-data event was subscribed here, so none is removed. It destroys the CardDraw child
    /// and restores the main card view.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
        instance = null;
        if (drawCard != null)
        {
            Destroy(drawCard.gameObject);
        }
        CancelInvoke();
        var mainCtrl = MonsterCardMain.instances;
        if (mainCtrl)
        {
            mainCtrl.setVisible(true);
        }
    }
}
