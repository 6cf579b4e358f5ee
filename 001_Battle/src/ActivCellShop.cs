/*
 * Shows one discounted shop offer as a row. setData stores the offer and the optional buy
 * callback, then updataUI fills the title, award list, old and new price, remaining purchase count
 * and button state. The award list's newObjCB hook is added in Awake and removed in OnDestroy. For
 * each award cell the list creates, the hook places the cell under the row's "contParent" node and
 * writes the discount label. Clicking buy only hands the stored offer back to the caller's
 * callback.
 */
using GM;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

/// <summary>
/// 折扣商品
/// </summary>
public class ActivCellShop : MonoBehaviour
{

    [SerializeField]
    LanguageLabel txt_title;
    [SerializeField]
    CellItemList viewAward;
    [SerializeField]
    Button btnEnter;
    [SerializeField]
    Text txt_old;
    [SerializeField]
    Text txt_new;
    [SerializeField]
    Text txt_slide;
    [SerializeField]
    LanguageLabel txt_btn;

    /// <summary> 本地数据 </summary>
    Base_activityShop dataBase;
    /// <summary> 服务器数据 </summary>
    User_activity dataUser;

    float slideValue;
    Action<Base_activityShop> clickCB;


    private void Awake()
    {
        viewAward.newObjCB += newObjCB;
    }
    void Start()
    {
    }

    public void setData(Base_activityShop _dataBase, Action<Base_activityShop> _clickCB)
    {
        // A null callback keeps the one stored earlier, so binding a reused row again without a
        // callback still buys through the old handler.
        if (_clickCB != null)
        {
            clickCB = _clickCB;
        }

        dataBase = _dataBase;

        updataUI();
    }

    void updataUI()
    {
        // The VIP suffix is added only when the offer's vip value is above zero.
        txt_title.text = dataBase.content + (dataBase.vip > 0 ? "(" + Language.Get(16) + dataBase.vip + ")" : string.Empty);
        viewAward.setData(dataBase.awards,',',true,true);
        txt_old.text = Language.Get(92) + Func.Obj2StringNumber(dataBase.originalPrice);
        txt_new.text = Language.Get(18) + Func.Obj2StringNumber(dataBase.curPrice);

        int cur = 0;
        // Type 1 offers carry their own used count. Other types read it from the user's shop
        // record for this offer id.
        if (dataBase.type == 1)
        {
            cur = dataBase.cur;
        }
        else
        {
            User_activityShop userShop = DataPort.activity.GetUserShop(dataBase.id);
            cur = userShop.cur;
        }
        // Remaining is max minus used. For example, max 5 and cur 2 show "3/5".
        int num = dataBase.max - cur;
        txt_slide.text = (dataBase.type == 1? Language.Get(17018): Language.Get(17019)) + Func.Obj2StringNumber(num) + "/" + Func.Obj2StringNumber(dataBase.max);
        // Once the used count reaches max, the button is disabled and greyed.
        if (dataBase.max <= cur)
        {
            btnEnter.interactable = false;
            Func.SetGrey(btnEnter.gameObject, true);
        }
        else
        {
            btnEnter.interactable = true;
            Func.SetGrey(btnEnter.gameObject, false);
        }
        viewAward.setData(dataBase.awards, ',', true, true);
    }

    void newObjCB(GameObject _parent, CommonCell comCell, int index)
    {
        comCell.transform.SetParent(_parent.transform.Find("contParent"), false);
        Text txtScale = _parent.transform.Find("sale/Text").gameObject.GetComponent<Text>();
        txtScale.text = sale();
    }

    string sale()
    {
        // The discount is shown on a scale of ten. curPrice 30 with originalPrice 100 gives 3, and
        // 35 with 100 gives 3.5.
        float str = (dataBase.curPrice * 10f) / dataBase.originalPrice;
        // This detects whole values: for 3, "3.0" equals "3" + ".0", so the plain "3" is shown;
        // 3.5 fails the test and keeps one decimal.
        if (str.ToString("0.0").Equals(str.ToString() + ".0"))
        {
            return (str.ToString()) + Language.Get(17020);
        }
        else
        {
            return str.ToString("0.0") + Language.Get(17020);
        }
    }

    public void OnClickBuy()
    {
        if (clickCB != null)
        {
            clickCB(dataBase);
        }
    }

    private void OnDestroy()
    {
        if (viewAward != null && viewAward.newObjCB != null)
        {
            viewAward.newObjCB -= newObjCB;
        }
    }
}
