/*
 * Shows the rank tab. SetContent requests PAData, and in the reply it fills the header with the
 * player's own level, name, fight value and rank, then loads the ranked list from
 * DataPort.activityCrazy. ActivityCrazyRankCell draws each row, with a medal for places 1 to 3 and
 * a number otherwise. The prize button opens the reward table window.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazyRank : DataListController<User_peak_athletic>
{
    [SerializeField]
    private LanguageLabel txtLv;
    [SerializeField]
    private LanguageLabel txtName;
    [SerializeField]
    private LanguageLabel txtFight;
    [SerializeField]
    private LanguageLabel txtRank;

    private User_peak_athletic userData;

    public void SetContent()
    {
        JsonData data = new JsonData();
        SocketController.api("PeakAthletic.PAData", data, delegate (JsonData d)
        {
            // Read inside the reply callback, after the request completes.
            userData = DataPort.activityCrazy.GetMyUserPeak();
            txtLv.text = Language.Get(36006) + userData.lv;
            txtName.text = userData.name;
            txtFight.text = Language.Get(36005) + Func.Obj2StringNumber(userData.fight);
            txtRank.text = userData.rank.ToString();
            
            // The list is replaced and redrawn in the same callback as the header.
            dataList = DataPort.activityCrazy.GetListUserPeak();
            Reload();
        });
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityCrazyRankCell tmp = cell.GetComponent<ActivityCrazyRankCell>();
        // Binds cell i to the i-th entry of the list loaded in SetContent.
        tmp.SetContent(dataList[i]);
    }

    public void OnClickPrize()
    {
        // Opened in the front-top container so it sits above this window.
        MainController.OpenUI("ActivityCrazyNewRankPrize", MainController.ContainerFrontTop);
    }

    private void OnDestroy()
    {

    }
}

/// <summary>
/// One ranked player row. The same cell may be filled repeatedly, so medal and number visibility
/// are reset on each call.
/// </summary>
public class ActivityCrazyRankCell : MonoBehaviour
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
    private LanguageLabel txtLv;
    [SerializeField]
    private LanguageLabel txtFight;
    [SerializeField]
    private LanguageLabel txtNum;
    [SerializeField]
    private Sprite[] spRanks;
    [SerializeField]
    private Sprite[] spBgs;

    private User_peak_athletic data;

    public void SetContent(User_peak_athletic _data)
    {
        data = _data;

        gameObject.SetActive(true);
        txtName.text = data.name;
        txtLv.text = Language.Get(36006) + data.lv.ToString();
        txtFight.text = Language.Get(36005) + Func.Obj2StringNumber(data.fight);
        rankImg.gameObject.SetActive(true);
        rankImg1.gameObject.SetActive(false);
        txtNum.gameObject.SetActive(false);
        // Places 1 to 3 use spRanks and spBgs entries 0 to 2. For example, rank 7 hides the medal,
        // uses spBgs[3] and reads 7t.
        switch (data.rank)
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
                txtNum.text = data.rank + "t";
                break;
        }
    }
}
