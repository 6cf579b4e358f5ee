/*
 * One row of the daily VIP reward list. It shows a level number and one CommonCell for each award
 * entry. Its receive button appears only on the row for the player's current VIP level, and clicks
 * on it are reported to a callback.
 */
using DB;
using GM;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
public class VipDailyCellView : MonoBehaviour {
    [SerializeField]
    private Text vipLvText;
    [SerializeField]
    private RectTransform prizesParent;
    [SerializeField]
    private Button receiveBtn;



    private Action<VipDailyCellView> cb;


    /// <summary>
    /// Each call adds new prize cells under prizesParent. VipDailyView creates a fresh instance for
    /// every row, so each instance is filled once. The awards string is split on ','.
    /// </summary>
    public void ShowCell(int vipLv, string awards, Action<VipDailyCellView> cb)
    {
        this.cb = cb;
        receiveBtn.gameObject.SetActive(false);
        vipLvText.text = vipLv.ToString();
        string[] awardArray = awards.ToArray(',', true , true);
        for (int i = 0; i < awardArray.Length; i++)
        {
            CommonCell cell = CommonCell.Create(prizesParent);
            cell.Data = new CommonCellData(awardArray[i]);
            cell.SetBorder(100);
        }
        if (vipLv == DataPort.vip.VipLv())
        {
            receiveBtn.gameObject.SetActive(true);
            ShowReceiveButton(DataPort.vip.userVipPower.dailyGet);
        }
    }
    public void ClickReceiveButton()
    {
        if(cb != null)
        {
            cb(this);
        }

    }
    /// <summary>
    /// isGet true disables the button and its Image, hides the child "Image0" and shows "Image1";
    /// isGet false does the reverse.
    /// </summary>
    public void ShowReceiveButton(bool isGet = true)
    {

        receiveBtn.GetComponent<Button>().enabled = !isGet;
        receiveBtn.GetComponent<Image>().enabled = !isGet;
        Transform receivedImg = receiveBtn.transform.Find("Image0");
        Transform unreceivedImg = receiveBtn.transform.Find("Image1");
        receivedImg.gameObject.SetActive(!isGet);
        unreceivedImg.gameObject.SetActive(isGet);
    }
}
