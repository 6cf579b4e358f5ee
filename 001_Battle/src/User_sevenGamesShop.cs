using LitJson;

/// <summary>
/// How many times the player bought one seven-day shop item (sid).
/// </summary>
public class User_sevenGamesShop
{
	public User_sevenGamesShop (JsonData data)
	{
		SetData (data);
	}

	public int uid{ get; set; }
	public int sid{ get; set; }
	public int cur{ get; set; }

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		sid = (int)data ["sid"];
		cur = (int)data ["cur"];
	}
}
