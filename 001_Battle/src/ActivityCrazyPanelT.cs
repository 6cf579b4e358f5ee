/*
 * Shows a single purchasable pack for a seven-day entry and buys it. SetContent splits the
 * property text on '#' into new price, old price, awards, title, two stock limits and an optional
 * charge note, and combines them with the player's purchase count. OnClickBuy checks day, stock
 * and currency, then opens a confirm dialog. Confirming calls BuyItem, which runs SetContent again
 * after the server reply.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazyPanelT : MonoBehaviour
{
    [SerializeField] private Text txtLeft;
    [SerializeField] private Text txtRight;
    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtChargeTip;//货币说明
    [SerializeField] private CellItemList viewAward;
    [SerializeField] private Text txtInfo;//商品内容
    [SerializeField] private Text txtOld;//原价
    [SerializeField] private Text txtNew;//价格
    [SerializeField] private RectTransform container;
    [SerializeField] private Button btn_buy;
    private Base_seven baseSeven;
    private User_seven userSeven;
    private User_sevenGamesShop userSevenShop;
    private int serverShopNum;
    private int userShopNum;
    private int newPrice;

    public void SetContent(Base_seven _baseSeven)
    {
        baseSeven = _baseSeven;
        userSeven = DataPort.seven.GetUserSeven(baseSeven.id);
        userSevenShop = DataPort.seven.GetUserSevenShop(baseSeven.id);
        string[] content = baseSeven.property.ToArray('#', true, true);
        // Server-wide stock left is field 4 minus the shared count, floored at 0.
        serverShopNum = Func.str2NumberInt(content[4]) - userSevenShop.cur;
        serverShopNum = serverShopNum < 0 ? 0 : serverShopNum;
        // Remaining personal buys: a limit of 3 with sum 1 leaves 2 and reads 2/3. At 0 or less
        // the text turns red, and a limit of 0 hides it.
        userShopNum = Func.str2NumberInt(content[5]) - Func.str2NumberInt(userSeven.sum[0]);
        txtLeft.text = Language.Get(185);
        txtRight.text = int.Parse(content[5]) == 0 ? string.Empty : userShopNum > 0 ? Language.Get(16010) + userShopNum + "/" + content[5] : "<color=red>" + Language.Get(16010) + userShopNum + "/" + content[5] + "</color>";

        txtTitle.text = content[3];
        if (viewAward != null) viewAward.setData(content[2], ',', true, true);
        txtInfo.text = baseSeven.info;
        txtOld.text = Language.Get(16011) + content[1];
        newPrice = int.Parse(content[0]);
        txtNew.text = Language.Get(16012) + newPrice;
        container.pivot = new Vector2(0.5f, 0.5f);

        if (txtChargeTip != null)
        {
            txtChargeTip.text = string.Empty;
            // The note appears only when a seventh field exists.
            if (content.Length > 6)
            {
                txtChargeTip.text = Language.Get(346, new string[] { content[6] });
            }
        }
        // Greyed when the activity has ended, or while it runs for any day other than openDay.
        // Otherwise it is greyed only when no personal buys remain.
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime || (ActivityCrazyController.instances.openDay != baseSeven.days && DataPort.seven.sevenActEndTime > Singleton.Instance.curServerTime))
        {
            Func.SetGrey(btn_buy.gameObject, true, true);
        }
        else
        {
            Func.SetGrey(btn_buy.gameObject, false, true);
            if (userShopNum <= 0)
            {
                Func.SetGrey(btn_buy.gameObject, true, true);
            }
            else
            {
                Func.SetGrey(btn_buy.gameObject, false, true);
            }
        }
    }

    public void OnClickBuy()
    {
        // Checked in the same order as the greying: wrong or ended day first, then no buys left,
        // then too little spar.
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime || (ActivityCrazyController.instances.openDay != baseSeven.days && DataPort.seven.sevenActEndTime > Singleton.Instance.curServerTime))
        {
            DataPort.tip.ViewSys(Language.Get(16007));
            return;
        }
        if (userShopNum <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(16014));
            return;
        }
        if (newPrice > DataPort.user.data.spar)
        {
            // When spar is short, the dialog offers to open the Charge window instead of buying.
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
            {
                MainController.OpenUI("Charge");
            });
            return;
        }
        TipDialogVo vo = new TipDialogVo();
        vo.content = Language.Get(16015, new string[] { Func.Obj2StringNumber(newPrice), txtTitle.text });
        vo.isAnswer = true;
        vo.enterBtnName = Language.Get(3);
        vo.cancelBtnName = Language.Get(25);
        vo.onEnter = BuyItem;
        DataPort.tip.ViewDialog(vo);
    }

    /// <summary>
    /// 购买单个
    /// </summary>
    private void BuyItem()
    {
        JsonData data = new JsonData();
        data["id"] = baseSeven.id;
        // The index is always 0 because the panel holds one pack.
        data["index"] = 0;
        SocketController.api("SevenAct.getAward", data, delegate (JsonData d)
        {
            if (d.Keys.Contains("addWards"))
            {
                string s = d["addWards"].ToString();
                DataPort.tip.ViewAwardList(s);
            }
            // Reloading the entry updates the remaining counts and the button state.
            SetContent(baseSeven);
        });
    }
}
