/*
 * Fades the attached CanvasGroup in: alpha jumps to 0.3, then an iTween named upBGAlpha raises it
 * to 1 over 0.3 seconds through OnUpdateTween.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class BGAlphaTween : MonoBehaviour
{

	void Start()
	{

	}

	public void TweenAlpha()
	{
		float RealAlpha = 0f;
		// 不要动腰侧的BG
		RealAlpha = 0.3f;
		gameObject.GetComponent<CanvasGroup>().alpha = RealAlpha;

		try
		{
			// Stops any running fade first so repeated calls don't stack two tweens.
			iTween.StopByName("upBGAlpha");
		}
		catch (System.Exception)
		{

		}
		iTween.ValueTo(gameObject, iTween.Hash("from", RealAlpha, "name", "upBGAlpha", "to", 1, "time", 0.3, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
	}


	void OnUpdateTween(float value)
	{
		if (gameObject)
		{
			gameObject.GetComponent<CanvasGroup>().alpha = value;
		}
	}
}
