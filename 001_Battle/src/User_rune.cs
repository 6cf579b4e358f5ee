/*
 * Holds one rune stack read from LitJson data, where id and uid are optional but runeId and num
 * are read without a check; BaseRune looks up the rune's base data lazily and looks it up again
 * whenever runeId no longer matches the cached entry.
 */
using LitJson;

/// <summary>
/// Runes of one kind in the player's bag.
/// </summary>
public class User_rune
{
	public User_rune (){}

	public User_rune (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int runeId{ get; set; }
	public int num{ get; set; }

	private Base_rune baseRune;
	public Base_rune BaseRune{
		get {
			if (baseRune == null || baseRune.id != runeId) {
				baseRune = DataPort.rune.SelectFirstBase (runeId);
			}
			return baseRune;
		}
	}

	public void SetData (JsonData data)
	{
		if (data.Keys.Contains ("id")) {
			id = (int)data ["id"];
		}
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		runeId = (int)data ["runeId"];
		num = (int)data ["num"];
	}
}
