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
	public string[] award{ get; set; }

	public void setData (JsonData data)
	{
		id = (int)data ["id"];
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		num = data.Keys.Contains ("num") ? (int)data ["num"] : 0;
		free = data.Keys.Contains ("free") ? (int)data ["free"] : 0;
		areaOld = data.Keys.Contains ("areaOld") ? (int)data ["areaOld"] : 0;
		string a = data.Keys.Contains ("award") && data ["award"] != null ? data ["award"].ToString () : string.Empty;
		award = string.IsNullOrEmpty (a) ? new string[0] : a.Split (',');
	}
}
