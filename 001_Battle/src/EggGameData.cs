using System.Collections.Generic;

/// <summary>
/// Everything the egg game of one plan shows: its eggs (base_plan_egg of the plan), the player's
/// state and the items held, by item id.
/// </summary>
public class EggGameData
{
	public int pid;
	public List<Base_plan_egg> ListBaseData = new List<Base_plan_egg> ();
	public User_plan_egg userData;
	public Dictionary<int, int> costDic = new Dictionary<int, int> ();
}
