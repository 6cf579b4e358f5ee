using LitJson;

/// <summary>
/// The player's egg game state in one plan: eggs broken (num) and the end of the wait (ET, 0
/// when none).
/// </summary>
public class User_plan_egg
{
	public User_plan_egg (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int pid{ get; set; }
	public int num{ get; set; }
	public int ET{ get; set; }

	public void SetData (JsonData data)
	{
		id = data.Keys.Contains ("id") ? (int)data ["id"] : 0;
		uid = data.Keys.Contains ("uid") ? (int)data ["uid"] : 0;
		pid = (int)data ["pid"];
		num = data.Keys.Contains ("num") ? (int)data ["num"] : 0;
		ET = data.Keys.Contains ("ET") ? (int)data ["ET"] : 0;
	}
}
