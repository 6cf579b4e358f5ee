using LitJson;

/// <summary>
/// The player's secret turntable: draws left (pumpnum) and which positions are drawn (pumppos,
/// "0" not yet).
/// </summary>
public class User_plan_secret_turntable
{
	public User_plan_secret_turntable (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int pumpnum{ get; set; }
	public string pumppos{ get; set; }

	public void SetData (JsonData data)
	{
		id = (int)data ["id"];
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		pumpnum = data.Keys.Contains ("pumpnum") ? (int)data ["pumpnum"] : 0;
		pumppos = data.Keys.Contains ("pumppos") && data ["pumppos"] != null ? data ["pumppos"].ToString () : string.Empty;
	}
}
