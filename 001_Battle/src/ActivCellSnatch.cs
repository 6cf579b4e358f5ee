/*
 * Shows one paid draw entry. updataUI looks up the user's draw record by config id and shows the
 * price and a single award cell, whose name becomes the title. It also shows the period and the
 * fill percentage on the slider. OnClickBuy checks the VIP level and then the spar balance,
 * offering the Charge UI when spar is short, before sending a Buy request. A reply containing the
 * user's draw record shows a success tip.
 */
using GM;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

/// <summary>
/// 一元夺宝
/// </summary>
public class ActivCellSnatch : MonoBehaviour
{
    [SerializeField]
    LanguageLabel txt_title;
    [SerializeField]
    LanguageLabel txt_info;// 第{0}期 ({1}%)
    [SerializeField]
    Transform awardParent;
    [SerializeField]
    UISliderController slide;//滑动条
    [SerializeField]
    Text txt_money;

    /// <summary> 本地数据 </summary>
    Base_activitySnatch dataBase;
    /// <summary> 服务器数据 </summary>
    User_activitySnatch dataUser;

    CommonCell cell;
    /// <summary>
    /// These counters are static, so every instance shares them and they outlive destroyed rows.
    /// </summary>
    static int snum = 0;
    static int bnum = 0;
    static Action apw;

    // Use this for initialization
    void Start()
    {
    }

    public void setData(Base_activitySnatch _dataBase)
    {
        dataBase = _dataBase;

        updataUI();
    }

    void updataUI()
    {
        dataUser = DataPort.activitySnatch.GetDataBuyID(dataBase.id);
        txt_money.text = Func.Obj2StringNumber(dataBase.price);
        // An existing cell only gets new data; otherwise one is created under awardParent.
        if (cell)
        {
            cell.Data = new CommonCellData(dataBase.award);
        }
        else
        {
            cell = CommonCell.Create(awardParent, dataBase.award);
        }
        txt_title.text = cell.Data.name;
        float fillAmount = 0;
        if (dataUser == null)
        {
            // With no user record, the text shows period "1" at 0 percent and the slider stays
            // empty.
            txt_info.text = Language.Get(17026, new string[] { "1", "0" });
        }
        else
        {
            // Progress is num over max, capped at 1. For example, 45 of 60 gives 0.75, shown as
            // "75"; 80 of 60 shows "100".
            fillAmount = (((float)dataUser.num / (float)dataBase.max));
            fillAmount = fillAmount > 1 ? 1 : fillAmount;
            txt_info.text = Language.Get(17026, new string[] { dataUser.period.ToString(), ((int)(fillAmount * 100)).ToString() });
        }
        slide.fillAmount = fillAmount;
    }

    public void OnClickBuy()
    {
        // Each failed check returns before any request is sent.
        if (dataBase.vip > DataPort.user.data.vip)
        {
            DataPort.tip.ViewSys(Language.Get(17027, new string[] { dataBase.vip.ToString() }));
            return;
        }
        if (dataBase.price > DataPort.user.data.spar)
        {
            // Confirming opens the Charge UI; the return after it stops the purchase either way.
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4),()=> {

                MainController.OpenUI("Charge");
                return;
            });
            return;
        }
        JsonData data = new JsonData();
        // An existing record sends its own snid; otherwise the config id is sent as the snid.
        if (dataUser != null)
        {
            data["snid"] = dataUser.snid;
        }
        else
        {
            data["snid"] = dataBase.id;
        }
        snum++;
        print("一元夺宝请求次数" + snum);
        SocketController.api("Activity_snatch.Buy", data, callback, true);

    }
    void callback(JsonData p)
    {
        bnum++;
        print("一元夺宝返回次数----" + bnum);
        if (p != null && p.Keys.Contains("user_activity_snatch"))
        {
            DataPort.tip.ViewSys(Language.Get(17));
        }
    }

    private void OnDestroy()
    {
        if (cell)
        {
            cell.Clear();
        }
        cell = null;
    }

}
