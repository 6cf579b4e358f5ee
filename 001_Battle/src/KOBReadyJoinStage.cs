/*
 * Shows the enrollment stage. The confirm button's visibility, text and grey state come from
 * DataPort.kingOfBattle, and the list shows KOBReadyData.fsServerVo. SetContent caches Enroll in
 * status and OnClickComfirm reads it, so SetContent must run first. Confirming opens
 * KOBFormationInfo with type 0 and hooks its hide transition to reload the server list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KOBReadyJoinStage : DataListController<FSServerVo>
{
    [SerializeField]
    private Button btnComfirm;
    [SerializeField]
    private TextMeshProUGUI txtBtnName;
    [SerializeField]
    private LanguageLabel txtInfo;

    private int status;

    public void SetContent()
    {
        status = DataPort.kingOfBattle.Enroll;

        // When noEnroll is set, the button is hidden entirely and a message is shown instead.
        if (DataPort.kingOfBattle.KOBReadyData.noEnroll)
        {
            btnComfirm.gameObject.SetActive(false);
            txtInfo.text = Language.Get(54060);
        }
        else
        {
            btnComfirm.gameObject.SetActive(true);
            txtBtnName.text = Language.Get(54047);
            // Status -1 keeps text 54047 and calls SetGrey with true. Status 1 switches to text
            // 54048. Both cases other than -1 call SetGrey without the flag.
            if (status == -1)
            {
                Func.SetGrey(btnComfirm.gameObject, true);
            }
            else
            {
                if (status == 1)
                {
                    txtBtnName.text = Language.Get(54048);
                }
                Func.SetGrey(btnComfirm.gameObject);
            }
            txtInfo.text = Language.Get(54059);
        }



        RefreshList();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBReadyJoinStageCell item = cell.GetComponent<KOBReadyJoinStageCell>();
        item.SetContent(dataList[i]);
    }

    public void OnClickComfirm()
    {
        // Only status -1 blocks the click; any other value, including 0, opens the formation view.
        if (status == -1)
            return;

        KOBFormationInfoData kobFormationInfoData = new KOBFormationInfoData();
        kobFormationInfoData.type = 0;
        MainController.OpenUI("KOBFormationInfo", MainController.ContainerNormal, kobFormationInfoData, true, false, (GameObject obj) =>
        {
            UIView uiView = obj.GetComponent<UIView>();
            // The list is rebuilt from fsServerVo each time the opened view finishes entering its
            // Hide state.
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                RefreshList();
            });
        });
    }

    private void RefreshList()
    {
        dataList = DataPort.kingOfBattle.KOBReadyData.fsServerVo;

        this.Reload();
    }
}
