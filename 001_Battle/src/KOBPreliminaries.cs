/*
 * Fills the preliminaries screen from DataPort.kingOfBattle: the player's rank, the fight button
 * state, a damage line per team with their total, and a ranking list of FSRecordVo rows. The
 * Enroll value drives both the button and the damage text. OnClickFight opens the KOBFormationInfo
 * view with type 1, and only when Enroll is 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KOBPreliminaries : DataListController<FSRecordVo>
{
    [SerializeField]
    private TextMeshProUGUI txtRankNum;
    [SerializeField]
    private TextMeshProUGUI txtHurtNum;
    [SerializeField]
    private LanguageLabel[] txtTeam;
    [SerializeField]
    private LanguageLabel[] txtFight;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private TextMeshProUGUI txtBtnFight;

    private List<FSRecordVo> listData = new List<FSRecordVo>();

    public void SetContent()
    {
        listData = DataPort.kingOfBattle.KOBQualifyingData.listRecord;

        // A myRecord of -1 shows a fixed text instead of a number.
        txtRankNum.text = DataPort.kingOfBattle.KOBQualifyingData.myRecord == -1 ? Language.Get(54046) : DataPort.kingOfBattle.KOBQualifyingData.myRecord.ToString();

        // Enroll 1 gives text 30 and calls SetGrey without the flag; any other value gives text
        // 54044 and calls SetGrey with true.
        if (DataPort.kingOfBattle.Enroll == 1)
        {
            txtBtnFight.text = Language.Get(30);
            Func.SetGrey(btnFight.gameObject);
        }
        else
        {
            txtBtnFight.text = Language.Get(54044);
            Func.SetGrey(btnFight.gameObject, true);
        }

        // The loop runs over myTeam, so txtTeam and txtFight need at least as many entries, or
        // indexing throws.
        int len = DataPort.kingOfBattle.KOBQualifyingData.myTeam.Count;
        float allHurt = 0;

        for (int i = 0; i < len; i++)
        {
            txtTeam[i].text = Language.Get(54029, new string[] { (i + 1).ToString() });

            // Enroll -1 and a hurt of -1 show the same text and add nothing to the total; e.g.
            // hurts 100, -1 and 50 give 150.
            if (DataPort.kingOfBattle.Enroll == -1)
            {
                txtFight[i].text = Language.Get(54045);
            }
            else if (DataPort.kingOfBattle.KOBQualifyingData.myTeam[i].hurt != -1)
            {
                txtFight[i].text = Func.NumAddUintComm(DataPort.kingOfBattle.KOBQualifyingData.myTeam[i].hurt);
                allHurt += DataPort.kingOfBattle.KOBQualifyingData.myTeam[i].hurt;
            }
            else
            {
                txtFight[i].text = Language.Get(54045);
            }

        }

        txtHurtNum.text = Func.NumAddUintComm(allHurt);

        dataList = listData;
        this.Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBPreliminariesCell item = cell.GetComponent<KOBPreliminariesCell>();
        item.SetContent(dataList[i]);
    }

    public void OnClickFight()
    {
        // This matches the button state set in SetContent: only Enroll 1 goes on.
        if (DataPort.kingOfBattle.Enroll != 1)
            return;

        KOBFormationInfoData kobFormationInfoData = new KOBFormationInfoData();
        kobFormationInfoData.type = 1;
        MainController.OpenUI("KOBFormationInfo", MainController.ContainerNormal, kobFormationInfoData, true);
    }
}
