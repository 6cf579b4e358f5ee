/*
 * Shows a quality mark each time Quality is set. UpdateUI hides every mark, then shows the ssr
 * object for 4 or the sssr object for 5. Any other index picks that entry of qualityIconSpr for
 * the icon, shown at native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityImage : MonoBehaviour
{
	[SerializeField] private Sprite[] qualityIconSpr;
	
	[SerializeField] private Image qualityIcon;
	
	[SerializeField] private GameObject ssr;
	
	[SerializeField] private GameObject sssr;
	
	private int qualityIndex = -1;

	public int Quality
	{
		set
		{
			qualityIndex = value;
			UpdateUI();
		}
	}
	
	private void UpdateUI()
	{
		qualityIcon.gameObject.SetActive(false);
		ssr.SetActive(false);
		sssr.SetActive(false);
		
		// -1 is the starting value, and it leaves all marks hidden.
		if (qualityIndex == -1)
		{
			return;
		}
		
		switch (qualityIndex)
		{
			case 4:
				ssr.SetActive(true);
				break;
			case 5:
				sssr.SetActive(true);
				break;
			default:
				qualityIcon.gameObject.SetActive(true);
				qualityIcon.sprite = qualityIconSpr[qualityIndex];
				qualityIcon.SetNativeSize();
				break;
		}
	}
}
