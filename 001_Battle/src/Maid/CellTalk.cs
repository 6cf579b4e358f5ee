/*
 * Shows a speech bubble with a character head icon and a line of text, then hides it after five
 * seconds through a coroutine. Calls to setData while the bubble is already visible are ignored,
 * except that touchType is still overwritten.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Maid
{
	public class CellTalk : MonoBehaviour 
	{
		[SerializeField]
		private Image img;
		[SerializeField]
		private Text txtTalk;
		
		private Base_maid vo;
		private string talk;
		private int touchType;

		// Use this for initialization
		void Start ()
		{
			
		}
		
		void OnDisable()
		{	
			StopCoroutine(delay());
			this.gameObject.SetActive(false);
		}
		
		public void setData(Base_maid _vo, string _talk, int _touchType)
		{
			touchType = _touchType;
			// touchType is stored before this check, so a skipped call still changes the suffix
			// used by a later updataUI.
			if (this.gameObject.activeSelf) {
				return;
			}
			this.gameObject.SetActive(true);
			vo = _vo;
			talk = _talk;
			updataUI();
		}
		
		private void updataUI()
		{
			string xn = string.Empty;
			// Example: id 12 with touchType 1 loads icon "12F_E"; touch types other than 0 and 1
			// give "12F".
			if (touchType == 0) {
				xn = "_H";
			} else if (touchType == 1) {
				xn = "_E";
			}
			img.sprite = DataPort.func.IconHeadMaid(vo.id + "F" + xn);
			img.SetNativeSize();
			txtTalk.text = talk;
			
			StartCoroutine(delay());
		}
		
		private IEnumerator delay()
		{
			yield return new WaitForSeconds(5);
			this.gameObject.SetActive(false);
		}
		
		void OnDestroy()
		{
			StopCoroutine(delay());
		}
	}
}
