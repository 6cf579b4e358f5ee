/*
 * Shows a detail tip for an item object, which may be a User_item, Base_item, Base_gem or
 * Base_plan_egg_item. UpdateUI makes a CommonCell icon from the data and fills name, owned count
 * and info by type. The get-way button opens the acquisition view for the cell's origin data,
 * closes the HeroUpExp, EquipsRefine and TipLuckyGameAwards panels if open, then hides this tip.
 * Destruction clears the cell and reshows the ResetHero model when that panel is active.
 */
using DB;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具获得途径说明
/// </summary>
public class TipItem : UIViewController<object>
{
    [SerializeField]
    private Transform conComCell;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Button btn_getWay;
    
    private CommonCell comCell;

    public static TipItem instance;

    protected override void Awake()
    {
        WeakTip.onClickBtnNext(base.gameObject, "TipItemPanel");
        base.Awake();
        instance = this;
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        comCell = CommonCell.Create(this.conComCell, data);
        // Types are compared exactly, so subclasses of these types fill no text.
        if (data.GetType() == typeof(User_item))
        {
            User_item userItem = data as User_item;
            txtName.text = userItem.BaseItem.name;
            int num = 0;

            num = userItem.num;
            txtNum.text = Language.Get(107, new string[] { Func.NumAddUint(num) });
            txtInfo.text = userItem.BaseItem.info;
        }
        else if (data.GetType() == typeof(Base_item))
        {
            Base_item baseItem = data as Base_item;
            txtName.text = baseItem.name;
            int num = 0;
            User_item type = DataPort.item.GetUserBag(baseItem.id);
            // Some ids take their count from user or monster fields instead of the bag; the two
            // pool ids always show 0, and all others use the bag entry or 0.
            if (baseItem.id == BaseIDSet.ITEM_FOOD)
            {
                num = DataPort.user.data.food;
            }else if (baseItem.id == BaseIDSet.ITEM_GIFT)
            {
                num = DataPort.user.data.gift;
            }
            else if(baseItem.id == BaseIDSet.ITEM_LOVE)
            {
                num = DataPort.user.data.love;
            }
            else if (baseItem.id == BaseIDSet.ITEM_MOF)
            {
                num = DataPort.monsterC.userInfo.num;
            }
            else if (baseItem.id == BaseIDSet.ITEM_POOL_20 || baseItem.id == BaseIDSet.ITEM_POOL_100)
            {
                num = 0;
            }else
            {
                num = (type == null) ? 0 : type.num;
            }

            // Items of type 8 show no count line.
            if (baseItem.type == 8)
            {
                txtNum.text = string.Empty;
            }
            else
            {
                txtNum.text = Language.Get(107, new string[] { Func.NumAddUint(num) });
            }
            txtInfo.text = baseItem.info;
        }
        else if (data.GetType() == typeof(Base_gem))
        {
            Base_gem baseGem = data as Base_gem;
            txtName.text = baseGem.name;
            int num = 0;
            User_gem gem = DataPort.gem.GetUserGemByGid(baseGem.id);
            num = (gem == null) ? 0 : gem.num;
            txtNum.text = Language.Get(107, new string[] { Func.NumAddUint(num) });
            txtInfo.text = baseGem.info;
        }
        else if (data.GetType() == typeof(Base_plan_egg_item))
        {
            Base_plan_egg_item baseItem = data as Base_plan_egg_item;
            txtName.text = baseItem.name;
            int num = 0;
            // Egg items always show a count of 0.
            txtNum.text = Language.Get(107, new string[] { Func.NumAddUint(num) });
            txtInfo.text = baseItem.info;
        }

        // The && binds tighter than the ||, so the button hides when there is no get-way data for
        // the award, when MainController has no instance, or when the ResetHero panel is active.
        if (DataPort.getWay.GetData(comCell.Data.award) == null || MainController.instance == null || ResetHero.Instance!=null && ResetHero.Instance.gameObject.activeSelf)
        {
            btn_getWay.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 点击获得途径按钮【跳到相应界面】
    /// </summary>
    public void OnClickBtnGet()
    {

        if (comCell.Data.strType == "pf")
        {
            // Pet fragment cells ("pf") pass a "pf_<id>:0" string instead of the origin object.
            string str = "pf_" + (comCell.Data.originData as Base_pet).id + ":" + 0;
            DataPort.tip.ViewGetWayTo(str );
        }
        else
        {
            DataPort.tip.ViewGetWayTo(comCell.Data.originData);
        }

        // 如果当前界面是升星界面 
        UIView uiView = UIViewManager.FindPanel("HeroUpExp");
        // Each of these panels is closed with true only if it is currently found.
        if (uiView != null)
        {
            MainController.CloseUI(  "HeroUpExp"  , true);
        }
        uiView = UIViewManager.FindPanel("EquipsRefine");
        if (uiView != null)
        {
            MainController.CloseUI(  "EquipsRefine" , true);
        }

        uiView = UIViewManager.FindPanel("TipLuckyGameAwards");
        if (uiView != null)
        {
            MainController.CloseUI(  "TipLuckyGameAwards"  , true);
        }



        OnClickClose();
    }

    private void OnDestroy()
    {
        // The cell is created in UpdateUI, so it may be null if the tip is destroyed before
        // updating.
        if (comCell != null)
        {
            comCell.Clear();
        }
        instance = null;
        if (ResetHero.Instance != null && ResetHero.Instance.gameObject.activeSelf)
        {
            ResetHero.Instance.showHideModel(true);
        }
    }

    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(null, "TipItem", ViewState.Hide);
    }
}
