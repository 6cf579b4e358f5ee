/*
 * Holds the friend heroes offered for a stage and shows them as a grid in which one entry is
 * selected. CopyFriendList_VO turns the JSON list into CellFriendVo items. The panel takes that
 * object from the pipeline key CopyFriendList in OnBeforeEnter, preselects the first entry, and
 * redraws after each selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopyFriendList_VO
{
    //全体可用英雄
    public List<CellFriendVo> listCellVo = new List<CellFriendVo>();
    //关卡
    public Vo_CellCopy copyVo;
    public LitJson.JsonData objList;
    public CopyFriendList_VO(Vo_CellCopy _copyVo, LitJson.JsonData _objList)
    {
        listCellVo.Clear();
        copyVo = _copyVo;
        objList = _objList;
        // A non-array objList leaves listCellVo empty; a null one fails at IsArray.
        if (objList.IsArray)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                listCellVo.Add(new CellFriendVo(objList[i]));
            }
        }
    }
}

public class Panel_CopyFriendList : GridDataListController<CellFriendVo>
{
    private CopyFriendList_VO Vo;

    protected override void Awake()
    {
        prefabCell.gameObject.SetActive(false);
        base.Awake();
    }
    void Start()
    {
        Reload();
    }
    public void OnBeforeEnter()
    {
        object _vo = UIViewPipeline.Get("CopyFriendList", false);
        // Without pipeline data, the previous dataList and selection are kept.
        if (_vo == null) return;
        Vo = _vo as CopyFriendList_VO;
        dataList = Vo.listCellVo;
        //初始化选中
        if (dataList.Count > 0)
            dataList[0].isSelect = true;
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        cell.gameObject.SetActive(true);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        Cell_CopyFriend _cell = cell.GetComponent<Cell_CopyFriend>();
        _cell.setData(dataList[i], eventSelect);
    }
    /// <summary>
    /// Clears isSelect on every entry other than _vo, whose own flag is left as it is, then Reload
    /// redraws all cells.
    /// </summary>
    private void eventSelect(CellFriendVo _vo)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isSelect)
            {
                if (dataList[i] != _vo)
                {
                    dataList[i].isSelect = false;
                }
            }
        }
        Reload();
    }

    public void OnBeforeOut()
    {

    }
    public void OnAfterEnter()
    {

    }
    private void updataUI()
    {
      
    }
   
    public void onClickClose()
    {
        Panel_ReadyFight.single.setHeroVisible(true);
        MainController.CloseUIToView("CopyFriendList");        
    }
    public void onClickFight()
    {
      
    }
}
