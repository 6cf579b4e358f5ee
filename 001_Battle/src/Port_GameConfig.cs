using System.Collections.Generic;
using DB;
using M;

/// <summary>
/// Game tuning values by name (GameConfigName), read once from the base_game_data table. A
/// row's data holds one or more numbers separated by '|' or ','; index picks one of them.
/// </summary>
public class Port_GameConfig : IPort
{
	private Dictionary<string, string[]> values = null;

	private Dictionary<string, string[]> Values{
		get {
			if (values == null) {
				values = new Dictionary<string, string[]> ();
				List<Base_game_data> list = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_game_data> ("base_game_data", "1");
				foreach (Base_game_data c in list) {
					values [c.name] = (c.data ?? string.Empty).Split ('|', ',');
				}
			}
			return values;
		}
	}

	/// <summary>
	/// The value text at index; an unknown name or index throws, as a missing table value would.
	/// </summary>
	private string GetValue (string name, int index)
	{
		return Values [name] [index];
	}

	public int GetIntValue (string name, int index = 0)
	{
		return int.Parse (GetValue (name, index));
	}

	public float GetFloatValue (string name, int index = 0)
	{
		return float.Parse (GetValue (name, index), System.Globalization.CultureInfo.InvariantCulture);
	}

	public void Destroy ()
	{
		values = null;
	}
}
