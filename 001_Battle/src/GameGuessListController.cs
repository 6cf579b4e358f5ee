/*
 * Supplies GameGuessListCellVo rows to the list. Each updated cell receives the row at its index
 * as its Data.
 */
using UnityEngine;
using LitJson;

public class GameGuessListController : DataListController<GameGuessListCellVo>
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);

        GameGuessListCell tmp = cell.GetComponent<GameGuessListCell>();
        tmp.Data = dataList[i];
    }
}
