/*
 * Lists KOBReadyStageData entries passed in by the caller: SetContent keeps the list and a status
 * value and reloads, and each row cell gets its entry by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KOBReadyStage : DataListController<KOBReadyStageData>
{
    [SerializeField]
    private Button btnComfirm;
    [SerializeField]
    private LanguageLabel txtBtnName;
    [SerializeField]
    private LanguageLabel txtTime;

    private List<KOBReadyStageData> listData;
    private int status;

    public void SetContent(List<KOBReadyStageData> _listData, int _status)
    {
        listData = _listData;
        status = _status;

        dataList = listData;
        this.Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBReadyStageCell item = cell.GetComponent<KOBReadyStageCell>();
        item.SetContent(dataList[i]);
    }

    public void OnClickComfirm()
    {
    }
}
