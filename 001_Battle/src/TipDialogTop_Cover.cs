/*
 * A plainer tip dialog filled by OpenUI from a TipDialogVo, whose default title and button labels
 * come only from LanguageCoverData entries 93, 94 and 95. It is always closed by destroying its
 * own GameObject. Cancel runs onCancel before the Destroy call, while Enter calls Destroy first
 * and then runs onEnter.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using M.Common;

public class TipDialogTop_Cover : MonoBehaviour {

	public static TipDialogTop_Cover instance = null;

	[SerializeField]
	private TextMeshProUGUI txtTitle;

	[SerializeField]
	private Text txtContent;


	[SerializeField]
	private Button btnCancel;

	[SerializeField]
	private TextMeshProUGUI txtEnter;

	[SerializeField]
	private Button btnEnter;

	[SerializeField]
	private TextMeshProUGUI txtCancel;

	TipDialogVo tipVo;

	private void Reset(TipDialogVo vo){
		tipVo = vo;
		
		// Equals is called on vo.title, so the title must be non-null here; an empty string
		// selects the cover title.
		if (vo.title.Equals (string.Empty)) {
			txtTitle.text = LanguageCoverData.GetCover (93);
		} else {
			txtTitle.text = vo.title;
		}
		txtContent.text = vo.content;
		btnEnter.gameObject.SetActive(vo.isAnswer);
		btnCancel.gameObject.SetActive (!vo.isHidCancel);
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
	}

	public void OpenUI(TipDialogVo _vo){
		this.Reset (_vo);
	}

	/// <summary>
	/// The background closes the dialog only when the vo allows it, and it does so through
	/// OnCancel, so onCancel also runs.
	/// </summary>
	public void OnClickBg() {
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
		// Unity's Destroy takes effect at the end of the frame, so tipVo is still set when onEnter
		// is read below.
		Destroy (this.gameObject);

		if (tipVo.onEnter != null) {
			tipVo.onEnter ();
		}
	}

	void OnDestroy() {
		tipVo = null;
		instance = null;
	}

}
