/*
 * Builds one row of a collapsible list of copy entries, which GetWayCellToCopy fills through its
 * table view. setData stores the entry and, when it is not null, updataUI works out two things
 * from the player's copy record: whether the copy is open and whether it has three stars. From
 * those it greys the row or the sweep button. The two click handlers use those results or re-read
 * the record before they route the player.
 */
using System;

using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GetWayCellToCopyBtn : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txt_name;

    [SerializeField]
    Button btn_Sweep;

    GetWayTo.GetWayToVo vo;

    /// <summary>
    /// Set by updataUI; it stays false until setData has been called with a non-null entry.
    /// </summary>
    bool isOpen;
    bool is3Star;
    /// <summary>
    /// Records that the row has been greyed, so a later refresh of a now-open copy knows to restore
    /// its colour.
    /// </summary>
    bool isGrey;

    //是否开启
    public bool getIsOpen { get { return vo != null && isOpen; } }

    //是否三星
    public bool getIs3Star { get { return is3Star; } }


    void Awake()
    {

    }



    public void setData(GetWayTo.GetWayToVo _vo)
    {
        vo = _vo;

        if (vo == null) { return; }

        updataUI();
    }

    private void updataUI()
    {
        txt_name.text = vo.name + "-" + (vo.copyType == Base_copy.TYPE_MAIN ? Language.Get(11034) : Language.Get(11035));
        User_copy user_copy = null;
        // Reads the player's record unless this is an elite copy and the elite function is still
        // locked; in that case the copy is treated as closed.
        if ((vo.copyType == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本)) == false)
        {
            user_copy = DataPort.copy.GetCopyBuyID(vo.copyID);
        }
        // Open means a record exists and its required level is at or below the player's level, for
        // example openLv 20 with player level 25.
        isOpen = user_copy != null && user_copy.baseData.openLv <= DataPort.user.data.lv;

        //设置有无三星
        if (isOpen)
        {
            is3Star = user_copy.starNum == 3;
            btn_Sweep.interactable = is3Star;
            // Rows can be refreshed with new data, so a row greyed while closed is restored here
            // once its copy opens.
            if (isGrey)
            {
                Func.SetGrey(this.gameObject, false, false, true);
            }
            Func.SetGrey(btn_Sweep.gameObject, !is3Star, true, true);
        }
        else
        {
            isGrey = true;
            btn_Sweep.interactable = false;
            Func.SetGrey(this.gameObject, true, true, true);
            Func.SetGrey(btn_Sweep.gameObject, true, true, true);
        }
    }

    /// <summary>
    /// 去 （设置进入的关卡）
    /// </summary>

    public void onClickTo()
    {
        //判断是否开启
        if (!isOpen)
        {
            DataPort.tip.ViewSys(Language.Get(11038), false);
            return;
        }

        DataPort.getWay.ToSys(vo);
    }

    /// <summary>
    /// 扫荡
    /// </summary>
    public void onClickSweep()
    {
        //判断是否三星
        User_copy user_copy = DataPort.copy.GetCopyBuyID(vo.copyID);
        // Reads the record again instead of using is3Star, so the check matches the current star
        // count.
        if (user_copy == null) { return; }
        if (user_copy.starNum < 3)
        {
            DataPort.tip.ViewSys(Language.Get(11039), false);
            return;
        }
        // Closes the GetWayTo view before it loads the Raids view in front, handing it the copy
        // record.
        MainController.CloseUIToView("GetWayTo");
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "Raids",
                ViewState.Show, user_copy);
    }
}
