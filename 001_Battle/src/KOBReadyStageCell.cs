/*
 * Shows one progress entry: title, info, a curNum/maxNum count, an icon in a CommonCell under
 * objEnemy, a complete marker, and a slider fill capped at 1. The CommonCell is created on first
 * use, reused on later calls, and cleared when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class KOBReadyStageCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;
    [SerializeField]
    private LanguageLabel txtInfo;
    [SerializeField]
    private LanguageLabel txtNum;
    [SerializeField]
    private GameObject objEnemy;
    [SerializeField]
    private GameObject objComplete;
    [SerializeField]
    private UISliderController uiSliderController;

    private KOBReadyStageData kobReadyStageData;
    private CommonCell commonCell;
    private float fillAmount;

    public void SetContent(KOBReadyStageData _kobReadyStageData)
    {
        kobReadyStageData = _kobReadyStageData;

        txtTitle.text = kobReadyStageData.title;
        txtInfo.text = kobReadyStageData.info;
        txtNum.text = kobReadyStageData.curNum + "/" + kobReadyStageData.maxNum;

        // Created only once per row object, so repeated SetContent calls just replace its data.
        if (commonCell == null)
            commonCell = CommonCell.Create(objEnemy.transform);

        commonCell.Data = new CommonCellData(kobReadyStageData.icon);

        // At or above maxNum, the count text is hidden and the complete marker shown.
        if (kobReadyStageData.curNum >= kobReadyStageData.maxNum)
        {
            objComplete.SetActive(true);
            txtNum.text = string.Empty;
        }
        else
        {
            objComplete.SetActive(false);
        }

        // Float division: 3 of 4 gives 0.75, and 5 of 4 is capped to 1. A maxNum of 0 gives
        // infinity, which is capped to 1, or NaN when curNum is also 0.
        fillAmount = (1.0f * kobReadyStageData.curNum / (1.0f * kobReadyStageData.maxNum));
        fillAmount = fillAmount > 1 ? 1 : fillAmount;
        uiSliderController.fillAmount = fillAmount;
    }

    private void OnDestroy()
    {
        if (commonCell != null)
            commonCell.Clear();
        commonCell = null;
    }
}
