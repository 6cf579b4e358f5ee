/*
 * Shows one row of the final preliminaries ranking. It uses the same rank rule as the live ranking
 * row: ranks 1 to 3 are shown by sprite only and ranks above 500 as "500+". It adds the record's
 * award string, which a CellItemList splits on commas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KOBPreliminariesEndCell : MonoBehaviour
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
    private Text txtAward;

    [SerializeField]
    private Sprite[] rankBgSpr;

    [SerializeField]
    private CellItemList cellItemList;

    private FSRecordVo fsRecordVo;

    public void SetContent(FSRecordVo _kobPreliminariesEndData)
    {
        fsRecordVo = _kobPreliminariesEndData;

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
                // Any rank other than 1 to 3 uses the fourth sprite, so rankBgSpr needs at least
                // four entries.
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
        // awards goes through ToString before being split; the three true flags go to CellItemList
        // as given.
        cellItemList.setData(fsRecordVo.awards.ToString(), ',', true, true, true);
    }
}
