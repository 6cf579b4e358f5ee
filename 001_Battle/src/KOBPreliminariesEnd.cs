/*
 * Fills the end-of-preliminaries screen: up to serversMax server slots with name and damage, and a
 * marker on the server with the highest damage. It also sets a message for an empty ranking, the
 * first-place award text, and the ranking list from KOBQualifyingResultData.listRecord.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KOBPreliminariesEnd : DataListController<FSRecordVo>
{
    [SerializeField]
    private LanguageLabel[] txtName;
    [SerializeField]
    private LanguageLabel[] txtAllHurt;
    [SerializeField]
    private LanguageLabel txtSpar;
    [SerializeField]
    private LanguageLabel txtInfo;

    [SerializeField]
    private GameObject[] objServers;
    [SerializeField]
    private GameObject[] objTipSprite;
    [SerializeField]
    private GameObject objTip;

    /// <summary>
    /// Number of server slots; objServers, txtName, txtAllHurt and objTipSprite need at least this
    /// many entries.
    /// </summary>
    private int serversMax = 4;
    private List<FSRecordVo> listData = new List<FSRecordVo>();

    public void SetContent()
    {
        listData = DataPort.kingOfBattle.KOBQualifyingResultData.listRecord;

        List<FSServerVo> fsServerVo = DataPort.kingOfBattle.KOBQualifyingResultData.fsServerVo;
        int len = fsServerVo.Count;
        float hurt = 0;

        // Slots past the server count are hidden, and servers past the fourth are not shown.
        for (int i = 0; i < serversMax; i++)
        {
            if (i < len)
            {
                objServers[i].SetActive(true);
                txtName[i].text = fsServerVo[i].name;
                txtAllHurt[i].text = Func.NumAddUintComm(fsServerVo[i].hurt);

                // The marker goes to slot 0 first, then moves to any later server with strictly
                // greater damage, so ties keep the earlier one; e.g. 30, 50, 50 leaves it on slot
                // 1.
                if (i == 0)
                {
                    objTip.transform.SetParent(objTipSprite[i].transform, false);
                    hurt = fsServerVo[i].hurt;
                }
                else if (hurt < fsServerVo[i].hurt)
                {
                    objTip.transform.SetParent(objTipSprite[i].transform, false);
                    hurt = fsServerVo[i].hurt;
                }
            }
            else
            {
                objServers[i].SetActive(false);
            }
        }

        // The marker is hidden when there are no servers or the highest damage is 0 or less.
        objTip.SetActive(hurt > 0);

        // An empty ranking shows a fixed message in place of rows.
        if (listData.Count <= 0)
            txtInfo.text = Language.Get(54061);
        else
            txtInfo.text = string.Empty;

        txtSpar.text = DataPort.kingOfBattle.KOBQualifyingResultData.firstAwards;

        dataList = listData;
        this.Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBPreliminariesEndCell item = cell.GetComponent<KOBPreliminariesEndCell>();
        item.SetContent(dataList[i]);
    }
}
