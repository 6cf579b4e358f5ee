/*
 * Shows a role's equipment as one CommonCell per fixed slot and tracks which slot is selected.
 * UpdateUI fills each slot from the equip list, then reapplies the current selection and refreshes
 * the red markers. A click on a cell, or a call to SetCurPosition, moves the fx_circle ring to
 * that slot and stores the matching equip. onClickEquipCell reports the pick to the owner. Cells
 * are rebuilt hidden before each show and released on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipDataListController : UIViewController<List<User_equip>>
{
    /// <summary>
    /// 签名
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public delegate List<int> SetRedData(List<User_equip> list);

    public SetRedData DelegateRedMessage;

    [SerializeField]
    private Transform[] equipsTrans;

    //背景图
    [SerializeField]
    private Image[] ImageBg;
    //背景图标
    [SerializeField]
    private Image[] ImageBgIcon;

    [SerializeField]
    GameObject[] redNode;


    [SerializeField]
    GameObject fx_circle;

    List<CommonCell> commonCells;

    public Action<User_equip> onClickEquipCell;
    /// <summary>当前装备</summary>
    private User_equip curEquip;
    /// <summary>当前装备位置</summary>
    public int curPosition = -1;
    private bool isOpen = true;
    /// <summary>
    /// Creates one hidden cell per slot transform. A cell is shown only once an equip fills its
    /// slot.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        commonCells = new List<CommonCell>();
        for (int i = 0; i < equipsTrans.Length; i++)
        {
            CommonCell item = CommonCell.Create(equipsTrans[i]);
            item.gameObject.SetActive(false);
            commonCells.Add(item);
        }
        Func.SetGameObjectLayer(fx_circle, 5);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateRoleEquipList();
        UpdateRedMessage();
    }

    private void UpdateRedMessage()
    {
        // Every marker is hidden first, so a slot no longer returned by the delegate does not stay
        // lit.
        foreach (GameObject item in redNode)
        {
            item.SetActive(false);
        }
        if (DelegateRedMessage != null)
        {
            List<int> list = DelegateRedMessage(Data);
            foreach (int item in list)
            {
                redNode[item].SetActive(true);
            }
        }
    }

    public void SetCurPosition(int value)
    {
        // Slot indices start at 0 and equip types start at 1, so position 2 looks for the equip
        // whose type is 3. curEquip becomes null when no equip matches.
        curEquip = Data.Find(d => d.BaseEquip.type == value + 1);
        if (value == -1)
        {
            fx_circle.SetActive(false);
        }
        else
        {
            //引导
            this.Invoke("weakTipTo", 0.1f);
            fx_circle.SetActive(true);
            fx_circle.GetComponent<RectTransform>().position = equipsTrans[value].position;
        }
        curPosition = value;
    }

    private void weakTipTo()
    {
        WeakTip.onClickBtnNext(curEquip, "equipSelect");
    }

    private void UpdateRoleEquipList()
    {
        // Each equip goes into the cell at its type minus 1. Two equips of the same type would
        // share one cell, and the last one wins. Slots with no equip keep their hidden cell.
        List<User_equip> list = Data;
        foreach (User_equip item in list)
        {
            Base_equip bs = item.BaseEquip;
            CommonCell cell = commonCells[bs.type - 1];
            cell.gameObject.SetActive(true);
            cell.Data = new CommonCellData(item);
            cell.onPointerClick = OnClickSelectOtherEquip;
        }
        // Reapplies the stored selection so that curEquip comes from the new Data rather than the
        // previous list.
        SetCurPosition(curPosition);
    }

    public User_equip CurUserEquip()
    {
        return curEquip;
    }

    /// <summary>
    /// 点击切换装备
    /// </summary>
    /// <param name="cell"></param>
    private void OnClickSelectOtherEquip(CommonCell cell)
    {
        User_equip ue = cell.Data.originData as User_equip;
        // A cell without a User_equip clears the selection to -1, which hides the ring.
        curPosition = ue == null ? -1 : ue.BaseEquip.type - 1;
        curEquip = ue;
        SetCurPosition(curPosition);
        if (onClickEquipCell != null)
        {
            onClickEquipCell(ue);
        }

    }

    protected override void OnBeforeShow()
    {
        // Releases the cells before each show and creates a fresh hidden cell per slot.
        clearCommonCells();
        for (int i = 0; i < equipsTrans.Length; i++)
        {
            CommonCell item = CommonCell.Create(equipsTrans[i]);
            item.gameObject.SetActive(false);
            commonCells.Add(item);
        }
        base.OnBeforeShow();
    }

    private void clearCommonCells()
    {
        if (commonCells != null)
        {
            foreach (CommonCell cell in commonCells)
            {
                cell.Clear();
            }
            commonCells.Clear();
        }
    }

    private void OnDestroy()
    {
        // Stops a pending weakTipTo so it cannot run after the object is destroyed.
        CancelInvoke();
        clearCommonCells();
        commonCells = null;
        onClickEquipCell = null;
        DelegateRedMessage = null;

    }

    /// <summary>
    /// 获得装备tran
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, Vector3> GetListEquipTrans()
    {
        Dictionary<int, Vector3> DicTranList = new Dictionary<int, Vector3>();
        // Fixed at six slots keyed 1 to 6, the same numbering as equip types, so equipsTrans needs
        // at least six entries.
        for (int i = 0; i < 6; i++)
        {
            DicTranList.Add(i + 1, equipsTrans[i].transform.position);
        }
        return DicTranList;
    }
}
