/*
 * Player fields for a city info tip, with vip and lv kept as strings defaulting to "0" and "1".
 */
using UnityEngine;

public class TipUserInfoCityVo {
	public string uid = string.Empty;
	public string name = string.Empty;
	public string urlPic = string.Empty;
	public string vip = "0";
	public string lv = "1";
}
