/*
 * Shows an item-use confirmation popup built from a TipItemUseVo. The vo comes from the UI
 * pipeline in OnBeforeEnter or directly through OpenUI, and both paths go through Reset. Reset
 * fills the texts, the award icon and the confirm button's state. The close and confirm handlers
 * dismiss the popup first, then fire the vo's onCancel or onEnter callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class TipItemUse : MonoBehaviour {
    public static TipItemUse instance = null;
    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField]
    private Text txtTitle2;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Text txtHasNum;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private TextMeshProUGUI txtEnter;
    [SerializeField]
    private Button btnEnter;
    [SerializeField]
    private Transform iconParent;
    private TipItemUseVo tipVo;
    private CommonCell cell;

    public void OnBeforeEnter()
    {
        var pipeVo = UIViewPipeline.Get("TipItemUse", false) as TipItemUseVo;
        Reset(pipeVo);
    }

    public void OpenUI(TipItemUseVo vo)
    {
        Reset(vo);
    }

    private void Reset(TipItemUseVo vo)
    {
        // Stored so the click handlers can still reach the vo's callbacks after Reset returns.
        tipVo = vo;
        string lang;
        // With no title, language entry 38 is used; if that entry is empty, cover text 93 is used
        // instead.
        if (string.IsNullOrEmpty(vo.title))
        {
            lang = Language.Get(38);
            txtTitle.text = lang.Equals(string.Empty) ? LanguageCoverData.GetCover(93) : Language.Get(38);
        }
        else
        {
            txtTitle.text = vo.title;
        }
        if (!string.IsNullOrEmpty(vo.title2))
        {
            txtTitle2.text = vo.title2;
        }
        else
        {
            txtTitle2.text = string.Empty;
        }
        txtInfo.text = vo.info;
        txtNum.text = Language.Get(52031, new string[] { tipVo.num.ToString() });
        txtHasNum.text = Language.Get(107, new string[] { vo.hasNum.ToString() });
        // The default label is used only when the name equals string.Empty: language entry 1, or
        // cover text 94 if that entry is empty.
        if (tipVo.enterBtnName != string.Empty)
        {
            txtEnter.text = tipVo.enterBtnName;
        }
        else
        {
            lang = Language.Get(1);
            txtEnter.text = lang.Equals(string.Empty) ? LanguageCoverData.GetCover(94) : Language.Get(1);
        }
        // The icon cell is created once and reused on later Reset calls, and its click handler
        // does nothing.
        if (cell == null)
        {
            cell = CommonCell.Create(iconParent);
            cell.onPointerClick = (CommonCell p) => { };
        }
        CommonCellData commonCellData = new CommonCellData(tipVo.award);
        // The icon's own count is zeroed, so the required and owned counts appear only in txtNum
        // and txtHasNum.
        commonCellData.num = 0;
        cell.Data = commonCellData;
        // Example: with btnLowNumGrey set, num 5 and hasNum 3 grey and lock the button, while num
        // 3 and hasNum 3 leave it usable.
        if(tipVo.btnLowNumGrey && tipVo.num > tipVo.hasNum)
        {
            Func.SetGrey(btnEnter.gameObject, true);
            btnEnter.interactable = false;
        }
        else
        {
            Func.SetGrey(btnEnter.gameObject, false);
            btnEnter.interactable = true;
        }
    }


    public void OnClickClose()
    {
        // With no static instance, the view is hidden through the switcher; otherwise this object
        // is destroyed.
        if (instance == null) UIViewSwitcher.LoadToState(null, "TipItemUse", ViewState.Hide);
        else GameObject.Destroy(gameObject);
        // GameObject.Destroy takes effect at the end of the frame, so OnDestroy has not yet
        // cleared tipVo when this callback is read.
        if (tipVo.onCancel != null) tipVo.onCancel();
    }

    public void OnEnter()
    {
        if (instance == null) UIViewSwitcher.LoadToState(null, "TipItemUse", ViewState.Hide);
        else GameObject.Destroy(gameObject);
        if (tipVo.onEnter != null) tipVo.onEnter();
    }

    private void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        tipVo = null;
        instance = null;
    }
}
