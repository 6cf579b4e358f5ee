/*
 * A Text subclass that blanks its current text on TweenTo and restores it, with the Animator
 * enabled, after the delay. AnimComp then runs the stored callback and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Maid;

namespace Maid
{
	public class MaidTweenTxt : Text
	{
		Animator anim;
		System.Action compCB;
		string t_txt = string.Empty;

		public void TweenTo(float delayTime, float timeNum, float endY, System.Action _compCB)
		{
			compCB = _compCB;
			anim = this.gameObject.GetComponent<Animator>();
			anim.enabled = false;
			t_txt = this.text;
			this.text = string.Empty;
			Invoke("StartPlayAnim", delayTime);
		}

		void StartPlayAnim()
		{
			this.text = t_txt;
			anim.enabled = true;
		}

		public void AnimComp()
		{
			if (compCB != null)
			{
				compCB();
			}
			Destroy(this.gameObject);
		}

		void onStart()
		{
			if (this.transform)
			{
				this.transform.SetSiblingIndex(this.transform.parent.GetSiblingIndex());
			}
		}

		void moveToEnd()
		{
			Destroy(this.gameObject);
		}

		protected override void OnDestroy()
		{
			compCB = null;
			// Cancelling the pending StartPlayAnim here covers every destroy path, including
			// moveToEnd and AnimComp.
			CancelInvoke("StartPlayAnim");
			base.OnDestroy();
		}
	}
}
