using LitJson;

/// <summary>
/// The player's turntable bet in one activity: turns done (num), free turns (free), the last
/// area (areaOld) and the awards per turn (award, '|' separated inside each entry).
/// </summary>
public class User_planBetting
{
	public User_planBetting (JsonData data)
	{
		setData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int num{ get; set; }
	public int free{ get; set; }
	public int areaOld{ get; set; }
	public string[] award{ get; set; } = new string[0];

	public void setData (JsonData data)
	{
		id = (int)data ["id"];
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		if (data.Keys.Contains ("num")) {
			num = (int)data ["num"];
		}
		if (data.Keys.Contains ("free")) {
			free = (int)data ["free"];
		}
		if (data.Keys.Contains ("areaOld")) {
			areaOld = (int)data ["areaOld"];
		}
		if (data.Keys.Contains ("award")) {
			string a = data ["award"] != null ? data ["award"].ToString () : string.Empty;
			award = string.IsNullOrEmpty (a) ? new string[0] : a.Split (',');
		}
	}
}
