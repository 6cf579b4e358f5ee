/*
 * Shows a modal tip dialog built from a TipDialogVo: title, content, enter and cancel labels,
 * which buttons are visible, and an optional rich enter button. The vo arrives either from
 * UIViewPipeline under the key "TipDialogTop" in OnBeforeEnterTop, or directly through OpenUI.
 * Both paths go through Reset, which keeps it in tipVo for the click handlers. Enter and cancel
 * first close the dialog, by hiding the view through UIViewSwitcher when the static instance is
 * null or by destroying the GameObject otherwise, and only then run the vo's callback. OnDestroy
 * clears tipVo and the static instance.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using M.Common;


public class TipDialogTop : MonoBehaviour {

	public static TipDialogTop instance = null;

	[SerializeField]
	private TextMeshProUGUI txtTitle;

	[SerializeField]
	private TextMeshProUGUI txtContent;


	[SerializeField]
	private Button btnCancel;

	[SerializeField]
	private TextMeshProUGUI txtEnter;

	[SerializeField]
	private Button btnEnter;

	[SerializeField]
	private TextMeshProUGUI txtCancel;

    [SerializeField]
    private RichButton btnRichEnter;

    TipDialogVo tipVo;

	public void OnBeforeEnterTop () {

		TipDialogVo vo = UIViewPipeline.Get("TipDialogTop") as TipDialogVo;

		Reset (vo);
	}

	void Reset(TipDialogVo vo){
		tipVo = vo;
		// A null or empty title falls back to the localized text Language.Get(38).
		if (string.IsNullOrEmpty (vo.title)){
			txtTitle.text = Language.Get (38);
		} else {
			txtTitle.text = vo.title;
		}
		
		txtContent.text = vo.content;
		btnEnter.gameObject.SetActive(vo.isAnswer);
		btnCancel.gameObject.SetActive (!vo.isHidCancel);
		txtContent.alignment = vo.align;

		string txt = string.Empty;
		if (tipVo.enterBtnName != string.Empty) {
			txtEnter.text = tipVo.enterBtnName;
		} else {
			txt = Language.Get (1);
			// If Language.Get(1) returns an empty string, the label uses
			// LanguageCoverData.GetCover(94) instead; otherwise Language.Get(1) is called a second
			// time for the label.
			txtEnter.text = txt.Equals (string.Empty) ? LanguageCoverData.GetCover(94) : Language.Get (1);
		}
		if (tipVo.cancelBtnName != string.Empty) {
			txtCancel.text = tipVo.cancelBtnName;
		} else {
			txt = Language.Get (2);
			txtCancel.text = txt.Equals (string.Empty) ? LanguageCoverData.GetCover(95) : Language.Get (2);
		}
        // A RICH vo hides the plain enter button even when isAnswer turned it on above, and shows
        // btnRichEnter filled with enterContent, icon and num instead.
        if (tipVo.type == TipDialogVoType.RICH) {
            btnEnter.gameObject.SetActive(false);
            btnRichEnter.initData(tipVo.enterContent, tipVo.icon, tipVo.num);
            btnRichEnter.gameObject.SetActive(true);
        }
    }

	public void OpenUI(TipDialogVo _vo){
		Reset(_vo);
	}

	/// <summary>
	/// A background click hides the view directly and runs no onCancel, unlike OnClickBack, which
	/// goes through OnCancelTop.
	/// </summary>
	public void OnClickBg() {
		if (tipVo.isClickBackClose) {
			UIViewSwitcher.LoadToState (null, "TipDialogTop", ViewState.Hide, null,false,false,false,null,false);
		}
		
	}

	public void OnClickBack() {

		if (tipVo.isClickBackClose) {
			this.OnCancelTop ();
		}
	}

	public void OnCancelTop () {

		if ( instance == null){
			UIViewSwitcher.LoadToState (null, "TipDialogTop", ViewState.Hide, null,false,false,false,null,false);
		}else{
			Destroy (this.gameObject);
		}

		// The callback runs after the close request, so any dialog it opens comes up after this
		// one has been hidden or scheduled for destruction.
		if (tipVo.onCancel != null) {
			tipVo.onCancel ();
		}

	}

	public void OnEnterTop () {



		if ( instance == null){
			UIViewSwitcher.LoadToState (null, "TipDialogTop", ViewState.Hide, null,false,false,false,null,false);
		}else{
			Destroy (this.gameObject);
		}

		if (tipVo.onEnter != null) {
			tipVo.onEnter ();
		}

	}


	void OnDestroy(){
        tipVo = null;
        instance = null;
	}

}
