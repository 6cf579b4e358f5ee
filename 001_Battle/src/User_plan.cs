using LitJson;

/// <summary>
/// The player's state in one plan activity (pid): the amount reached (sum), per reward its claim
/// state (gets) and the plan's own texts (property, info, sumNote).
/// </summary>
public class User_plan
{
	public User_plan (){}

	public User_plan (JsonData data)
	{
		SetData (data);
	}

	public int uid{ get; set; }
	public int pid{ get; set; }
	public int sum{ get; set; }
	public string[] gets{ get; set; }
	public string property{ get; set; }
	public string info{ get; set; }
	public string sumNote{ get; set; }

	private static string Str (JsonData data, string key)
	{
		return data.Keys.Contains (key) && data [key] != null ? data [key].ToString () : string.Empty;
	}

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		pid = (int)data ["pid"];
		sum = data.Keys.Contains ("sum") ? int.Parse (data ["sum"].ToString ()) : 0;
		string g = Str (data, "gets");
		gets = string.IsNullOrEmpty (g) ? new string[0] : g.Split (',');
		property = Str (data, "property");
		info = Str (data, "info");
		sumNote = Str (data, "sumNote");
	}
}
