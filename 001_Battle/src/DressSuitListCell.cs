/*
 * Shows one dress in a list with its name, a DressComCell preview and one status panel. The panel
 * is chosen from ownership, equip state, VIP gating and the plan and pokedex flags. GetSuitActive
 * yields a code from 0 to 5 that indexes _status directly, so _status needs an entry for each
 * code. Button handlers either act through DressController and DressUpController or pass the dress
 * to callbacks set from outside. The equiped flag cached by UpdateUI decides whether the one-key
 * button dresses or undresses.
 */
using System;
using System.Collections.Generic;
using DB;
using M;
using M.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class DressSuitListCell : UIDataController<Base_dress>
{
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtPrice;
    [SerializeField]
    private TextMeshProUGUI txtVip;
    [SerializeField]
    private DressComCell[] dressComCells;
    [SerializeField]
    private GameObject[] _status;

    /// <summary>
    /// Last status code computed by UpdateUI.
    /// </summary>
    private int curretnStatus;

    /// <summary>
    /// Set only for codes 1 and 2; for other codes it keeps whatever value it had from an earlier
    /// refresh.
    /// </summary>
    private bool equiped;

    public Action<Base_dress> OnClickGoToCardDrawAct;
    public Action<Base_dress> OnClickGoToPlan;

    public override void UpdateUI()
    {
        base.UpdateUI();
        txtName.text = data.name;
        dressComCells[0].Data = data;

        curretnStatus = GetSuitActive();
        SetStatus(curretnStatus);

        switch (curretnStatus)
        {
            case 0:
                {
                    // Code 0 is only produced for unowned ordinary dresses with shopId > 0, so the
                    // price is looked up by that shop id.
                    Base_shop baseShop = DBManager.I.DBH.SelectFirstDB<Base_shop>(
                        "base_shop", "id=" + Data.shopId, string.Empty);

                    int num = 0;
                    num = baseShop.price;
                    txtPrice.text = Func.Obj2StringNumber(num, -1);
                }
                break;
            case 1:
                equiped = false;
                break;
            case 2:
                equiped = true;
                break;
            case 3:
                // Code 3 covers a VIP-gated dress that the user cannot use yet or has not bought.
                txtVip.text = GetVipInfo(Data.vip);
                break;
        }
    }

    string GetVipInfo(int vip)
    {
        string result = string.Empty;
        // A verify-type server with the shop GM switch closed gets language entry 29; every other
        // case gets entry 30013 with the dress's VIP level filled in.
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Verify && VersionInit.Instance.versionVo.shopGmOpenType == VersionEnum.ShopGMOpenType.Close)
        {
            result = Language.Get(29);
        }
        else
        {
            result = Language.Get(30013, new string[] { data.vip.ToString() });
        }
        return result;
    }

    /// <summary>
    /// 0-no,1-no equip, 2-equiped, 3-vip
    /// </summary>
    /// <returns></returns>
    private int GetSuitActive()
    {
        int result = 0;
        bool hasBuy = DataPort.dress.IsContainDressId(Data.id);
        bool equiped = DressUpController.Instance.IsDressEquiped(Data.id);
        User_dress ud = DataPort.dress.GetUserDressId(data.id);
        int vip = DataPort.user.GetUser().vip;

        // Data.vip of -1 or lower means the dress has no VIP gate.
        bool vipCantNotBuy = Data.vip > -1;
        bool isPokedex = Data.isPokedex == 1;
        bool isPlan = Data.isPlan == 1; 

        // Plan dresses give 1 or 2 when owned and 5 otherwise; pokedex dresses give 1 or 2 when
        // owned and 4 otherwise; plan is checked first.
        if (isPlan)
        {
            if (hasBuy)
            {
                if (equiped)
                {
                    result = 2;
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                result = 5;
            }
            
        }
        else if (isPokedex)
        {

            if (hasBuy)
            {
                if (equiped)
                {
                    result = 2;
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                result = 4;
            }
        }
        else
        {
            if (vipCantNotBuy)
            {
                // For example, Data.vip = 3 with a user VIP of 2 gives 3 even if the dress is
                // owned; with a user VIP of 3 an owned dress gives 1 or 2.
                if (vip >= Data.vip)
                {
                    if (hasBuy)
                    {
                        if (equiped)
                        {
                            result = 2;
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                    else
                    {
                        result = 3;
                    }
                }
                else
                {
                    result = 3;
                }
            }
            else
            {
                if (hasBuy)
                {
                    if (equiped)
                    {
                        result = 2;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    // An ordinary unowned dress with no shop entry falls into code 5.
                    if (Data.shopId > 0)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 5;
                    }
                }
            }
        }

        return result;

    }

    private void SetStatus(int value)
    {
        // Every panel is hidden first so exactly one stays active.
        foreach (GameObject go in _status)
        {
            go.SetActive(false);
        }
        _status[value].gameObject.SetActive(true);
    }

    public void OnClickOneKeyEquip()
    {
        bool hasBuy = DataPort.dress.IsContainDressId(Data.id);
        List<Base_dress> ls = null;
        // An unowned dress goes to DressController's handler; an owned one is toggled through
        // DressUpController as a one-item list.
        if (!hasBuy)
        {
            Base_dress dress = Data;
            DressController.Instance.OnClickDressBase(dress);
        }
        else
        {
            if (equiped)
            {
                ls = new List<Base_dress>();
                ls.Add(Data);
                DressUpController.Instance.OnClickOneKeyUndressSuit(ls);
            }
            else
            {
                if (!equiped)
                {
                    ls = new List<Base_dress>();
                    ls.Add(Data);
                    DressUpController.Instance.OnClickOneKeyDressSuit(ls);
                }
            }
        }
        // The same step key is sent by DressUpController.OnClickBtnReset.
        WeakTip.NextStep("XXOOa", false);
    }

    public void OnClickBtnGoToPlan()
    {
        if (OnClickGoToPlan != null)
        {
            OnClickGoToPlan(Data);
        }
    }

    public void OnClickGoToCardDraw()
    {
        if (OnClickGoToCardDrawAct != null)
        {
            OnClickGoToCardDrawAct(Data);
        }
    }

    /// <summary>
    /// Callbacks are cleared so the destroyed cell no longer holds the handlers assigned to it.
    /// </summary>
    void OnDestroy()
    {
        OnClickGoToCardDrawAct = null;
        OnClickGoToPlan = null;
    }
}
