/*
 * Shows one reusable text tip dialog, loaded from Resources on first use and kept across scene
 * loads. The static Reset overloads wrap their arguments in a TipSimpleVo, create the instance if
 * needed, then set text, alignment and cancel-button visibility and bring it to the front. Cancel
 * hides it, runs the stored callback and schedules destruction TIME_HOLD seconds later; a Reset
 * inside that window reuses the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TipSimple :M.BaseISingleton<TipSimple>
{
	[SerializeField]  TextMeshProUGUI txtContent;
	[SerializeField]  Button btnCancel;
	[SerializeField]  RectTransform dialog;
	[SerializeField]  Image imgWord;
	[SerializeField]  Sprite sprCancel;
	[SerializeField]  Sprite sprEnter;
	[SerializeField] TextMeshProUGUI txtTitle;

	private Action onCancel;
	TipType curType;
	Button transfromBg;

	void _Reset(TipSimpleVo vo)
	{

		curType = TipType.Content;
		onCancel = vo.onCancel;
		txtContent.text = vo.content;
		txtContent.alignment = vo.align;
		btnCancel.gameObject.SetActive(!vo.isHidCancel);
		transform.SetAsLastSibling();
		gameObject.SetActive(true);
		// Stops a Remove scheduled by OnCancel, so a reopened tip is not destroyed while it is
		// visible.
		CancelInvoke("Remove");
	}

	public static void Reset(TipSimpleVo vo)
	{
		if (!IsValid())
		{
            var res=Resources.Load<TipSimple>("common/"+"TipSimple");
            TipSimple prefab =res.GetComponent<TipSimple>();
			prefab = Instantiate(prefab);
			DontDestroyOnLoad(prefab);
		}
		I._Reset(vo);
	}

	public static void Reset(string content)
	{
		Reset(new TipSimpleVo{content = content});
	}

	public static void Reset(string content, Action onCancel)
	{
		Reset(new TipSimpleVo{content = content, onCancel = onCancel});
	}

	public static void Cancel()
	{
		if(IsValid())
		{
			I.OnCancel();
		}
	}

	public static void UnActive()
	{
		if(IsValid())
		{
			I.gameObject.SetActive(false);
		}
	}

	void Remove()
	{
		Destroy(this.gameObject);
	}




	public void OnCancel()
	{
		gameObject.SetActive(false);
		if (onCancel != null)
			onCancel();
		// Remove is invoked by name, so renaming that method silently stops the delayed destroy.
		Invoke("Remove", TIME_HOLD);
	}

	private enum TipType{
		ContentAndAwards,
		Content,
		Awards,
		Error,
	}
	/// <summary>
	/// Seconds a hidden tip waits before it is destroyed.
	/// </summary>
	private const float TIME_HOLD = 60;
}
