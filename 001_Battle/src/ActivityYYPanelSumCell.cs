/*
 * Draws one reward tier row and sends the claim request for that tier. The row shows a claim
 * button or completed mark by state, the title, the prize items and a progress bar.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYPanelSumCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txt_title;
    [SerializeField]
    private CellItemList viewAward;
    [SerializeField]
    UISliderController slide;
    [SerializeField]
    Button btnEnter;
    [SerializeField]
    GameObject completeImg;
    protected ActivityYYSumData activityYYSumData;
    public virtual void SetContent(ActivityYYSumData _activityYYSumData)
    {
        activityYYSumData = _activityYYSumData;
        // Both are hidden first so a reused cell keeps nothing from its previous row.
        completeImg.SetActive(false);
        btnEnter.gameObject.SetActive(false);
        if (activityYYSumData.getStatus == 0)
        {
            btnEnter.gameObject.SetActive(true);
            Func.SetGrey(btnEnter.gameObject, true, true, true);

        }
        else if (activityYYSumData.getStatus == 1)
        {
            btnEnter.gameObject.SetActive(true);
            Func.SetGrey(btnEnter.gameObject, false, true, true);
        }
        else
        {
            completeImg.SetActive(true);
        }
        txt_title.text = activityYYSumData.titleStr;
        if (viewAward != null)
            viewAward.setData(activityYYSumData.prizeStr, ',', true, true, true);
        // Progress is the current amount over the required one, capped at 1: 50 of 200 fills a
        // quarter, and 300 of 200 fills the bar.
        float n = (float)activityYYSumData.curMomey / (float)activityYYSumData.needMomey;
        n = n > 1 ? 1 : n;
        slide.fillAmount = n;
    }



    public void OnClickGetPrize()
    {
        // Only state 1 can be claimed; greyed or completed rows do nothing.
        if (activityYYSumData.getStatus != 1)
        {
            return;
        }
        var jsonData1 = new JsonData();
        jsonData1["pid"] = activityYYSumData.pid;
        jsonData1["lid"] = activityYYSumData.index;
        SocketController.api("Plan.getPrize", jsonData1, d =>
        {
            // On reply the shared row data is marked claimed and redrawn; the list is not
            // re-sorted.
            activityYYSumData.getStatus = 2;
            SetContent(activityYYSumData);
            if (d.Keys.Contains("addWards"))
            {
                string nniis = d["addWards"].ToString();
                DataPort.tip.ViewAwardList(nniis);
            }

        });
    }


}
