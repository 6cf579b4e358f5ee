/*
 * Popup shown on a VIP level-up. It plays the "VipUp" sound on start and fills its text from
 * Func.VipInfo, using the current level's row and the controller's data row.
 */
using DarkTonic.MasterAudio;
using DB;
using UnityEngine;
using UnityEngine.UI;

public class VipLvUpSucceed : UIViewController<Base_vip>
{
    Base_vip baseVipNew;
    [SerializeField]
    Text txtContent;

    void Start()
    {
        MasterAudio.PlaySound("VipUp");
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        baseVipNew = DataPort.vip.SelectFirstBase(DataPort.vip.VipLv());
        txtContent.text = Func.VipInfo(baseVipNew,data,false);
    }


    public void OnClickClose()
    {
        MainController.CloseUI("VIPLvUpSucceed");
    }

}
