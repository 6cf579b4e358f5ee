/*
 * Shows a generic message dialog configured by a `TipDialogVo`: title, content, button labels,
 * which buttons appear, and callbacks. The dialog opens through the view pipeline under
 * "TipDialog" (`OnBeforeEnter`) or directly via `OpenUI`, and both routes end in `Reset`. Enter
 * and cancel close the dialog before running their callbacks. Closing goes through
 * `UIViewSwitcher` when the static `instance` is null and destroys the object otherwise.
 * `OnBeforeEnter` hides the equipment card effect, and `OnDestroy` turns it back on.
 */
using System;
using DG.Tweening;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Empty strings mean use the default: a default title and button labels are filled in by
/// `TipDialog.Reset`.
/// </summary>
public class TipDialogVo
{
    public string title = string.Empty;
    public string content = string.Empty;
    public TextAlignmentOptions align = TextAlignmentOptions.Midline;
    public bool isAnswer = false;
    public string enterBtnName = string.Empty;
    public string cancelBtnName = string.Empty;
    public Action onCancel = null;
    public Action onEnter = null;
    public bool isHidCancel = false;
    /// <summary>
    /// When false, the back button and background clicks leave the dialog open.
    /// </summary>
    public bool isClickBackClose = true;
    public TipDialogVoType type;
    /// <summary>
    /// `enterContent`, `icon` and `num` are used only when `type` is RICH, to fill the rich enter
    /// button.
    /// </summary>
    public string enterContent = string.Empty;
    public string icon = string.Empty;
    public string num = string.Empty;
    public Action OnClickBg;
}

public class TipDialog : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtTitle;
    [SerializeField] TextMeshProUGUI txtContent;
    [SerializeField] Button btnCancel;
    [SerializeField] TextMeshProUGUI txtEnter;
    [SerializeField] TextMeshProUGUI txtCancel;
    [SerializeField] Button btnEnter;
    [SerializeField] RichButton btnRichEnter;
    TipDialogVo tipVo;

    /// <summary>
    /// Decides how the dialog closes: null hides it through the view switcher, otherwise the object
    /// is destroyed. `OnDestroy` resets it to null.
    /// </summary>
    public static TipDialog instance = null;

    public void OnBeforeEnter()
    {
        if (CardAnimEquipEff.instance)
        {
            CardAnimEquipEff.instance.showHideEff(false);
        }
        TipDialogVo vo = UIViewPipeline.Get("TipDialog") as TipDialogVo;
        Reset(vo);
    }
    public void OpenUI(TipDialogVo vo)
    {
        Reset(vo);
    }
    void Reset(TipDialogVo vo)
    {
        tipVo = vo;
        string str = string.Empty;
        // An empty title falls back to language entry 38, and if that is also empty, to cover text
        // 93. The enter and cancel labels follow the same pattern with 1/94 and 2/95.
        if (vo.title.Equals(string.Empty))
        {
            str = Language.Get(38);
            txtTitle.text = str.Equals(string.Empty) ? LanguageCoverData.GetCover(93, null, '#') : Language.Get(38);
        }
        else
        {
            txtTitle.text = vo.title;
        }
        txtContent.text = vo.content;
        // The enter button appears only for question dialogs; the cancel button is shown unless
        // `isHidCancel` is set.
        btnEnter.gameObject.SetActive(vo.isAnswer);
        btnCancel.gameObject.SetActive(!vo.isHidCancel);
        if (tipVo.enterBtnName != string.Empty)
        {
            txtEnter.text = tipVo.enterBtnName;
        }
        else
        {
            str = Language.Get(1);
            txtEnter.text = str.Equals(string.Empty) ? LanguageCoverData.GetCover(94, null, '#') : Language.Get(1);
        }
        if (tipVo.cancelBtnName != string.Empty)
        {
            txtCancel.text = tipVo.cancelBtnName;
        }
        else
        {
            str = Language.Get(2);
            txtCancel.text = str.Equals(string.Empty) ? LanguageCoverData.GetCover(95, null, '#') : Language.Get(2);
        }

        // A rich dialog replaces the plain enter button with the rich button.
        if (tipVo.type == TipDialogVoType.RICH)
        {
            btnEnter.gameObject.SetActive(false);
            btnRichEnter.initData(tipVo.enterContent, tipVo.icon, tipVo.num);
            btnRichEnter.gameObject.SetActive(true);
        }
    }

    public void OnClickBg()
    {
        // The background callback runs even when the dialog stays open.
        if (tipVo.OnClickBg != null)
            tipVo.OnClickBg();

        // This always closes through the view switcher, whatever `instance` holds.
        if (tipVo.isClickBackClose)
            UIViewSwitcher.LoadToState(null, "TipDialog", ViewState.Hide, null, false, false, false);
    }
    public void OnClickBack() //因为连点取消按钮会闪退，所以与回退按钮分开
    {
        if (tipVo.isClickBackClose)
            OnCancel();
    }

    public void OnCancel()
    {
        if (instance == null)
        {
            UIViewSwitcher.LoadToState(null, "TipDialog", ViewState.Hide, null, false, false, false);
        }
        else
        {
            Destroy(gameObject);
        }
        if (tipVo.onCancel != null)
        {
            tipVo.onCancel();
        }
    }

    public void OnEnter()
    {
        // The dialog is closed before `onEnter` runs, so the callback can open another dialog.
        if (instance == null)
        {
            UIViewSwitcher.LoadToState(null, "TipDialog", ViewState.Hide, null, false, false, false);
        }
        else
        {
            Destroy(gameObject);
        }
        if (tipVo.onEnter != null)
        {
            tipVo.onEnter();
        }
    }

    void OnDestroy()
    {
        // Turns the card effect back on, which `OnBeforeEnter` switched off.
        if (CardAnimEquipEff.instance)
        {
            CardAnimEquipEff.instance.showHideEff(true);
        }
        tipVo = null;
        instance = null;
    }
}
