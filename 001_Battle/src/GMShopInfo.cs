/*
 * Fills the VIP progress panel. It shows the current level badge and a bar of total spar toward
 * the next VIP level, with the amount still needed and the GM level that next level reaches. At
 * the top VIP level, where no next-level row exists, the bar is full, the progress text is a
 * single letter and the extra-purchase line is hidden.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameCommon;

/// <summary>
/// Carries no fields; UpdateUI reads everything from DataPort.
/// </summary>
public class GMShopInfoVo
{
    
}
public class GMShopInfo : UIDataController<GMShopInfoVo>
{
    [SerializeField] private LanguageLabel txt_vip;
    [SerializeField] private LanguageLabel txt_gm;
    [SerializeField] private LanguageLabel txt_prog;
    [SerializeField] private LanguageLabel txt_morebuy;
    [SerializeField] private UISliderController uislider;
    [SerializeField] private Font[] font_vip;
    [SerializeField] private Sprite[] spr_bg;
    [SerializeField] private Image img_vipBg;
    [SerializeField] private Image img_vip;
    [SerializeField] private Sprite[] spr_curVipStatus;
    public override void UpdateUI()
    {
        base.UpdateUI();
        int curVip = DataPort.user.GetUser().vip;
        int nextVip = curVip + 1;
        Base_vip nextBase_vip = DataPort.vip.ListBase.Find(delegate (Base_vip d) { return d.lv == nextVip; });
        Base_vip curBase_vip = DataPort.vip.ListBase.Find(delegate (Base_vip d) { return d.lv == curVip; });
        if (nextBase_vip == null)
        {
            uislider.fillAmount = 1;
            txt_prog.text = VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.万 ? "M" : "m";
            txt_morebuy.gameObject.SetActive(false);
        }
        else
        {
            // 1.0f forces float division, so 300 of 1000 gives 0.3.
            float amount = 1.0f * DataPort.user.data.spartotal / nextBase_vip.needspar;
            uislider.fillAmount = amount;
            txt_prog.text = Func.Obj2StringNumber(DataPort.user.data.spartotal, 0) + "/" + Func.Obj2StringNumber(nextBase_vip.needspar);
            txt_morebuy.gameObject.SetActive(true);
            float count = nextBase_vip.needspar - DataPort.user.data.spartotal;
            txt_morebuy.text = Language.Get(303, new string[] { Func.Obj2StringNumber(count) });
            txt_gm.text = Language.Get(302, new string[] { nextBase_vip.gm_lv.ToString() });
        }
        this.SetCurVipUI(curVip);
    }
    private void SetCurVipUI(int vip)
    {
        // A positive GM group selects index 1 of the font, badge and background arrays and shows
        // the GM level. Otherwise index 0 and the VIP number are used, so each array needs at
        // least two entries.
        int group_gm = DataPort.vip.ConvertVIP2GM(vip);
        int vipStatus = 0;
        if (group_gm > 0)
        {
            vipStatus = 1;
            this.txt_vip.text = group_gm.ToString();
        }
        else
        {
            vipStatus = 0;
            this.txt_vip.text = vip.ToString();
        }
        this.txt_vip.font = font_vip[vipStatus];
        this.img_vip.sprite = this.spr_curVipStatus[vipStatus];
        this.img_vipBg.sprite = this.spr_bg[vipStatus];
    }
}
