/*
 * Shows a dialog for buying extra hero-skill uses, gated by VIP level and a per-level purchase
 * limit. `UpdateUI` picks the visible block and button from the VIP level and the number of
 * purchases already made, and reads the next price from cost rows of type 3. The buttons close the
 * dialog and hand the action back to the caller through the two callbacks in
 * `TipBuySkillDialogVo`. The purchase itself is left to those callbacks.
 */
using System;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the caller's handlers for the VIP button and the buy button.
/// </summary>
public class TipBuySkillDialogVo {
    public Action OnClickVIP;
    public Action OnClickBuySkill;
    public TipBuySkillDialogVo() {
    }
}
public class TipBuySkillDialog : UIViewController<TipBuySkillDialogVo>  {
    [SerializeField] GameObject objHave;
    [SerializeField] GameObject objNon;
    [SerializeField] GameObject buttonVip;
    [SerializeField] GameObject buttonBuy;
    [SerializeField] Text content;
    [SerializeField] Text title;

    int cost;
    void Start() {
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        int vipLev = DataPort.user.GetUser().vip;
        // Below VIP 2 the dialog only offers the VIP button, with a fixed message.
        if (vipLev < 2)
        {
            objHave.SetActive(true);
            objNon.SetActive(false);
            buttonBuy.SetActive(false);
            buttonVip.SetActive(true);
            content.text = Language.Get(12113);
        }
        else{
            Base_vip v = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
            int maxSkillTime = v.skillTimes;
            int buySkillTime = DataPort.user.GetUser().buySkillTime;
            // For example, 4 uses allowed and 1 bought leaves 3, and the price shown is from row
            // num=2, the next purchase.
            int leastTime = maxSkillTime - buySkillTime;

            if (leastTime > 0)
            {
                objHave.SetActive(true);
                objNon.SetActive(false);
                buttonBuy.SetActive(true);
                buttonVip.SetActive(false);
            }
            else
            {
                objHave.SetActive(false);
                objNon.SetActive(true);
                buttonBuy.SetActive(false);
                buttonVip.SetActive(true);
            }
            Base_cost_get g = DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=" + "3" + " AND " + "num=" + (buySkillTime + 1));
            cost = g.cost;
            content.text = Language.Get(12114, new string[] { cost.ToString(), DataPort.BaseInit.maxHeroSkill.ToString(), leastTime.ToString(), maxSkillTime.ToString() });
        }
    }

    public void OnClickVip() {
        MainController.CloseUI("TipBuySkillDialog");
        if (Data.OnClickVIP != null) Data.OnClickVIP();
    }

    public void OnClickBuySkillNum() {
        // The dialog closes before the spar check, so a shortfall message appears with the dialog
        // already closed.
        MainController.CloseUI("TipBuySkillDialog");
        if (cost > DataPort.user.GetUser().spar) {
            DataPort.tip.ViewSys(Language.Get(23027), false);
            return;
        }
        if (Data.OnClickBuySkill != null) Data.OnClickBuySkill();
    }

    void OnDestroy() {
        // Drops the caller's handlers so the view data holds no callbacks after the dialog is
        // gone.
        if (Data != null) {
            Data.OnClickVIP = null;
            Data.OnClickBuySkill = null;
        }
    }
   

}
