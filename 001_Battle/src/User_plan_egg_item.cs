using LitJson;

/// <summary>
/// An egg game item held in one plan (hammers and the like), read from base_plan_egg_item.
/// </summary>
public class User_plan_egg_item
{
	public User_plan_egg_item (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int pid{ get; set; }
	public int itemId{ get; set; }
	public int num{ get; set; }

	private Base_plan_egg_item baseData;
	public Base_plan_egg_item BaseData{
		get {
			if (baseData == null || baseData.id != itemId) {
				baseData = DB.DBManager.I.DBH.GetBaseData<Base_plan_egg_item> (itemId);
			}
			return baseData;
		}
	}

	public void SetData (JsonData data)
	{
		id = data.Keys.Contains ("id") ? (int)data ["id"] : 0;
		uid = data.Keys.Contains ("uid") ? (int)data ["uid"] : 0;
		pid = (int)data ["pid"];
		itemId = (int)data ["itemId"];
		num = (int)data ["num"];
	}
}
