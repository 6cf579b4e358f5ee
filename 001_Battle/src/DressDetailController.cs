/*
 * Detail panel for one Base_dress that shows its name, ownership, how it is obtained, its
 * properties and an equip or unequip button, and handles the buy and equip actions. UpdateUI picks
 * an obtain branch from shopId, achvId and activityId, then sets the buy label by isPlan,
 * isPokedex and vip in that order. OnClickBuyDress mirrors that split: an activity check without a
 * shop id, card draw for pokedex dresses, the VIP or exchange view for vip-gated ones, and a buy
 * tip otherwise. After a purchase, or when the VIP or exchange view closes, the panel refreshes
 * and reloads the owning list.
 */
using GM;
using DB;
using M;
using M.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DressDetailController : UIViewController<Base_dress>
{
    [SerializeField]
    private Text txtName; // 名称

    [SerializeField]
    private Text txtProp; // 属性

    [SerializeField]
    private Text txtInfo; // 属性

    [SerializeField]
    private DressComCell dressComCell; // 装备单元

    [SerializeField]
    private GameObject conShop;

    [SerializeField]
    private GameObject btnEquipped; // 装备

    [SerializeField]
    private TextMeshProUGUI txtBtnEquipped;

    [SerializeField]
    private Text txtReminder; // 提示

    [SerializeField]
    private Text txtSpar;

    [SerializeField]
    private DressController dressController;

    [SerializeField] private GameObject price;
    [SerializeField] private TextMeshProUGUI txtBuy;

    [SerializeField]
    private GameObject btnBuy;

    /// <summary>
    /// UpdateUI sets this from DressUpController's equip state, and OnClickEquipDress reads it to
    /// choose between dress and undress, so UpdateUI must run before the button is used.
    /// </summary>
    bool equiped = false;

    [SerializeField] private Text txtProcess;

    [SerializeField] private LanguageLabel txt_buyNow;
    

    protected override void Awake()
    {
        base.Awake();

        // The label field may be left unassigned; its text is set only when it exists.
        if (txt_buyNow != null)
        {
            txt_buyNow.text = Language.Get(30014);
        }
    }

    /// <summary>
    /// 更新单元格数据
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();

        dressComCell.Data = data;
        txtName.text = data.name;
        // Ownership comes from DataPort.dress, while the equipped check below comes from
        // DressUpController.
        txtProcess.text = DataPort.dress.IsContainDressId(data.id) ? Language.Get(30004) : Language.Get(30005);
        if (DataPort.dress.IsContainDressId(data.id))
        {
            // 已拥有
            conShop.SetActive(false);
            btnBuy.SetActive(false);

            if (DressUpController.Instance.IsDressEquiped(data.id))
            {
                equiped = true;
                txtBtnEquipped.text = Language.Get(30006);
                txtReminder.text = Language.Get(30008);
            }
            else
            {
                equiped = false;
                txtBtnEquipped.text = Language.Get(30007);
                txtReminder.text = Language.Get(30009);
            }
        }
        else // 未拥有
        {
            // For unowned dresses the buy button is always shown. The label block below sets
            // conShop in each of its four branches, so conShop values from the obtain branches are
            // always overwritten.
            btnBuy.SetActive(true);

            if (data.shopId != 0)
            {
                // In local GM store mode the container is hidden and txtSpar is not filled;
                // otherwise the price is read from the Base_shop row for shopId.
                if (VersionInit.Instance.versionVo.shopGmOpenType != VersionEnum.ShopGMOpenType.LocalGMStore)
                {
                    conShop.SetActive(true);
                    txtReminder.text = string.Empty;
                    int strQ = 0;
                    Base_shop tempData = DBManager.I.DBH.GetBaseData<Base_shop>(data.shopId);
                    txtSpar.text = Func.Obj2StringNumber(tempData.price);
                }
                else
                    conShop.SetActive(false);
            }
            else if (data.achvId != 0)
            {
                conShop.SetActive(false);

                Base_achieve ba = DBManager.I.DBH.GetBaseData<Base_achieve>(data.achvId);
                // The reminder names the achievement that grants the dress, through label 30010.
                txtReminder.text = Language.Get(30010, ba.name);
            }
            else if (data.activityId != 0)
            {
                conShop.SetActive(false);

                txtReminder.text = Language.Get(30011);
            }

            // A vip of 0 or above counts as VIP-gated, but isPlan and isPokedex take precedence;
            // e.g. a dress with isPlan 1 and vip 3 shows label 373, not the VIP text.
            bool isPayVip = data.vip > -1;
            bool isPokedex = data.isPokedex == 1;
            bool isShowPlan = data.isPlan == 1;
            //宣传图
            if (isShowPlan)
            {
                conShop.SetActive(false);
                price.SetActive(true);
                txtBuy.text = Language.Get(373);
            }
            else if (isPokedex)
            {
                conShop.SetActive(false);
                price.SetActive(true);
                txtBuy.text = Language.Get(30012);
            }
            else if (isPayVip)
            {
                conShop.SetActive(false);
                // The VIP branch hides the price, and the label comes from GetVipInfo.
                price.SetActive(false);

                txtBuy.text = GetVipInfo(data.vip);
            }
            else
            {
                conShop.SetActive(true);
                price.SetActive(true);
                txtBuy.text = Language.Get(30014);
            }

            // Equip state is checked even for unowned dresses, so equiped and the button label
            // stay consistent.
            if (DressUpController.Instance.IsDressEquiped(data.id))
            {
                txtBtnEquipped.text = Language.Get(30006);
                equiped = true;
            }
            else
            {
                txtBtnEquipped.text = Language.Get(30015);
                equiped = false;
            }
        }

        // Properties are parsed from the JSON string and rendered as entries with a " +"
        // separator, joined by two spaces inside label 30016.
        Property p = new Property();
        p.InitValueFromJson(data.property);
        txtProp.text = Language.Get(30016, p.ToStringArray(" +").ToString("  "));
        txtInfo.text = data.info;
    }

    private string GetVipInfo(int vip)
    {
        string result = string.Empty;

        // Only a release server combined with the local GM store shows label 29; every other
        // combination shows label 30013 with the dress's vip level.
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.release &&
            VersionInit.Instance.versionVo.shopGmOpenType == VersionEnum.ShopGMOpenType.LocalGMStore)
        {
            result = Language.Get(29);
        }
        else
        {
            result = Language.Get(30013, data.vip.ToString());
        }

        return result;
    }

    private bool isVipEnough()
    {
        // True when the user's VIP level is at least the dress's; e.g. user 3 against dress vip 3
        // passes.
        return DataPort.user.GetUser().vip >= data.vip;
    }


    public void OnClickBuyDress()
    {
        // Without a shop id, the activity check decides, with the same outcome rules as
        // DressController.GoToPlan.
        if (data.shopId == 0)
        {
            DataPort.activity.IsOpen(data.propertyPlan, (int result) =>
            {
                // result=1 满足开启条件
                if (result == 1)
                {
                    ActivityYYOpenVo vo = new ActivityYYOpenVo();
                    vo.param = data.propertyPlan;
                    MainController.OpenUI(ViewName.ActivityYY, null, vo);
                }
                else
                {
                    if (data.isPokedex > 0)
                    {
                        MainController.OpenUI(ViewName.ChouCardV2, null, DrawHeroCardV2.Type_Card);
                    }
                    else
                        DataPort.tip.ViewSys(Language.Get(48001));
                }
            });
        }
        else
        {
            if (data.isPokedex == 1)
            {
                // Pokedex dresses go through the list controller's card-draw handler, so
                // DressController.Instance must be alive here.
                DressController.Instance.OnClickGoToCardDraw(Data);
            }
            else
            {
                //兑换 
                if (data.vip > -1)
                {
                    // In local GM store mode the TYPE_GM exchange opens; otherwise the VIP view
                    // opens. Both pass AfterUpdateUI so this panel refreshes when that view hides.
                    if (VersionInit.Instance.versionVo.shopGmOpenType ==
                        VersionEnum.ShopGMOpenType.LocalGMStore)
                    {
                        ExchangeOpenVO vo = new ExchangeOpenVO(Exchange.TYPE_GM, false, "1");
                        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, ViewName.Exchange,
                            ViewState.Show,
                            vo, true, false, false, AfterUpdateUI);
                    }
                    else
                    {
                        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, ViewName.VIP,
                            ViewState.Show,
                            null, true, false, false, AfterUpdateUI);
                    }
                }
                else
                {
                    var tipBuyVo = new TipBuyVo();
                    tipBuyVo.name = data.name;
                    tipBuyVo.content = data.info;
                    tipBuyVo.currency = Currency.Spar;
                    tipBuyVo.originData = data;
                    tipBuyVo.baseId = data.shopId;
                    tipBuyVo.isChangeNum = false;

                    // The price comes from the Base_shop row, and isChangeNum false keeps the
                    // quantity fixed.
                    var db = DBManager.I.DBH.GetBaseData<Base_shop>(data.shopId);
                    tipBuyVo.price = db.price;
                    // On success the panel hides, refreshes its fields for next time, and reloads
                    // the dress list with ReloadData(-2).
                    tipBuyVo.onSuccess = () =>
                    {
                        this.gameObject.SetActive(false);
                        this.UpdateUI();
                        dressController.tbView.ReloadData(-2);
                    };
                    DataPort.tip.ViewBuy(tipBuyVo);
                }
            }
        }
    }

    void AfterUpdateUI(GameObject o)
    {
        UIView view = o.GetComponent<UIView>();//获取UIVIEW脚本
        // Runs after the opened view enters its Hide state. It refreshes this panel and reloads
        // whichever of DressController or RideController is alive, checking DressController first.
        view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
        {
            if (DressController.Instance != null)
            {
                UpdateUI();
                DressController.Instance.tbView.ReloadData(-2);
            }
            else if (RideController.Instance != null)
            {
                UpdateUI();
                RideController.Instance.tbView.ReloadData(-2);
            }
        });
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    public void OnClickEquipDress()
    {
        // The single dress is wrapped in a list because the one-key suit methods take a list.
        List<Base_dress> list = new List<Base_dress>();
        list.Add(Data);
        if (equiped)
        {
            DressUpController.Instance.OnClickOneKeyUndressSuit(list);
            gameObject.SetActive(false);
        }
        else
        {
           
            DressUpController.Instance.OnClickOneKeyDressSuit(list);
            gameObject.SetActive(false);
        }

        // Refreshes after deactivation, so equiped is re-read from DressUpController before the
        // panel is used again.
        UpdateUI();
    }
}
