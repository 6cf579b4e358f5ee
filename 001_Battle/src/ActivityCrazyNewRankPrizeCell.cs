/*
 * Shows one rank reward row: a medal for bands starting at rank 1, 2 or 3, otherwise a rank range
 * text. It also shows the award icon, name and count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazyNewRankPrizeCell : MonoBehaviour
{
    [SerializeField]
    private Image rankImg;
    [SerializeField]
    private Image rankImg1;
    [SerializeField]
    private Image rankBgImg;
    [SerializeField]
    private LanguageLabel txtName;
    [SerializeField]
    private LanguageLabel txtNum;
    [SerializeField]
    private LanguageLabel txtRank;
    [SerializeField]
    private Sprite[] spRanks;
    [SerializeField]
    private Sprite[] spBgs;
    [SerializeField]
    private GameObject objIcon;

    private Base_peak_athletic data;
    private CommonCell commonCell;
    private CommonCellData commonCellData;

    public void SetContent(Base_peak_athletic _data)
    {
        data = _data;

        // Every element is reset before the switch, since the same row can be filled again with
        // other data.
        gameObject.SetActive(true);
        rankImg.gameObject.SetActive(true);
        rankImg1.gameObject.SetActive(false);
        txtNum.gameObject.SetActive(false);
        txtRank.text = string.Empty;
        // Only the band start picks the medal. For example, rank_s 4 and rank_e 10 fall to
        // default, read 4t-10t and use the fourth background.
        switch (data.rank_s)
        {
            case 1:
                rankImg.sprite = spRanks[0];
                rankBgImg.sprite = spBgs[0];
                rankImg.SetNativeSize();
                break;
            case 2:
                rankImg.sprite = spRanks[1];
                rankBgImg.sprite = spBgs[1];
                rankImg.SetNativeSize();
                break;
            case 3:
                rankImg.sprite = spRanks[2];
                rankBgImg.sprite = spBgs[2];
                rankImg.SetNativeSize();
                break;
            default:
                rankImg.gameObject.SetActive(false);
                rankImg1.gameObject.SetActive(true);
                txtNum.gameObject.SetActive(true);
                rankBgImg.sprite = spBgs[3];
                txtRank.text = data.rank_s + "t-" + data.rank_e + "t";
                break;
        }

        // The icon cell is created once per row object; later calls only replace its data.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(objIcon.transform);
        }
        commonCellData = new CommonCellData(data.award);
        commonCell.Data = commonCellData;

        txtName.text = commonCellData.name;
        // The count text is set for every row but is visible only in the default branch.
        txtNum.text = commonCellData.num.ToString();
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            // Clears the icon cell when the row object is destroyed.
            commonCell.Clear();
        }
        commonCell = null;
    }
}
