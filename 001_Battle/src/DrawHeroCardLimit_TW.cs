/*
 * Runs the limited hero-card draw panel. Awake reads the one-draw and ten-draw ticket costs from
 * the second '|' segment of the pump cost config, and asks the server to open the box. cbOpen
 * fills the showcase cells from the box show entries. The one and ten buttons check the ticket
 * count in the bag, allow one request per 3 server seconds, and send BoxPump.limitBox with type 0
 * or 1. Their callbacks play the hero animation and queue extra awards, which showExpAward merges
 * and Update shows after a frame countdown. The VIP buttons refresh whenever user data changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;

public class DrawHeroCardLimit_TW : MonoBehaviour {

    [SerializeField]
    private GameObject m_OneChou;
    [SerializeField]
    private TextMeshProUGUI txtDate;
    [SerializeField]
    private TextMeshProUGUI txtOneSpar;
    [SerializeField]
    private TextMeshProUGUI txtTenSpar;
    [SerializeField]
    private TextMeshProUGUI txtRunNum;
    [SerializeField]
    private Transform iconOne;
    [SerializeField]
    private CellItemList cellList;
    [SerializeField]
    private CellItemList cellListBest;
    [SerializeField]
    private GameObject btnVipOpen;
    [SerializeField]
    private GameObject btnVipOpenTip;
    [SerializeField]
    private TextMeshProUGUI txtVipOpenTip;

    /// <summary>
    /// Raw "awards" string of the latest draw reply; each draw callback resets it to empty first.
    /// </summary>
    private string cardAwards;
    private string[] prizes;
    /// <summary>
    /// Shared through the class, not the instance; each Start replaces it with a new DrawCardModel.
    /// </summary>
    public static DrawCardModel data;

    /// <summary>
    /// Server time of the last accepted draw request, used by the 3-second gate in both draw
    /// buttons. Callbacks and showExpAward set it to now minus 2, so a new draw is accepted about
    /// one second after a reply.
    /// </summary>
    private int currTime;
    /// <summary>
    /// Ticket costs parsed once in Awake and shown as text in Start.
    /// </summary>
    private int oneHeroCoupon;
    private int tenHeroCoupon;

    /// <summary>
    /// Frames left before Update shows showAwardStr; 0 means nothing is pending.
    /// </summary>
    public int showAwardTime = 0;
    public static DrawHeroCardLimit_TW instance;

    /// <summary>
    /// Created lazily under iconOne the first time the featured entry has a single pid, then reused
    /// on later opens.
    /// </summary>
    private CommonCell cellOne;

    void Awake()
    {
        // Example: pumpcost "a:1,b:10|c:1,d:10" gives segment "c:1,d:10", so oneHeroCoupon = 1 and
        // tenHeroCoupon = 10. Only the number after each ':' is used. The config needs at least
        // two segments, each with two "key:value" entries, or the indexing throws.
        string[] sparStr = DataPort.BaseInit.pumpcost.ToArray('|', true, true);
        sparStr = sparStr[1].ToArray(',', true, true);
        oneHeroCoupon = System.Convert.ToInt32(sparStr[0].ToArray(':', true, true)[1]);
        tenHeroCoupon = System.Convert.ToInt32(sparStr[1].ToArray(':', true, true)[1]);
        instance = this;

        LitJson.JsonData param = new LitJson.JsonData();
        // cbOpen does not read the reply object; it builds the showcase from
        // DataPort.box.userBoxShowTWList.
        SocketController.api("BoxPump.open", param, cbOpen);
        // Removed again in OnDestroy so the handler does not outlive this panel.
        DataPort.user.onValueChanged += OnValueChanged;
    }

    void OnValueChanged(User obj)
    {
        SetVipOpen();
    }

    /// <summary>
    /// The type 1 entry fills the featured cells and the type 0 entry fills the regular list and
    /// date label. Both entries' pids are joined into one comma list, featured first, for
    /// CardHeroLimit_TW.
    /// </summary>
    void cbOpen(LitJson.JsonData obj)
    {
        string pids = string.Empty;
        User_box_show userBox = DataPort.box.userBoxShowTWList.Find(p => p.type == 1);
        if (userBox != null)
        {
            string[] pidArr = userBox.pid.ToArray(',', true, true);
            // With several pids, e.g. "12,34", the featured list gets "p_12:0,p_34:0". With one
            // pid, a single cell under iconOne is used instead.
            if (pidArr.Length > 1)
            {
                string param = "p_" + pidArr[0] + ":0";
                for (int i = 1; i < pidArr.Length; i++)
                {
                    param = param + ",p_" + pidArr[i] + ":0";
                }
                cellListBest.isShowStar = false;
                cellListBest.setData(param, ',');

            } else {
                if (cellOne == null)
                {
                    cellOne = CommonCell.Create(iconOne);
                }
                // Here the pid string holds at most one id, so it is used whole.
                cellOne.Data = new CommonCellData("p_" + userBox.pid + ":0");
                cellOne.setStar(false);
            }

            pids += userBox.pid;
        }

        userBox = DataPort.box.userBoxShowTWList.Find(p => p.type == 0);
        if (userBox != null)
        {
            // Label is the entry's time followed by a localized suffix.
            txtDate.text = userBox.time + Language.Get(50047);
            string[] pidArr = userBox.pid.ToArray(',', true, true);
            string param = string.Empty;
            for (int i = 0; i < pidArr.Length; i++)
            {
                // Prevents a leading comma when no type 1 entry added pids first.
                if (pids.Equals(string.Empty))
                {
                    pids = pidArr[i];
                } else {
                    pids = pids + "," + pidArr[i];
                }
                if (i == 0)
                {
                    param = "p_" + pidArr[i] + ":0";
                } else {
                    param = param + ",p_" + pidArr[i] + ":0";
                }
            }
            cellList.isShowStar = false;
            cellList.setData(param, ',');
        }

        // Called even when neither entry exists, in which case pids is empty. A CardHeroLimit_TW
        // must sit on the same object.
        gameObject.GetComponent<CardHeroLimit_TW>().putIDs(pids);
    }

	void Start () {
        var mainCtrl = MonsterCardMain.instances;
        // The main card view is hidden while this panel exists and shown again in OnDestroy.
        if (mainCtrl)
        {
            mainCtrl.setVisible(false);
        }
        data = new DrawCardModel();
		m_OneChou.gameObject.SetActive(true);
        if (txtOneSpar != null)
        {
            txtOneSpar.text = oneHeroCoupon.ToString();
        }
        txtTenSpar.text = tenHeroCoupon.ToString();
        // Shows the remaining limited-draw count from the box data.
        txtRunNum.text = Language.Get(20008, new string[] { DataPort.box.userBoxDataTW.limitnum.ToString() });
        SetVipOpen();
    }

    public void onVisible()
    {
        gameObject.GetComponent<CardHeroLimit_TW>().onVisible();
    }

    void OnDisable()
    {
    }

    private CardDrawController drawCard;
    /// <summary>
    /// The first click loads the CardDraw asset asynchronously, and drawCard stays null until the
    /// load callback runs. Later clicks just reactivate the instance that was created.
    /// </summary>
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
        } else {
            drawCard.gameObject.SetActive(true);
        }
    }
    public void OnClickVip()
    {
        MainController.OpenUI("VIP");
    }

    /// <summary>
    /// Shows one of two buttons: the open button when the base row for the player's VIP level has
    /// openlimit 1, otherwise the tip. The tip names the level of the first VIP row with openlimit
    /// above 0, so at least one such row must exist.
    /// </summary>
    private void SetVipOpen()
    {
        Base_vip baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        Base_vip needBaseVip = DataPort.vip.ListBase.Find(v => v.openlimit > 0);
        btnVipOpen.SetActive(false);
        btnVipOpenTip.SetActive(false);
        txtVipOpenTip.text = Language.Get(50053, new string[] { needBaseVip.lv.ToString() });
        if (baseVip.openlimit == 1)
        {
            btnVipOpen.SetActive(true);
        } else {
            btnVipOpenTip.SetActive(true);
        }
    }

    /// <summary>
    /// Nothing counts down while box data is null. Otherwise showAwardTime drops by one each frame,
    /// and at zero the merged award list is shown once and cleared.
    /// </summary>
    void Update()
    {
        if (DataPort.box.userBoxDataTW == null)
        {
            return;
        }

        if (showAwardTime > 0) {
            showAwardTime--;
            if (showAwardTime == 0 && !showAwardStr.Equals(string.Empty))
            {
                DataPort.tip.ViewAwardList(showAwardStr, null);
                showAwardStr = string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses ticket B. If the bag holds fewer than oneHeroCoupon, or no entry at all, it offers a
    /// purchase dialog instead of drawing. It is also handed to the animation as the repeat action.
    /// </summary>
    public void onClickOneBtn()
    {
        User_item userItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketB);
        if ((userItem == null) || (oneHeroCoupon > userItem.num))
        {
            DataPort.tip.ViewAnswerGo(Language.Get(50045) + Language.Get(50046), Language.Get(4), () =>
            {
                DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketB);
            });
            return;
        }

        // Example: with the last request at 100, a click at 102 gives 2 < 3 and is ignored; a
        // click at 103 goes through.
        if ((Singleton.Instance.curServerTime - currTime) < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        CardAnimManager_TW.setListOld();
        LitJson.JsonData data = new LitJson.JsonData();
        data["type"] = 0;
        SocketController.api("BoxPump.limitBox", data, DrawOneCB);
    }

    private void OpenRecharge()
    {
        MainController.OpenUI("Charge");
    }

    /// <summary>
    /// Extra awards are appended to expStr and keep piling up across draws until showExpAward
    /// consumes them.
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
        txtRunNum.text = Language.Get(20008, new string[] { DataPort.box.userBoxDataTW.limitnum.ToString() });
        // Moves the gate back so the next draw is allowed one second after this reply.
        currTime = Singleton.Instance.curServerTime - 2;
    }

    private void ClickCardCallBack()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Splits the comma-separated awards into one CardPlayVO_TW each, and passes them to the
    /// animation manager with the button handler to run for a repeat draw.
    /// </summary>
    private void showHeroEff(string cardAwards, Action cbFunc)
    {
        List<CardPlayVO_TW> dataList = new List<CardPlayVO_TW>();
        string[] itemsArr = cardAwards.ToArray(',', true, true);
        for (int i = 0; i < itemsArr.Length; i++)
        {
            dataList.Add(new CardPlayVO_TW(itemsArr[i]));
        }
        CardAnimManager_TW.onShowHeroEff(dataList, cbFunc, isOnlyOne: true);
    }

    private string showAwardStr = string.Empty;
    private List<string> expStr = new List<string>();
    /// <summary>
    /// Merges queued extras by id, keeping first-seen order. Example: ["a:5","b:2","a:3"] gives
    /// "a:8,b:2". Each entry needs a ':' with an integer after it, or int.Parse throws. Update
    /// shows the result after 5 frames.
    /// </summary>
    public void showExpAward()
    {
        // The draw gate is relaxed even when there are no extras to show.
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
        showAwardTime = 5;
        expStr.Clear();
    }

    /// <summary>
    /// Same flow as the one-draw button, but it checks tenHeroCoupon and sends type 1.
    /// </summary>
    public void onClickTenBtn()
    {
        User_item userItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketB);
        if ((userItem == null) || (tenHeroCoupon > userItem.num))
        {
            DataPort.tip.ViewAnswerGo(Language.Get(50045) + Language.Get(50046), Language.Get(4), () =>
            {
                DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketB);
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
        SocketController.api("BoxPump.limitBox", data, DrawTenCB);
    }

    /// <summary>
    /// Unlike DrawOneCB, it does not refresh the remaining-count label.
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
            print("10连抽角色:" + cardAwards);
            showHeroEff(cardAwards, onClickTenBtn);
        }
        currTime = Singleton.Instance.curServerTime - 2;
    }

    /// <summary>
    /// Destroys the loaded CardDraw child, makes the main card view visible again and drops the
    /// user-data subscription.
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
        DataPort.user.onValueChanged -= OnValueChanged;
    }
}
