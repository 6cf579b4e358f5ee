/*
 * Runs the purchase dialog for one shop offer. Show picks the shop kind, stores its code in type
 * and sets which controls are visible. It then fills the item through SetItem, which ends in
 * SetMoney to price the current quantity. The +/- buttons, the step-by-ten buttons and, for GM
 * offers, the input field all write curNum and then redraw the price. OnBuy either hands the
 * quantity to the callback given for exchange-item offers, or checks the balance and sends
 * GMShop.buy or Exchange.Buy. On success it refreshes the parent list and closes.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using static GameCommon;

/// <summary>
/// Numeric shop codes sent as "type" to Exchange.Buy. Several share a value (COMMON and COMMON_NEW
/// are both 0, LADDER and FIGHTER are both 2), so the code alone does not tell those shops apart.
/// GUILD, GM and EXCHANGE_ITEM are distinct, and the cell's type checks rely on that.
/// </summary>
public class BuyShopType
{
    public static int COMMON = 0;
    public static int SLIVER = 1;
    public static int LADDER = 2;
    public static int GUILD = 3;
    public static int KING = 6;
    public static int COMMON_NEW = 0;//新商店通用


    public static int FIGHTER = 2;
    public static int CHALLGENER = 4;
    public static int EXPLORER = 5;

    public static int GM=7;
    public static int EXCHANGE_ITEM = 8;//兑换道具：不走 Exchange.Buy，数量交给兑换界面
}
public class EBuyCell : MonoBehaviour
{
    [SerializeField]
    private Exchange Eparent;
    [SerializeField]
    private LanguageLabel itemName;
    [SerializeField]
    private Image priceType;
    [SerializeField]
    private Text price;
    [SerializeField]
    private GameObject iconParent;
    [SerializeField]
    private LanguageLabel info;
    [SerializeField]
    private Text num;
    [SerializeField]
    private LanguageLabel group;
    [SerializeField]
    private GameObject hot;
    [SerializeField]
    private Image btn_subDisable;
    [SerializeField]
    private Image btn_addDisable;
    [SerializeField]
    private Button btn_sub;
    [SerializeField]
    private Button btn_add;
    [SerializeField]
    private Button btn_min;
    [SerializeField]
    private Button btn_max;
    [SerializeField]
    private Button btn_buy;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private LanguageLabel txt_leastNum;//gm剩余次数

    /// <summary>
    /// Upper bound for a typed GM quantity, set in SetGM and read only by SetNumInput.
    /// </summary>
    private int limitMaxNum;
    /// <summary>
    /// Icon cell created under iconParent on first use, reused by later SetItem calls and cleared
    /// in OnDestroy.
    /// </summary>
    private CommonCell cell;
    private string[] nameList;
    /// <summary>
    /// Quantity being bought; the price, the quantity display and the buy request all read it.
    /// </summary>
    private int curNum = 1;
    private ExchangeItemData data;

    /// <summary>
    /// type holds a BuyShopType code chosen in Show. index is the offer's position, sent with
    /// Exchange.Buy and passed to ReFreshOnce.
    /// </summary>
    private int type, index;
    private Action<int> onBuyNum;//兑换道具：选好的数量交给兑换界面

    /// <summary>
    /// Total shown by the last SetMoney, after any guild discount.
    /// </summary>
    int sumPrice;
    /// <summary>
    /// Last accepted input text; the field reverts to it when typed input is rejected.
    /// </summary>
    private string leastnum = string.Empty;//小于1时保证为leastnum
    /// <summary>
    /// The input is capped at 10 characters. A 10-digit value above int.MaxValue then fails
    /// TryParse in SetNumInput and the field reverts.
    /// </summary>
    void Awake()
    {
        btn_subDisable.gameObject.SetActive(false);
        btn_addDisable.gameObject.SetActive(false);
        if (this.inputField != null)
        {
            this.inputField.characterLimit = 10;
        }
    }
    /// <summary>
    /// Resets per-offer state, then the case for _type sets type and runs its Set* routine. The
    /// input field and remaining-count label are enabled only for GM.
    /// </summary>
    public void Show(ExchangeCellType _type, ExchangeItemData _data, int _index)
    {
        // Cleared first because the exchange-item overload assigns its callback only after this
        // call returns. Every other shop must reach OnBuy with no callback.
        this.onBuyNum = null;
        if (group) group.gameObject.SetActive(false);
        this.data = _data;
        this.index = _index;
        gameObject.SetActive(true);
        bool isOpenLeastNum = false;

        bool isOpenInputFieldBuy = false;
        switch (_type)
        {
            case ExchangeCellType.Common:  //金币商店
                type = BuyShopType.COMMON;
                SetCommon();
                break;
            case ExchangeCellType.Silver: //银币商店
                type = BuyShopType.SLIVER;
                SetSilver();
                break;
            case ExchangeCellType.Ladder: //天梯商店
                type = BuyShopType.LADDER;
                SetLadder();
                break;
            case ExchangeCellType.Guild: //公会商店
                type = BuyShopType.GUILD;
                SetGuild();
                break;
            case ExchangeCellType.KingOfBattle: //争霸商店
                type = BuyShopType.KING;
                SetKingOfBattle();
                break;
            case ExchangeCellType.CommonNew://新商店
                this.type = BuyShopType.COMMON_NEW;
                SetCommonNew();
                break;
            case ExchangeCellType.Fighter:
                type = BuyShopType.FIGHTER;
                SetFighter();
                break;
            case ExchangeCellType.Challenger:
                type = BuyShopType.CHALLGENER;
                SetChallenger();
                break;
            case ExchangeCellType.Explorer:
                type = BuyShopType.EXPLORER;
                SetExplorer();
                break;
            // type is already GM when SetGM and SetItem run, so SetItem uses gm_itemName and
            // leaves curNum at 1.
            case ExchangeCellType.GM:
                type = BuyShopType.GM;
                isOpenLeastNum = true;
                isOpenInputFieldBuy = true;
                SetGM();
                SetItem();
                break;
            // An exchange-item offer: quantity buttons up to its remaining count, priced in its
            // cost item, whose icon stands for the money icon.
            case ExchangeCellType.ExchangeItem:
                type = BuyShopType.EXCHANGE_ITEM;
                SetOther(false, true, false, true);
                curNum = 1;
                SetItem();
                // The price type is wrapped as an award string with count 0 so CommonCellData can
                // resolve its icon. This runs after SetItem, so it replaces the icon SetItem set.
                CommonCellData cost = new CommonCellData(data.priceType + ":0");
                priceType.sprite = LoadManager.GetBundleAsset<Sprite>(cost.urlPicBundle, cost.urlPic);
                break;

            default:
                break;
        }
        // Null checks let prefabs without these widgets use the same component.
        if (txt_leastNum != null) txt_leastNum.gameObject.SetActive(isOpenLeastNum);
        if (inputField != null) inputField.enabled = isOpenInputFieldBuy;
    }
    /// <summary>
    /// Copies a GM shop row into ExchangeItemData and shows it as a GM offer at index 0.
    /// </summary>
    public void Show(GMShopCellVo vo)
    {
        ExchangeItemData exchangedata;
        exchangedata = new ExchangeItemData();
        exchangedata.id = vo.baseData.id;
        exchangedata.price = vo.baseData.price;
        exchangedata.priceType = vo.baseData.payType;
        exchangedata.award = vo.baseData.award.Contains(":") ? vo.baseData.award : vo.baseData.award + ":1";//必须格式化。
        exchangedata.gm_maxType = vo.baseData.max;
        exchangedata.gm_lv = vo.baseData.group_gm;
        exchangedata.gm_itemName = vo.baseData.info;
        // For a max of 1 or more, the remaining count comes from the user's purchase record with
        // the same id, or equals the max when no record exists. For a smaller max, gm_least is not
        // set here.
        if (exchangedata.gm_maxType > 1 || exchangedata.gm_maxType == 1)
        {
            User_shop_gm user = DataPort.exchange.shopGM.listUserShopGM.Find(delegate (User_shop_gm d) { return d.BaseData.id == exchangedata.id; });
            if (user != null)
            {
                exchangedata.gm_least = user.surplus;
            }
            else
            {
                exchangedata.gm_least = exchangedata.gm_maxType;
            }
        }
        Show(ExchangeCellType.GM, exchangedata, 0);
    }
    /// <summary>
    /// Buy dialog for an exchange-item offer: the offered item for the cost item's count, at most
    /// maxNum; Buy hands the chosen count to onBuy, which sends the exchange.
    /// </summary>
    public void Show(ExchangeItemCellVo vo, Action<int> onBuy, int maxNum)
    {
        ExchangeItemData exchangedata = new ExchangeItemData();
        exchangedata.award = vo.Iid;
        exchangedata.priceType = vo.needIid;
        // int.Parse throws if needNum is not an integer string.
        exchangedata.price = int.Parse(vo.needNum);
        // gm_least is the remaining count, as for the member shop.
        exchangedata.gm_least = maxNum;
        Show(ExchangeCellType.ExchangeItem, exchangedata, 0);
        this.onBuyNum = onBuy;
    }
    /// <summary>
    /// 设置物品信息
    /// </summary>
    void SetItem()
    {
        nameList = data.award.ToArray('_');
        // Both branches hide a count of 1 or less by setting num to 0. The quantity step below
        // turns that 0 back into 1, so an award "x:1" starts at 1 while "x:5" starts at 5.
        if (cell == null)
        {
            cell = CommonCell.Create(iconParent.transform);
            CommonCellData cd = new CommonCellData(data.award);
            if (cd.num <= 1)
            {
                cd.num = 0;
            }
            cell.Data = cd;
        }
        else
        {
            CommonCellData cd = new CommonCellData(data.award);
            if (cd.num <= 1)
            {
                cd.num = 0;
            }
            cell.Data = cd;
        }
        if (type != BuyShopType.GM)
        {
            itemName.text = cell.Data.name;
            // Only the first element of nameList is read; when it is "pf", text 22016 is appended
            // to the name.
            if (nameList[0] == "pf")
            {
                itemName.text = itemName.text + Language.Get(22016);
            }
        }
        else
        {
            itemName.text = data.gm_itemName;
        }
        info.text = cell.Data.info;
        // Money icon for the price type; the exchange-item case in Show replaces it afterwards.
        priceType.sprite = DataPort.func.MoneyIcon(data.priceType);


        if (type != BuyShopType.GM && type != BuyShopType.EXCHANGE_ITEM)
        {
            // Outside the member shop and the exchange-item offers, the starting quantity is the
            // award's own count, with a minimum of 1.
            curNum = cell.Data.num <= 0 ? 1 : cell.Data.num;
        }
        // SetMoney also writes curNum to the quantity display, so price and quantity refresh
        // together.
        SetMoney();
    }
    /// <summary>
    /// 金币
    /// </summary>
    void SetCommon()
    {
        hot.SetActive(data.hot == 1);
        SetItem();
        // Types 2 and 3 hide the quantity buttons and disable buying once isBuy is 1. Other common
        // offers show the quantity buttons and stay buyable.
        if (data.type == 2 || data.type == 3)//已购。用coommonType
        {
            this.btn_buy.interactable = true;
            Func.SetGrey(btn_buy.gameObject, false);
            SetOther(false, false, data.hot == 1 ? true : false, data.isBuy == 1 ? false : true);
        }
        else
        {
            this.btn_buy.interactable = true;
            Func.SetGrey(btn_buy.gameObject, false);
            SetOther(false, true, data.hot == 1 ? true : false, true);
        }
    }
    /// <summary>
    /// 银币
    /// </summary>
    void SetSilver()
    {
        // Silver offers get no quantity buttons and become unbuyable once isBuy is 1.
        SetOther(false, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }
    /// <summary>
    /// 天梯
    /// </summary>
    void SetLadder()
    {
        // The group line shows text 22017 over 22018 with needGroup filled in.
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        group.text = Language.Get(22017) + "\n" + Language.Get(22018, new string[] { data.needGroup.ToString() });
        group.gameObject.SetActive(true);
        SetItem();
    }
    /// <summary>
    /// 公会
    /// </summary>
    void SetGuild()
    {
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }
    /// <summary>
    /// King, new common, explorer, challenger and fighter offers use the guild setup: no quantity
    /// buttons, and no buying once isBuy is 1.
    /// </summary>
    void SetKingOfBattle()
    {
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }

    void SetCommonNew()
    {
        hot.SetActive(data.hot == 1);
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }

    void SetExplorer()
    {
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }
    void SetChallenger()
    {
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }
    void SetFighter()
    {
        SetOther(true, false, false, data.isBuy == 1 ? false : true);
        SetItem();
    }
    void SetGM()
    {
        // With a max above 1, the typed quantity may reach 200000000 / price, which keeps price *
        // quantity at or below 200000000. For example, a price of 500 allows 400000. Otherwise at
        // most 1 may be typed.
        if (data.gm_maxType > 1)
        {

            SetOther(false, true, false, true);
            SetCurNum(1);
            this.curNum = 1;
            leastnum = "1";
            limitMaxNum = 200000000 / data.price;
        }
        else
        {
            SetOther(false, true, false, true);
            // This briefly shows gm_maxType, but the SetItem that follows in Show calls SetMoney,
            // which redraws the quantity as curNum, i.e. 1.
            SetCurNum(data.gm_maxType);
            this.curNum = 1;
            leastnum = "1";
            limitMaxNum = 1;
        }
        // Remaining-purchases label filled from gm_least.
        txt_leastNum.text = Language.Get(309, new string[] { Func.Obj2StringNumber(data.gm_least) });
    }

    //是否显示分组
    //是否有加减
    //是否热卖
    //是否可购买
    public void SetOther(bool _group, bool _num, bool _hot, bool _buy)
    {
        // All four quantity buttons follow _num. A false _buy both disables the buy button and
        // greys it.
        hot.SetActive(_hot);
        btn_add.gameObject.SetActive(_num);
        btn_sub.gameObject.SetActive(_num);
        btn_min.gameObject.SetActive(_num);
        btn_max.gameObject.SetActive(_num);

        btn_buy.interactable = _buy;
        Func.SetGrey(btn_buy.gameObject, !_buy);
    }
    /// <summary>
    /// +id,isAdd
    /// 为true时数量加1
    /// 为false时数量减1
    /// 若数量小于1则为1，大于99则为99
    /// </summary>
    public void OnClickAddOrSub(bool isAdd)
    {
        // For GM and exchange-item offers the ceiling is the remaining count gm_least instead of
        // 99; the floor stays 1. With curNum 5 and gm_least 5, add leaves 5.
        int MaxNum = type == BuyShopType.GM || type == BuyShopType.EXCHANGE_ITEM ? data.gm_least : 99;
        if (!isAdd)
        {
            if (curNum > 1)
            {
                curNum--;
            }
        }
        if (isAdd)
        {
            if (curNum < MaxNum)
            {
                this.curNum++;
            }
        }
        SetMoney();
    }
    /// <summary>
    /// max min
    /// +id,isAdd
    /// 为true时数量加10
    /// 若数量小于0则=10
    /// 若数量大于99则=99
    /// 10,20,30,...,90,99

    /// min,max
    /// false时数量减10
    /// 若数量小于10则为1
    /// 若数量大于99则=99
    /// 例如1,10,20,...,90,99

    /// </summary>
    public void OnClickMaxMin(bool isAdd)
    {
        curNum = getNumFormat(curNum, isAdd);
        SetMoney();
    }
    /// <summary>
    /// Steps to the next or previous multiple of ten. Adding: 23 gives 23 - 3 + 10 = 30, and 30
    /// gives 40. Subtracting: 23 gives 20, 30 gives 20, and 7 gives 0, which is clamped to 1.
    /// </summary>
    int getNumFormat(int _num, bool _isAdd)
    {
        int tempNum = 0;
        if (_isAdd)
        {
           
            tempNum = _num % 10;
            tempNum = _num - tempNum + 10;
        }
        else
        {
            tempNum = _num % 10;
            tempNum = tempNum == 0 ? _num - 10 : _num - tempNum;
        }

        // The result is clamped to the ceiling first, then to 1, so a ceiling below 1 still yields
        // 1. Adding from 95 outside GM gives 100, clamped to 99.
        int MaxNum = type == BuyShopType.GM || type == BuyShopType.EXCHANGE_ITEM ? data.gm_least : 99;
        if (tempNum > MaxNum)
        {
            tempNum = MaxNum;
        }
        if (tempNum < 1)
        {
            tempNum = 1;
        }
        return tempNum;
    }

    public void SetMoney()
    {
        // Guild offers, when the user is in a guild, are reduced by the PRICE science count taken
        // as a percent and rounded up. For example, 1000 with 15 gives ceil(1000 * 0.85) = 850.
        sumPrice = data.price * this.curNum;
        if (type == BuyShopType.GUILD && DataPort.user.data.gid != 0 && DataPort.guild.userGuild != null)
        {
            float m = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
            sumPrice = (int)Mathf.Ceil(sumPrice * ((100f - m) / 100f));
        }

        // In the 万 format, totals above 100000 show whole ten-thousands plus text 12. Integer
        // division drops the remainder, so 123456 shows 12. Smaller totals use the plain number
        // formatter.
        if (VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.万)
        {
            price.text = sumPrice > 100000 ? (sumPrice / 10000).ToString() + Language.Get(12) : Func.Obj2StringNumber(sumPrice);
        }
        else
        {
            price.text = Func.NumAddUintComm(sumPrice, true);
        }
        // The quantity is redrawn here, so any quantity change needs only a SetMoney call.
        SetCurNum(curNum);
    }
    void SetCurNum(int s)
    {
        // Prefabs with an input field show the quantity there; others use the num text.
        if (this.inputField != null)
        {
            inputField.text = Func.Obj2StringNumber(s);
        }
        else
        {
            num.text = Func.Obj2StringNumber(s);
        }
    }
    public bool CheckMoney()
    {
        // Repeats SetMoney's discounted total so the check matches the shown price.
        int m = data.price * this.curNum;
        if (type == BuyShopType.GUILD && DataPort.user.data.gid != 0 && DataPort.guild.userGuild != null)
        {
            float _m = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
            m = (int)Mathf.Ceil(m * ((100f - _m) / 100f));
        }
        // Each currency compares its balance with the total. A shortfall shows that currency's
        // tip, while spar instead offers to open the Charge UI and gold shows nothing. An unlisted
        // priceType falls through to false, so the request is never sent.
        switch (data.priceType)
        {
            case "gold":
                return DataPort.user.data.gold >= m;
            case "spar":
                bool isEnoughMoney = DataPort.user.data.spar >= m;
                if (isEnoughMoney == false)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4),
                        delegate ()
                        {
                            MainController.OpenUI("Charge", null, null, false, false, null);
                        });
                }
                return isEnoughMoney;
            case "honor":
                if (DataPort.user.data.honor < m)
                {
                    showTip(Language.Get(22019));
                }
                return DataPort.user.data.honor >= m;
            case "badge":
                if (DataPort.user.data.badge < m)
                {
                    showTip(Language.Get(22020));
                }
                return DataPort.user.data.badge >= m;
            case "cristal":
                if (DataPort.user.data.cristal < m)
                {
                    showTip(Language.Get(22021));
                }
                return DataPort.user.data.cristal >= m;
            case "consCoin":
                if (DataPort.user.data.consCoin < m)
                {
                    showTip(Language.Get(22022));
                }
                return DataPort.user.data.consCoin >= m;
            case "consDis":
                if (DataPort.user.data.consDis < m)
                {
                    showTip(Language.Get(22023));
                }
                return DataPort.user.data.consDis >= m;
            case "fsCoin":
                if (DataPort.user.data.fsCoin < m)
                {
                    showTip(Language.Get(54062));
                }
                return DataPort.user.data.fsCoin >= m;
            case "glabadge":
                bool glabadgeenough= DataPort.user.data.glabadge >= m;
                if (!glabadgeenough)
                {
                    showTip(Language.Get(272));
                }
                return DataPort.user.data.glabadge >= m;
            case "cbadge":
                bool cbadgeenough = DataPort.user.data.cbadge >= m;
                if (!cbadgeenough)
                {
                    showTip(Language.Get(273));
                }
                return DataPort.user.data.cbadge >= m;
            case "ebadge":
                bool ebadgeenough= DataPort.user.data.ebadge >= m;
                if (!ebadgeenough)
                {
                    showTip(Language.Get(274));
                }
                return DataPort.user.data.ebadge >= m;
        }
        return false;
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
    }

    void Refresh()
    {
        // The ladder base info is updated even when Eparent is null.
        if (Eparent != null)
            Eparent.ReFreshOnce(index, data.type);
        DataPort.ladder.UpdateBaseInfo();
    }

    public void OnBuy()
    {
        // curNum reaches 0 only through the GM input field, when it is emptied or 0 is typed. Such
        // a purchase is refused with text 310.
        if (this.curNum == 0)
        {
            DataPort.tip.ViewSys(Language.Get(310));
            return;
        }
        // An exchange-item offer is sent by the exchange screen, which checks the cost item itself.
        if (this.onBuyNum != null)
        {
            // The dialog closes right after handing over the count, without waiting for the
            // exchange result.
            this.onBuyNum(this.curNum);
            OnCancel();
            return;
        }
        if (CheckMoney())
        {
            if (type == BuyShopType.GM)
            {
                // GM purchases also need the user's VIP to reach the offer's gm_lv. The id and
                // count are sent as strings.
                if (!DataPort.vip.IsUserVipAchieveByGMLv(data.gm_lv))
                {
                    DataPort.tip.ViewSys(Language.Get(306));
                    return;
                }
                JsonData js = new JsonData();
                js["gmid"] = data.id.ToString();
                js["gmNum"] = curNum.ToString();
                SocketController.api("GMShop.buy", js, delegate (JsonData d)
                {
                    if (d.Keys.Contains("addWards"))
                    {
                        DataPort.tip.ViewAwardList(d["addWards"].ToString());
                    }
                    if (d.Keys.Contains("gm_state"))
                    {
                        int gm_state = (int)d["gm_state"];
                        // Awards in addWards are shown whatever the state; only gm_state 200 plays
                        // the sound, refreshes the list and closes.
                        if (gm_state == 200)
                        {
                            MasterAudio.PlaySound("BuyItem", 1);
                            Refresh();
                            OnCancel();
                        }
                    }
                }
                , true);
            }
            else
            {
                // The reply's first matching key picks the tip. Only noLadder, bought and the
                // success branch close the dialog; the others leave it open for another try.
                JsonData js = new JsonData();
                js["type"] = type;
                js["index"] = index;
                js["id"] = data.id;
                js["num"] = curNum;
                SocketController.api("Exchange.Buy", js, delegate (JsonData _d)
                {
                    if (_d.Keys.Contains("noMoney"))
                        showTip(Language.Get(22024));
                    else if (_d.Keys.Contains("noPrice"))
                        showTip(Language.Get(22025));
                    else if (_d.Keys.Contains("noGroup"))
                        showTip(Language.Get(22026));
                    else if (_d.Keys.Contains("noRank"))
                        showTip(Language.Get(22027));
                    else if (_d.Keys.Contains("noLadder"))
                    {
                        showTip(Language.Get(22028));
                        // Passes control to the parent's ladder handling before closing.
                        Eparent.onLadder();
                        OnCancel();
                    }
                    else if (_d.Keys.Contains("bought"))
                    {
                        showTip(Language.Get(22029));
                        Refresh();
                        OnCancel();
                    }
                    else
                    {
                        showTip(Language.Get(17));
                        MasterAudio.PlaySound("BuyItem", 1);
                        Refresh();
                        OnCancel();
                    }
                }
                , true);
            }
        }

    }

    void showTip(string info)
    {
        DataPort.tip.ViewSys(LanguageKit.GetLabel(info));
    }

    void OnDestroy()
    {
        // Clears the icon cell when the dialog is destroyed.
        if (cell) cell.Clear();
        cell = null;
    }
   

    public void OnInputFieldValueChanged(string s)
    {
        // Typed quantities apply only to GM offers; Show disables the field for other shops.
        if (type == BuyShopType.GM)
        {
            SetNumInput(s);
        }
    }
    public void OnInputFieldValueEnd(string s)
    {
        if (type == BuyShopType.GM)
        {
            SetNumInput(s);
        }
    }
    //要控制字符串位数limit:10
    void SetNumInput(string s)
    {
        int newNum = 0;

        // An empty field sets curNum to 0 and clears leastnum. A value rejected after that reverts
        // the field to empty text.
        bool _isnum = int.TryParse(s, out newNum);
        if (s.Length == 0)
        {
            curNum = 0;
            SetMoney();
            leastnum = string.Empty;
            return;
        }
      
        if (_isnum)
        {
            // A negative number returns without changing curNum or the text.
            if (newNum < 0)
            {
                return;
            }
            // A value above limitMaxNum, gm_maxType or gm_least puts back the last accepted text.
            // With gm_least 3, typing 5 restores the previous entry.
            if (newNum > limitMaxNum || newNum > data.gm_maxType || newNum > data.gm_least)
            {
                inputField.text = leastnum;
                return;
            }
            curNum = newNum;
            // Writing the parsed value back normalises the text, so "007" becomes "7", and
            // leastnum keeps that form.
            inputField.text = curNum.ToString();
            leastnum = curNum.ToString();
            SetMoney();
        }
        else
        {
            inputField.text = leastnum;
        }
    }
}
