using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar: fillAmount (0 to 1) is shown by the fill image.
/// </summary>
public class UISliderController : MonoBehaviour
{
	[SerializeField]
	private Image imgFill;

	private float amount;

	public float fillAmount
	{
		get { return amount; }
		set
		{
			amount = Mathf.Clamp01(value);
			if (imgFill == null)
			{
				imgFill = GetComponent<Image>();
			}
			if (imgFill != null)
			{
				imgFill.fillAmount = amount;
			}
		}
	}
}
