/*
 * Shows an award dialog configured by the TipDialogAwardVO registered for TipDialogAward in
 * UIViewPipeline. OnBeforeEnter must run before OnClose, which closes the UI and then passes the
 * same object to its callback.
 */
using LitJson;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipDialogAward : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI txtTitle;

	[SerializeField]
	private TextMeshProUGUI txtInfo;

	[SerializeField]
	private TextMeshProUGUI txtBtnEnter;

	[SerializeField]
	private CellItemList cellAwardList;

	[SerializeField]
	private RectTransform rtfContent;

	private TipDialogAwardVO tipVo;

	public void OnBeforeEnter()
	{
		this.tipVo = (UIViewPipeline.Get("TipDialogAward", false) as TipDialogAwardVO);
		this.Init();
	}

	private void Init()
	{
		if (!this.tipVo.strTitle.Equals(""))
		{
			this.txtTitle.text = this.tipVo.strTitle;
		}
		if (!this.tipVo.txtInfo.Equals(""))
		{
			this.txtInfo.text = this.tipVo.txtInfo;
		}
		// Fewer than four comma-separated entries, such as "a,b,c", centre the content pivot. An
		// empty title or info leaves the prefab text in place.
		if (this.tipVo.award.Split(new char[]
		{
			','
		}).Length < 4)
		{
			this.rtfContent.pivot = new Vector2(0.5f, 0.5f);
		}
		this.cellAwardList.setData(this.tipVo.award, ',', true, true, true);
	}

	public void OnClose()
	{
		MainController.CloseUI("TipDialogAward", false);
		if (this.tipVo.callBack != null)
		{
			this.tipVo.callBack(this.tipVo);
		}
	}
}
