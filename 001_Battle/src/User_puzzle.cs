using LitJson;

/// <summary>
/// The player's puzzle: per piece 0 missing, 1 can be claimed, 2 claimed; isGet 1 once the hero
/// has been summoned.
/// </summary>
public class User_puzzle
{
	public User_puzzle (JsonData data)
	{
		SetData (data);
	}

	public int uid{ get; set; }
	public string[] status{ get; set; }
	public int isGet{ get; set; }

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		string s = data ["status"].ToString ();
		status = string.IsNullOrEmpty (s) ? new string[0] : s.Split (',');
		isGet = (int)data ["isGet"];
	}
}
