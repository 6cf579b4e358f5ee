/*
 * Shows one preliminaries ranking row. The record's rank picks one of four background sprites, and
 * ranks 1 to 3 are shown by sprite alone. Name, server name and formatted damage are copied from
 * the record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KOBPreliminariesCell : MonoBehaviour
{
    [SerializeField]
    private Image rankBg;
    [SerializeField]
    private Text txtRank;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtZone;
    [SerializeField]
    private Text txtAllHurt;

    [SerializeField]
    private Sprite[] rankBgSpr;

    private FSRecordVo fsRecordVo;

    public void SetContent(FSRecordVo _fsRecordVo)
    {
        fsRecordVo = _fsRecordVo;

        // Cleared first so ranks 1 to 3 show no number.
        txtRank.text = string.Empty;
        switch (fsRecordVo.rank)
        {
            case 1:
                rankBg.sprite = rankBgSpr[0];
                break;
            case 2:
                rankBg.sprite = rankBgSpr[1];
                break;
            case 3:
                rankBg.sprite = rankBgSpr[2];
                break;
            default:
                // Ranks above 500 are capped in the text, e.g. 742 shows "500+"; 0 and negative
                // ranks also land here and print as numbers. rankBgSpr needs at least four
                // sprites.
                if (fsRecordVo.rank > 500)
                {
                    txtRank.text = "500+";
                }
                else
                {
                    txtRank.text = fsRecordVo.rank.ToString();
                }
                rankBg.sprite = rankBgSpr[3];
                break;
        }

        txtName.text = fsRecordVo.userName;
        txtZone.text = fsRecordVo.serverName;
        txtAllHurt.text = Func.NumAddUintComm(fsRecordVo.hurt);
    }
}
