/*
 * A tip dialog opened through OpenUI that fills title, content and button labels from a
 * TipDialogVo. Empty texts fall back to LanguageCoverData entries 93 to 95, and a RICH vo replaces
 * the plain enter button with a configured RichButton. A background click only forwards to the
 * vo's OnClickBg callback. Back goes through OnCancel when isClickBackClose is set. Cancel and
 * Enter each destroy the dialog and run their callback, in opposite orders. On destruction it
 * switches the CardAnimEquipEff effects back on, the same effects TipEquip switches off while it
 * is shown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TipDialog_Cover : MonoBehaviour {

	public static TipDialog_Cover instance = null;

	[SerializeField]
	private TextMeshProUGUI txtTitle;

	[SerializeField]
	private TextMeshProUGUI txtContent;


	[SerializeField]
	private Button btnCancel;

	[SerializeField]
	private TextMeshProUGUI txtEnter;

	[SerializeField]
	private TextMeshProUGUI txtCancel;

	[SerializeField]
	private Button btnEnter;

    [SerializeField]
    private RichButton btnRichEnter;

	TipDialogVo tipVo;

	public void OpenUI(TipDialogVo vo){
        Reset(vo);
    }

    void Reset(TipDialogVo vo) {
		tipVo = vo;
		// Unlike TipDialogTop, a null title is not handled, because Equals is called on it; only
		// an empty title gets the cover text.
		if (vo.title.Equals (string.Empty)) {
			txtTitle.text = LanguageCoverData.GetCover (93);
		} else {
			txtTitle.text = vo.title;
		}
		txtContent.text = vo.content;
		btnEnter.gameObject.SetActive(vo.isAnswer);
        btnCancel.gameObject.SetActive(!vo.isHidCancel);
		if (tipVo.enterBtnName != string.Empty) {
			txtEnter.text = tipVo.enterBtnName;
		} else {
			txtEnter.text = LanguageCoverData.GetCover (94);
		}
		if (tipVo.cancelBtnName != string.Empty) {
			txtCancel.text = tipVo.cancelBtnName;
		} else {
			txtCancel.text = LanguageCoverData.GetCover (95);
		}
        // RICH overrides isAnswer: the plain enter button is hidden and btnRichEnter is set up
        // from enterContent, icon and num.
        if (tipVo.type == TipDialogVoType.RICH) {
            btnEnter.gameObject.SetActive(false);
            btnRichEnter.initData(tipVo.enterContent, tipVo.icon, tipVo.num);
            btnRichEnter.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// The background does not close this dialog itself; whatever happens is left to the vo's
	/// OnClickBg delegate, if one is set.
	/// </summary>
	public void OnClickBg() {

		if (tipVo.OnClickBg != null) {
			tipVo.OnClickBg ();
		}
	}

	public void OnClickBack() {
		if (tipVo.isClickBackClose) {
			this.OnCancel ();
		}
	}

	public void OnCancel () {

		if (tipVo.onCancel != null) {
			tipVo.onCancel ();
		}
		Destroy (this.gameObject);
	}

	public void OnEnter () {
		Destroy (this.gameObject);

		if (tipVo.onEnter != null) {
			tipVo.onEnter ();
		}
	}

    void OnDestroy() {
        // The Unity null check skips this when no effect instance exists or it has already been
        // destroyed.
        if (CardAnimEquipEff.instance)
            CardAnimEquipEff.instance.showHideEff(true);
        tipVo = null;
        instance = null;
    }

}
