/*
 * Shows one tier of a cumulative recharge or spending activity, selected by isRech. updataUI
 * fetches the user's activity record for that type and sets the tier title and award list. It also
 * sets the progress bar and shows one of the claim button, the disabled button or the completed
 * mark. slideValue keeps the progress so that Start applies it as well. Clicking claim sends the
 * record id and the tier id, and the reply shows the awards.
 */
using GM;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

/// <summary>
/// 累计充值 ，累计消费
/// </summary>
public class ActivCellSum : MonoBehaviour
{
    [SerializeField]
    LanguageLabel txt_title; //10000钻石及以上
    [SerializeField]
    CellItemList viewAward;
    [SerializeField]
    UISliderController slide;//滑动条
    [SerializeField]
    Button btnEnter;
    [SerializeField]
    GameObject btnGetDisable;
    [SerializeField]
    LanguageLabel txt_btn;
    [SerializeField]
    GameObject completeImg;

    /// <summary> 本地数据 </summary>
    Base_activitySum dataBase;
    /// <summary> 服务器数据 </summary>
    User_activity dataUser;
    bool isRech;
    float slideValue;

    // Use this for initialization
    void Start()
    {
       // If setData ran before Start, this reapplies the stored progress; otherwise slideValue is
       // still 0.
       Func.SetGrey(btnGetDisable.gameObject, true);
       slide.fillAmount = slideValue;
    }

    public void setData(Base_activitySum _dataBase, bool _isRech)
    {
        isRech = _isRech;
        dataBase = _dataBase;
        updataUI();
    }

    void updataUI()
    {
        dataUser = DataPort.activity.GetDataBuyType(isRech);
        if (isRech)
        {
            txt_title.text = Language.Get(17028, new string[] { Func.Obj2StringNumber(dataBase.sum) });
        }
        else
        {
            txt_title.text = Language.Get(17029, new string[] { Func.Obj2StringNumber(dataBase.sum) });
        }
        viewAward.setData(dataBase.awards, ',', true, true);
        // With no user record there is zero progress, and only the disabled button is shown.
        if (dataUser == null)
        {
            slideValue = 0;
            txt_btn.text = Language.Get(5);
            completeImg.gameObject.SetActive(false);
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(true);
        }
        else
        {
            // Progress is clamped to 0..1. For example, 2500 of 10000 gives 0.25, and 15000 of
            // 10000 gives 1.
            float s = (float)dataUser.sum / (float)dataBase.sum;
            if (s > 1f)
            {
                s = 1;
            }
            else if (s < 0)
            {
                s = 0;
            }
            slideValue = s;
            // A claimed tier shows the completed mark and hides both buttons, whatever the sum.
            if (dataUser.isGet(dataBase.id)) //已领取过
            {
                completeImg.gameObject.SetActive(true);
                btnEnter.gameObject.SetActive(false);
                btnGetDisable.gameObject.SetActive(false);
            }
            else
            {
                completeImg.gameObject.SetActive(false);
                // Claiming opens once the sum reaches the tier. For example, 10000 against 10000
                // enables the claim button.
                if (dataUser.sum >= dataBase.sum)
                {
                    btnEnter.gameObject.SetActive(true);
                    btnGetDisable.gameObject.SetActive(false);
                }
                else
                {
                    btnEnter.gameObject.SetActive(false);
                    btnGetDisable.gameObject.SetActive(true);
                }
            }
        }

        viewAward.setData(dataBase.awards, ',', true, true);
        slide.fillAmount = slideValue;
    }

    public void OnClickBtn()
    {
        JsonData p = new JsonData();
        // The claim button is made visible only in the branch where dataUser was found.
        p["id"] = dataUser.id;
        p["otherid"] = dataBase.id;
        SocketController.api("Activity.getAwards", p, callback, true);
    }

    void callback(JsonData p)
    {
        if (p != null && p.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(p["addWards"].ToString());
        }
    }

}
