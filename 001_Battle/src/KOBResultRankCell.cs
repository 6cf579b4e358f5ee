/*
 * Shows one final ranking row. The rank is the row index plus one, not a field of the user, so it
 * follows list order. Ranks 1 to 3 show only a sprite, and other ranks show a number or "500+"
 * over the fourth sprite. Name, server and award string come from the user.
 */
using UnityEngine;
using UnityEngine.UI;

public class KOBResultRankCell : MonoBehaviour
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
    private CellItemList cellItemList;

    [SerializeField]
    private Sprite[] rankBgSpr;

    private FSUserVo fsUserVo;
    private int rankNum;

    public void SetContent(FSUserVo _fsUserVo, int i)
    {
        fsUserVo = _fsUserVo;

        txtRank.text = string.Empty;
        // Row 0 becomes rank 1 and shows sprite 0 with no text; row 3 becomes rank 4 and shows
        // "4".
        rankNum = i + 1;
        switch (rankNum)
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
                if (rankNum > 500)
                {
                    txtRank.text = "500+";
                }
                else
                {
                    txtRank.text = rankNum.ToString();
                }
                rankBg.sprite = rankBgSpr[3];
                break;
        }

        txtName.text = fsUserVo.userName;
        txtZone.text = fsUserVo.serverName;
        // The award string is split on commas; the three true flags go to CellItemList as given.
        cellItemList.setData(fsUserVo.award, ',', true, true, true);
    }
}
