/*
 * Shows the player's gems in a grid, wrapping each one in a shared item cell, and passes cell
 * clicks and a "go get stones" action to whoever assigns the public delegates. SetData switches
 * between the grid and an empty-state text and button. OnUpdateCell fills each recycled row, lets
 * an optional hook adjust it, then rebinds click handling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class EquipStoneBagCellVo {
    public bool IsRedNode;
    public CommonCellData cellData;
}

/// <summary>
/// 石头
/// </summary>
public class EquipStoneBagCell : MonoBehaviour
{
    public CommonCell commonCell;
    [SerializeField]
    Transform cellTrans;
    [SerializeField]
    public GameObject red;
    EquipStoneBagCellVo data;

    /// <summary>
    /// Creates the inner cell on first use and afterwards only swaps its data, so a reused row
    /// keeps a single child; it also shows the red mark from the vo.
    /// </summary>
    public void SetData(EquipStoneBagCellVo vo){
        if(commonCell == null){
            commonCell = CommonCell.Create(cellTrans, vo.cellData);
        }else{
            commonCell.Data = vo.cellData;
        }
        red.SetActive(vo.IsRedNode);
    }

    /// <summary>
    /// Same create-or-reuse step as SetData, but the red mark is left untouched.
    /// </summary>
    public void setData(CommonCellData _data)
    {
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(cellTrans, _data);
        }
        else
        {
            commonCell.Data = _data;
        }
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
        data = null;
    }

    public CommonCell CommomCell
    {
        get
        {
            return commonCell;
        }
    }

}

public class EquipStoneBagController : GridDataListController<User_gem> 
{
    /// <summary>
    /// 石头Cell事件
    /// </summary>
    public System.Action<EquipStoneBagCell> OnCellUpdate;

    public System.Action<CommonCell> onClickCell; 

    public System.Action OnClickGotoStone;

    [SerializeField]
    protected TextMeshProUGUI TxtNonStone;

    [SerializeField]
    protected Button btnNonStone;

    [SerializeField]
    protected Button btnOneKeyCom;

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        EquipStoneBagCell bagCell = cell.GetComponent<EquipStoneBagCell>();
        // Wraps the gem at row i. setData must run first because on a fresh row it is what creates
        // the CommomCell used below.
        bagCell.setData( new CommonCellData(dataList[i]));
        if(OnCellUpdate != null){
            OnCellUpdate(bagCell);
        }
        // Assigned on every update, so clicks always route through onClickCell for the row's
        // current gem.
        bagCell.CommomCell.onPointerClick = OnCellPointerClick;
    }



    void OnCellPointerClick(CommonCell obj)
    {
        if(onClickCell != null){
            onClickCell(obj);
        }
    }

    public virtual void SetData(List<User_gem> list)
    {
        // An empty list hides the grid but leaves dataList and the table as they were, and shows
        // the empty text and its button instead.
        if (list.Count == 0)
        {
            tbView.gameObject.SetActive(false);

            TxtNonStone.gameObject.SetActive(true);
            btnNonStone.gameObject.SetActive(true);
            btnOneKeyCom.gameObject.SetActive(false);
        }
        else
        {
            TxtNonStone.gameObject.SetActive(false);
            btnNonStone.gameObject.SetActive(false);

            tbView.gameObject.SetActive(true);
            btnOneKeyCom.gameObject.SetActive(true);
            dataList = list;
            Reload();
        }



        //是否开启石头合成：0-开启合成 1-直接掉落高级石头
        if (VersionInit.Instance.versionVo.stoneOpenType == VersionEnum.StoneOpenType.直接掉落高级材料)
        {
            // This check runs after both branches, so in the direct-drop mode the one-key compose
            // button stays hidden even when the bag has gems.
            btnOneKeyCom.gameObject.SetActive(false);
        }

    }

    public void OnClickOpenStoneUI()
    {
        if( OnClickGotoStone != null)
        {
            OnClickGotoStone();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        OnCellUpdate = null;
        onClickCell = null;
        OnClickGotoStone = null;
    }

}
