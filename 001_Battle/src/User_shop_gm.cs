using LitJson;

/// <summary>
/// How many more times the player may buy one GM shop item (surplus).
/// </summary>
public class User_shop_gm
{
	public int id{ get; set; }
	public int uid{ get; set; }
	public int gmid{ get; set; }
	public int surplus{ get; set; }

	private Base_Shop_GM baseData;
	public Base_Shop_GM BaseData{
		get {
			if (baseData == null || baseData.id != gmid) {
				baseData = DataPort.exchange.shopGM.ListBaseShopGM.Find (d => d.id == gmid);
			}
			return baseData;
		}
	}

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("id")) {
			id = (int)data ["id"];
		}
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		gmid = (int)data ["gmid"];
		surplus = (int)data ["surplus"];
	}
}
