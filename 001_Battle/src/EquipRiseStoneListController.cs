/*
 * List view for rise materials: each cell is bound to the dataList entry at its index, and Reload
 * calls SetTableView before the base reload so the table is set up again for the new data.
 */
using UnityEngine;

public class EquipRiseStoneListController : DataListController<EquipRiseStoneCellVo>
{

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnNewCell(RectTransform cell,int i)
    {
        base.OnNewCell(cell,i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        cell.GetComponent<EquipRiseStoneCell>().Data = dataList[i];
    }

    public override void Reload()
    {
        SetTableView();
        base.Reload();
    }
}
