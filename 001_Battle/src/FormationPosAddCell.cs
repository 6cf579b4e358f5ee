/*
 * Draws one extra formation slot. When the player's level reaches openLv it shows the unlocked
 * text and the assigned pet's icon; otherwise it shows a red line with the required level. A click
 * passes the slot on only when the slot holds a pet.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class FormationPosAddCell : MonoBehaviour
{
    [SerializeField] Text txtInfo;
    [SerializeField] GameObject imgPos;

    [SerializeField] GameObject CommonCellSpr;

    CommonCell cell;

    FormationAddPosOBJ vo;
    public Action<FormationAddPosOBJ> callBack;
    public void setData(FormationAddPosOBJ _vo)
    {
        vo = _vo;
        if (cell == null)
        {
            cell = CommonCell.Create(CommonCellSpr.transform);
            cell.onPointerClick = OnClickCommonCell;
        }
        cell.gameObject.SetActive(vo.userPet != null);

        if (vo.openLv <= DataPort.user.data.lv)
        {
            txtInfo.text = Language.Get(46011);
            if (vo.userPet == null)
            {
                cell.gameObject.SetActive(false);
            }
            else
            {
                // The icon shows the pet with its level set to 0 and stars turned off.
                CommonCellData cellData = new CommonCellData(vo.userPet);
                cellData.lv = 0;
                cell.Data = cellData;
                cell.setStar(false);
            }
        }
        else
        {
            // An openLv of 30 with the player at 25 shows "30" followed by text 46012, in red.
            txtInfo.text = "<color=red>" + vo.openLv + Language.Get(46012) + "</color>";
        }
    }

    void OnClickCommonCell(CommonCell obj)
    {
        if (vo.userPet != null && callBack != null)
        {
            callBack(vo);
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
