using LitJson;

/// <summary>
/// The player's sweep (raid) counter: sweeps left, sweeps bought and the seconds until the next
/// one recovers.
/// </summary>
public class User_Raids
{
	public User_Raids (JsonData data)
	{
		SetData (data);
	}

	public int uid{ get; set; }
	public int raidsNum{ get; set; }
	public int addRaidsNum{ get; set; }
	public int recoveryET{ get; set; }

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		raidsNum = (int)data ["raidsNum"];
		if (data.Keys.Contains ("addRaidsNum")) {
			addRaidsNum = (int)data ["addRaidsNum"];
		}
		if (data.Keys.Contains ("recoveryET")) {
			recoveryET = (int)data ["recoveryET"];
		}
	}
}
