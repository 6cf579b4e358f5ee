/*
 * Shows one day of a bank activity. setData titles the row as index + 1, shows the earnings, and
 * sets the claim button state from the status. getSpar sends the day index with type 1. The reply
 * goes to callBack, and the award list is shown if the reply contains awards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 活动银行
/// </summary>
public class ActivityCellBank : MonoBehaviour {

    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private Text earningsTxt;

    [SerializeField]
    private Image getPrizeImg;

    [SerializeField]
    private Button BtnGetPrize;


    public Action<JsonData> callBack;

    private int index;
    private UserActivityBank userActivityBank;
    public void setData(UserActivityBank _userActivityBank, int _index)
    {
        userActivityBank = _userActivityBank;
        index = _index;
        // The title shows index + 1, so index 0 appears as day 1 while requests send index itself.
        titleTxt.text = Language.Get(17032, new string[] { (index+1).ToString() });
        // A positive fixed award is shown as is; otherwise earnings are percent times deposit, for
        // example 0.1 × 5000 = 500.
        float award = userActivityBank.award > 0 ? userActivityBank.award : userActivityBank.earningsPercent * userActivityBank.deposit;
        earningsTxt.text = Language.Get(17033, new string[] { Func.Obj2StringNumber(award) });

        BtnGetPrize.gameObject.SetActive(true);
        getPrizeImg.gameObject.SetActive(false);
        // Status 0 greys the button, 1 activates it, and 2 swaps it for the claimed image; other
        // statuses leave the button visible with its earlier interactable state.
        if (userActivityBank.status == 0)
        {
            BtnGetPrize.interactable = false;
            Func.SetGrey(BtnGetPrize.gameObject, true);
        }
        else if (userActivityBank.status == 1)
        {
            BtnGetPrize.interactable = true;
            Func.SetGrey(BtnGetPrize.gameObject, false);
        }
        else if (userActivityBank.status == 2)
        {
            BtnGetPrize.gameObject.SetActive(false);
            getPrizeImg.gameObject.SetActive(true);
        }

    }

    public void getSpar()
    {
        JsonData data = new JsonData();
        data["day"] = index;
        data["type"] = 1;  //1钻石 2积分
        SocketController.api("Activity_bank.GetAward", data, getSparCallBack, false);
    }
    private void getSparCallBack(JsonData obj)
    {
        if (callBack != null)
        {
            callBack(obj);
        }
        // The reply is cast to IDictionary to test for the "addWards" key.
        if (((IDictionary)obj).Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
        
        
    }

}
