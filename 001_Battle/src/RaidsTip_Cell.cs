/*
 * Shows one shortfall line and its price inside RaidsTip.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidsTip_Cell : MonoBehaviour {
	[SerializeField] private LanguageLabel txt_info;
	[SerializeField] private Text txt_money;

	public void setData(string _info, int _money){
		txt_info.text = _info;
		txt_money.text = _money.ToString();
	}

}
