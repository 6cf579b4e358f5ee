using LitJson;

/// <summary>
/// The player's progress in one seven-day task (sid): per entry the amount reached (sum) and
/// the claim state (gets: 0 not reached, 1 can be claimed, 2 claimed).
/// </summary>
public class User_seven
{
	public User_seven (JsonData data)
	{
		SetData (data);
	}

	public int uid{ get; set; }
	public int sid{ get; set; }
	public string[] sum{ get; set; }
	public string[] gets{ get; set; }

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		sid = (int)data ["sid"];
		sum = data ["sum"].ToString ().Split (',');
		gets = data ["gets"].ToString ().Split (',');
	}
}
