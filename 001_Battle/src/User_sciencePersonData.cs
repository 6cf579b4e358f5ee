/// <summary>
/// The level of one personal technology (a base_science_person row) of a player.
/// </summary>
public class User_sciencePersonData
{
	public User_sciencePersonData (int id, int lv)
	{
		this.id = id;
		this.lv = lv;
	}

	public int id{ get; set; }
	public int lv{ get; set; }

	private Base_science_person baseData;
	public Base_science_person BaseData{
		get {
			if (baseData == null || baseData.id != id) {
				baseData = DataPort.sciencePerson.BaseSciencePerson.Find (d => d.id == id);
			}
			return baseData;
		}
	}
}
