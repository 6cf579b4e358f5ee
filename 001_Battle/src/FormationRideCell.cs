/*
 * Draws one ride with its name, its level against the maximum, its icon and its property bonuses.
 * It shows either the up or the down button, as Formation.instance.isShowDown decides. The buttons
 * report the ride's Base_ride with true for up and false for down.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FormationRideCell : MonoBehaviour
{
    [SerializeField] Transform icoCont;
    [SerializeField] Text txt_lv;
    [SerializeField] Text txt_name;
    [SerializeField] Text txt_pro;
    [SerializeField] Button btnDownRide;
    [SerializeField] Button btnUpRide;

    User_ride vo;

    CommonCell cell;

    public Action<Base_ride, bool> callBack;

    public void setData(User_ride _vo)
    {
        vo = _vo;
        updataUI();
    }

    void updataUI()
    {
        if (vo == null)
        {
            return;
        }

        txt_name.text = vo.BaseRide.name;
        // Level 3 of a maximum 10 shows the label text followed by "3/10".
        txt_lv.text = Language.Get(36006) + vo.lv + "/" + vo.BaseRide.lvMax;
        CommonCellData ccd = new CommonCellData(vo);
        if (cell == null)
        {
            cell = CommonCell.Create(icoCont);
        }
        // The count is set to 0 before the data is assigned to the icon.
        ccd.num = 0;
        cell.Data = ccd;
        // Both buttons are hidden first, so exactly one is visible after the check.
        btnDownRide.gameObject.SetActive(false);
        btnUpRide.gameObject.SetActive(false);
        if (Formation.instance.isShowDown(vo))
        {
            btnDownRide.gameObject.SetActive(true);
        }
        else
        {
            btnUpRide.gameObject.SetActive(true);
        }
        Property property = new Property();
        // Bonuses are parsed from the ride's propertyUp JSON and formatted with a two-space
        // separator argument.
        property.InitValueFromJson(vo.BaseRide.propertyUp);
        txt_pro.text = property.ToStringArray().ToString("  ");
    }

    public void OnClickUpRide()
    {
        if (callBack != null)
        {
            callBack(vo.BaseRide, true);
        }
    }

    public void OnClickDownRide()
    {
        if (callBack != null)
        {
            callBack(vo.BaseRide, false);
        }
    }

    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        callBack = null;
    }
}
