/*
 * Shows one row of a level-rush reward list. setData hides every action widget, then reveals one
 * by status: the claim button for 0, the spar repick button with its cost for 1, the claimed image
 * for 2, or a greyed, disabled claim button otherwise. Both request methods send the row index as
 * the id. Their replies go first to the owner's callBack, then show the award stored on the row.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

/// <summary>
/// 冲级送
/// </summary>
public class ActivityCellAction : MonoBehaviour {

    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private Text actionNum;

    [SerializeField]
    private Button BtnGetPrize;

    [SerializeField]
    private Button BtnRepickPrizeSpar;

    [SerializeField]
    private Image getPrizeImg;
    [SerializeField]
    private LanguageLabel repickSparTxt;

    /// <summary>
    /// Set by the owner, it receives the raw reply before the award list is shown.
    /// </summary>
    public Action<JsonData> callBack;

    private UserActionGet userActivityAction;
    private int index;
    public void setData(UserActionGet _userActivityAction,int _index)
    {
        userActivityAction = _userActivityAction;
        index = _index;

        titleTxt.text = userActivityAction.titleStr;
        actionNum.text = "X" + userActivityAction.actionNum.ToString();
        // Hiding everything first keeps a reused row from showing widgets left over from an
        // earlier status.
        BtnGetPrize.gameObject.SetActive(false);
        BtnRepickPrizeSpar.gameObject.SetActive(false);
        getPrizeImg.gameObject.SetActive(false);

        if (userActivityAction.status == 0)
        {
            BtnGetPrize.gameObject.SetActive(true);
        }
        else if (userActivityAction.status == 1)
        {
            BtnRepickPrizeSpar.gameObject.SetActive(true);
            repickSparTxt.text = userActivityAction.repickSpar + Language.Get(17030);
        }
        else if (userActivityAction.status == 2)
        {
            getPrizeImg.gameObject.SetActive(true);
        }
        else
        {
            BtnGetPrize.interactable = false;
            Func.SetGrey(BtnGetPrize.gameObject, true);
            BtnGetPrize.gameObject.SetActive(true);
        }
    }

    //正常获取奖励
    public void getAction()
    {
        JsonData data = new JsonData();
        data["id"] = index;
        SocketController.api("Activity.getActionAwards", data, getActionCallBack, false);
    }
    private void getActionCallBack(JsonData obj)
    {
        if (callBack != null)
        {
            callBack(obj);
        }
        // The awards shown come from the row's record, not from the reply.
        DataPort.tip.ViewAwardList(userActivityAction.award);
    }

    //重新领取奖励
    public void getRepickAction()
    {
        // The confirm text names the spar cost and the count, and the repick request is sent only
        // after confirming.
        DataPort.tip.ViewAnswer(Language.Get(17031, new string[] { userActivityAction.repickSpar.ToString(), userActivityAction.actionNum.ToString() }),()=>
        {
            JsonData data = new JsonData();
            data["id"] = index;
            SocketController.api("Activity.repick",data,getRepickActionCallBack, false);
        });
    }
    private void getRepickActionCallBack(JsonData obj)
    {
        if (callBack != null)
        {
            callBack(obj);
        }
        DataPort.tip.ViewAwardList(userActivityAction.award);

    }
}
