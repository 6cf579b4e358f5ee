/*
 * Lets the player browse VIP levels one at a time, showing each level's header and perk text, its
 * prizes in a scrolling list, and a claim button. ShowVipUI picks the starting level.
 * UpdateVipInfoList and UpdateInfo draw the text and arrows, and ShowPrizes loads the level's
 * awards and sets the claim button from the user's isGet array. The arrows move nowVipLv between 1
 * and VipLvMax. Claiming sends nowAwardLv to the server, and the callback shows the awards and
 * redraws through ShowVipUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using GM;
using System;
using DB;

public class VipView : DataListController<CommonCellData>
{

    [SerializeField]
    Text vipInfoText;
    [SerializeField]
    Button m_LeftButton;
    [SerializeField]
    Button m_RightButton;

    [SerializeField]
    Transform itemCell;
    [SerializeField]
    GameObject m_ReceiveButton;
    [SerializeField]
    GameObject m_HasReceiveButton;
    [SerializeField]
    Text m_VipLvPowerText;

    /// <summary>
    /// Level currently shown in the browser; the arrows keep it between 1 and VipLvMax.
    /// </summary>
    int nowVipLv;

    bool isClick;


    /// <summary>
    /// Base row for level 0, passed to Func.VipInfo as the comparison row for every level shown.
    /// </summary>
    Base_vip bVip;
    /// <summary>
    /// Level whose prizes are on screen; it is sent as pIndex when claiming.
    /// </summary>
    int nowAwardLv = 1;

    Transform thisT;
    protected override void Awake()
    {
        base.Awake();
        thisT = transform;

        bVip = DataPort.vip.SelectFirstBase(0);
           
    }
    /// <summary>
    /// setCreate must come before setData so that the cell's CommonCell exists.
    /// </summary>
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        VipAwardCell awardCell = cell.GetComponent<VipAwardCell>();
        awardCell.setCreate();
        awardCell.setData(dataList[i]);
    }
    /// <summary>
    /// Shows the level after vipLv unless vipLv is already VipLvMax: vipLv 3 shows 4, while vipLv
    /// equal to VipLvMax shows itself.
    /// </summary>
    private void UpdateVipInfoList(int vipLv)
    {
        #region 刷新列表
        int _nowVipLv = 0;
        if (vipLv < DataPort.vip.VipLvMax)
        {
            _nowVipLv = vipLv + 1;
        }
        else
        {
            _nowVipLv = vipLv;
        }
        nowVipLv = _nowVipLv;
        UpdateInfo(_nowVipLv);
        #endregion

        #region 刷新左箭头右箭头

        ShowButton(m_LeftButton, true); ShowButton(m_RightButton, true);
        Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);

        // Both arrows are reset to active first; then the left arrow is disabled at level 1 or
        // below and the right arrow at VipLvMax.
        if (_nowVipLv <= 1)
        {
            ShowButton(m_LeftButton,false);
            Func.SetGrey(m_LeftButton.gameObject, true, true, true);
        }
        if (_nowVipLv >= DataPort.vip.VipLvMax)
        {
            ShowButton(m_RightButton, false);
            Func.SetGrey(m_RightButton.gameObject, true, true, true);
        }

        #endregion  
    }

    private void UpdateInfo(int lv)
    {
        #region 更新VIP信息

        Base_vip_power baseVip = DBManager.I.DBH.SelectFirstDB<Base_vip_power>("base_vip_power",
                                                                     "lv = " + lv, string.Empty);
        // This local hides the field; this.bVip below still refers to the level-0 row.
        Base_vip bVip = DataPort.vip.SelectFirstBase(lv);
        string s = string.Empty;
        // The header uses text 317 with gm_lv when the row has one, and otherwise text 41003 with
        // the raw level.
        if (bVip.gm_lv > 0)
        {
            s = Language.Get(317, new string[] { bVip.gm_lv.ToString() });
        }
        else
        {
            s = Language.Get(41003, new string[] { lv.ToString() });
        }

        m_VipLvPowerText.text = s;
        // Without a base_vip_power row, the perk text keeps whatever it showed before.
        if (baseVip == null)
        {
            return;
        }
        Base_vip baseVipNew = DataPort.vip.SelectFirstBase(lv);
        vipInfoText.text = Func.VipInfo(baseVipNew, this.bVip);
        #endregion
    }

    private void ShowPrizes(int lv)
    {
        gameObject.SetActive(true);
        nowAwardLv = lv;
        m_HasReceiveButton.SetActive(false);
        m_ReceiveButton.SetActive(true);
        // A level of 0 or less shows the level 1 prizes with the claim button disabled and greyed.
        if (lv <= 0)//显示完了所有的Vip信息，lv+1为之前Vip的信息
        {
            Base_vip_power baseVip = DBManager.I.DBH.SelectFirstDB<Base_vip_power>("base_vip_power",
                                     "lv = " + (lv + 1), string.Empty);
            ShowAllPrizeCell(baseVip.award);//默认显示第一个
            ShowButton(m_ReceiveButton.GetComponent<Button>(), false);
            Func.SetGrey(m_ReceiveButton.gameObject, true, true, true);
            return;
        }
        // isGet holds one "0" or "1" flag per level, with level 1 at index 0. For a level past its
        // length, neither the list nor the button's interactable state changes, and the claim
        // button stays visible.
        string[] isGetList = DataPort.vip.userVipPower.isGet;
        if (lv <= isGetList.Length)
        {
            Base_vip_power basePower = DBManager.I.DBH.SelectFirstDB<Base_vip_power>("base_vip_power",
                                       "lv = " + lv, string.Empty);
            ShowAllPrizeCell(basePower.award);

            // A "1" flag shows the already-claimed object in place of the claim button.
            if (isGetList[lv - 1].Equals("1"))
            {
                m_HasReceiveButton.SetActive(true);
                m_ReceiveButton.SetActive(false);
            }
            else
            {
                // A level above the player's current VIP level is shown but cannot be claimed;
                // otherwise the claim button is enabled.
                if (basePower.lv > DataPort.vip.VipLv())
                {
                    m_HasReceiveButton.SetActive(false);
                    m_ReceiveButton.SetActive(true);
                    ShowButton(m_ReceiveButton.GetComponent<Button>(), false);
                    Func.SetGrey(m_ReceiveButton.gameObject, true, true, true);
                }
                else
                {
                    ShowButton(m_ReceiveButton.GetComponent<Button>(), true);
                    Func.SetGrey(m_ReceiveButton.gameObject, false, true, true);
                }
            }
        }
    }
    private void ShowAllPrizeCell(string awards)
    {
        string[] awardsArray = awards.ToArray(',', true, true);
        List<CommonCellData> tempDatalist = new List<CommonCellData>();
        for (int i = 0; i < awardsArray.Length; i++)
        {
            tempDatalist.Add(new CommonCellData(awardsArray[i]));
        }
        dataList = tempDatalist;
        // Replacing dataList and reloading redraws the list through OnUpdateCell.
        ReloadToTopWithAnimation();
    }
    public void LeftButton()
    {
        isClick = false;
        ShowButton(m_LeftButton, true); ShowButton(m_RightButton, true);
         Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);
        // Steps down one level, refreshes text and prizes, then greys the left arrow once level 1
        // is reached.
        if (nowVipLv > 1)
        {
            nowVipLv--;
            UpdateInfo(nowVipLv);
            ShowPrizes(nowVipLv);
        }
        if (nowVipLv <= 1)
        {
            ShowButton(m_LeftButton, false);
            Func.SetGrey(m_LeftButton.gameObject, true, true, true);
        }
    }

    public void ShowVipUI(int selectVip = -1)
    {
        gameObject.SetActive(true);
        int vipLv = 0;
        bool hasCanGet = false;
        string[] isGetList = DataPort.vip.userVipPower.isGet;
        // Picks the first unclaimed index i that is not above the player's level. With isGet
        // ["1","0","0"] and level 2, i is 1. Because prizes are shown for vipLv + 1, the browser
        // opens on level 2, whose flag is isGet[1].
        for (int i = 0; i < isGetList.Length; i++)
        {
            if (DataPort.vip.VipLv() >= i && isGetList[i].Equals("0"))//可领
            {
                vipLv = i;
                hasCanGet = true;
                break;
            }
        }
        if (!hasCanGet)
        {
            vipLv = DataPort.vip.VipLv();
        }
        // An explicit selectVip overrides both choices above.
        if (selectVip != -1)
        {
            vipLv = selectVip;
        }
        UpdateVipInfoList(vipLv);
        if (vipLv < DataPort.vip.VipLvMax)
        {
            ShowPrizes(vipLv + 1);
        }
        else
        {
            ShowPrizes(vipLv);
        }
    }

    public void RightButton()
    {
        isClick = false;
        ShowButton(m_LeftButton, true); ShowButton(m_RightButton, true);
        Func.SetGrey(m_LeftButton.gameObject, false, true, true);
        Func.SetGrey(m_RightButton.gameObject, false, true, true);
        // Mirror of LeftButton, bounded by VipLvMax.
        if (nowVipLv < DataPort.vip.VipLvMax)
        {
            nowVipLv++;
            UpdateInfo(nowVipLv);
            ShowPrizes(nowVipLv);
        }
        if (nowVipLv >= DataPort.vip.VipLvMax)
        {
            ShowButton(m_RightButton, false);
            Func.SetGrey(m_RightButton.gameObject, true, true, true);
        }
    }
    public void ReceiveButton()
    {
        JsonData data = new JsonData();
        data["pIndex"] = nowAwardLv;
        SocketController.api("Vip.GetVipPrize", data, ReceivePrizeCB);
    }
    private void ShowButton(Button target, bool isAct)
    {
        if (target == null)
        {
            return;
        }
        if (isAct)
        {
            target.interactable = true;
        }
        else
        {
            target.interactable = false;
        }
    }
    /// <summary>
    /// After showing any returned awards, ShowVipUI works out the starting level again from isGet
    /// as it then stands.
    /// </summary>
    private void ReceivePrizeCB(JsonData json)
    {
        if (json.Keys.Contains("addWards"))
        {
            string awards = json["addWards"].ToString();
            DataPort.tip.ViewAwardList(awards);
        }
        ShowVipUI();
    }
}
