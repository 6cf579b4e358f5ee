/*
 * Shows a crit multiplier label that plays after a delay. TweenTo fills in the MT13 text and hides
 * the label, StartPlayAnim reveals it and starts the Animator, and AnimComp runs the stored
 * callback and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Maid;

namespace Maid
{
	public class MaidTweenCrit : MonoBehaviour
	{
		[SerializeField] TMPro.TextMeshProUGUI txtNum;
		[SerializeField] Animator anim;
		System.Action compCB;

		public void TweenTo(int num, float delayTime, float time, System.Action _compCB)
		{
			compCB = _compCB;
			txtNum.enabled = false;
			anim.enabled = false;
			// The shown value never goes below 2, so num 1 shows 2 and num 5 shows 5.
			int cri = 2;
			if (num <= 2)
				cri = 2;
			else
				cri = num;

			txtNum.text = Language.Get("MT13", cri.ToString());
			Invoke("StartPlayAnim", delayTime);
		}

		void StartPlayAnim()
		{
			txtNum.enabled = true;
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
			CancelInvoke("StartPlayAnim");
			Destroy(this.gameObject);
		}


		void OnDestroy()
		{
			compCB = null;
		}
	}
}
