/*
 * Shows the winning result from the dictionary that GameGuessController.OpenResult builds, with
 * the same layout as the lose view. It sets the round and keep flags, the outcome text, the total,
 * and the base awards in listItem[0]. The tagged extra awards go to listItem[1] after DecodeAward
 * removes their tags. The cell callback for listItem[1] reads each tag from the raw addAwards
 * string to choose that cell's label, and the background is sized for one or two rows.
 */
using M;
using System.Collections;
using System.Collections.Generic;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

public class GameGuessSucceedController : UIViewController<Dictionary<string, object>> {
	[SerializeField] private TMPro.TextMeshProUGUI txt_round;

	[SerializeField] private TMPro.TextMeshProUGUI txt_target;

	[SerializeField] private TMPro.TextMeshProUGUI txt_result;

	[SerializeField] private CellItemList[] listItem;
	[SerializeField] private RectTransform transformBg;

	[SerializeField] private Sprite[] spr_reuslt; //0为大，1为小

	[SerializeField] private TMPro.TextMeshProUGUI txt_Imgreuslt; //大小

	[SerializeField] private AudioClip[] sounds;
	protected override void Awake () {
		base.Awake ();
		// Cells in both lists get empty pointer handlers; only listItem[1] cells are relabelled.
		listItem[0].newObjCB += OnCellNewObjectCalllBackUp;
		listItem[1].newObjCB += OnCellNewObjectCalllBack;
	}
	private void OnCellNewObjectCalllBackUp (GameObject arg1, CommonCell comCell, int arg3) {
		comCell.onPointerDown = delegate(CommonCell d)
		{

		};
		comCell.onPointerUp = delegate(CommonCell d)
		{

		};
		comCell.onPointerExit = delegate(CommonCell d)
		{

		};
		comCell.onPointerClick = delegate(CommonCell d)
		{

		};
	}

	void Start () {

	}

	void OnCellNewObjectCalllBack (GameObject _parent, CommonCell comCell, int num) {
		comCell.onPointerDown = delegate (CommonCell d) {

		};
		comCell.onPointerUp = delegate (CommonCell d) {

		};
		comCell.onPointerExit = delegate (CommonCell d) {

		};
		comCell.onPointerClick = delegate (CommonCell d) {

		};

		// The cell is placed under "contParent", and its description text comes from the "contTxt"
		// child.
		comCell.transform.SetParent (_parent.transform.Find ("contParent"), false);

		//显示奖励描述
		GameObject contTxt = _parent.transform.Find ("contTxt").gameObject;

		Text itemDes = contTxt.GetComponentInChildren<Text> ();

		//增加额外描述 奖励描述
		var tmp_dic = Data as IDictionary;
		if (tmp_dic.Contains ("addAwards")) {
			string assAwards = (string) Data["addAwards"];
			string[] addAwards = assAwards.ToArray (',', true);
			// num counts cells in the same comma order as the stripped string given to
			// listItem[1], so addAwards[num] carries that cell's tag. Tag 0 selects entry 23154
			// and tag 1 selects entry 23155.
			if (num <= addAwards.Length) {
				var tmp_award = addAwards[num];
				var award = tmp_award.Split ('#') [0];
				var type = tmp_award.Split ('#') [1];

				if (type == "0")
					itemDes.text = Language.Get (23154, null, '#');
				if (type == "1")
					itemDes.text = Language.Get (23155, null, '#');
			}
		}
	}

	protected override void OnBeforeShow () {
		base.OnBeforeShow ();
	}

	public override void UpdateUI() {
		base.UpdateUI ();

		//更新数据
		var type = (int) Data["isWin"];
		BaseINetSingleton<SoundManager>.I.PlayKeySound2D(sounds[0]);

		// round is true when the reply's isDice was non-zero.
		txt_round.gameObject.SetActive((bool)Data["round"]);
		// keep is absent when the reply had no eAward; the target text is then hidden.
		txt_target.gameObject.SetActive(Data.ContainsKey("keep") && (bool)Data["keep"]);
		// result is 0 when the reply's isBig was 1, giving entry 55030; otherwise entry 55031 is
		// used.
		if ((int)Data["result"] == 0) {
			txt_Imgreuslt.text = Language.Get (55030, null, '#');
		} else {
			txt_Imgreuslt.text = Language.Get (55031, null, '#');
		}
		txt_result.text = Language.Get (23156, new string[] { ((int) Data["total"]).ToString () }, '#');

		listItem[0].setData ((string) Data["awards"], ',', true, true, true);

		var tmp_dic = Data as IDictionary;
		// A missing addAwards means no extra rewards, so the second row is hidden and the
		// background shrinks.
		if (tmp_dic.Contains ("addAwards")) {
			string tmp_str = DecodeAward ((string) Data["addAwards"]);
			listItem[1].gameObject.SetActive (true);
			listItem[1].setData (tmp_str, ',', true, true, true);
			SetBgTransform(2);
		} else {
			listItem[1].gameObject.SetActive (false);
			SetBgTransform (1);
		}
	}

	/// <summary>
	/// Removes the #0 and #1 tags; for example, "a:1#0,b:2#1" becomes "a:1,b:2".
	/// </summary>
	private string DecodeAward (string v) {
		v = v.Replace ("#0", string.Empty);
		v = v.Replace ("#1", string.Empty);
		return v;
	}

	/// <summary>
	/// Height is 130 plus 140 per row, giving 270 for one row and 410 for two.
	/// </summary>
	private void SetBgTransform (int row) {
		Vector2 vector2 = transformBg.sizeDelta;
		vector2.y = 130 + row * 140;
		transformBg.sizeDelta = vector2;
	}
}
