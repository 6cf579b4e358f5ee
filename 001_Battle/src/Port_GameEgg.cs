/*
 * Caches egg game data received as JSON and builds an EggGameData view for each plan id (pid).
 * LoadBaseData replaces the base entries as a whole. User records and held items are merged by
 * key, and each merged record raises onValueChanged with a fresh view of its plan. LoadRefreshTime
 * stores the refresh value as an int, and Destroy only detaches listeners, leaving the cached data
 * in place.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The egg game of the plan activities: eggs (base_plan_egg), the player's state per plan
/// (user_plan_egg), items held per plan (user_plan_egg_item) and the next refresh time.
/// </summary>
public class Port_GameEgg : IPort
{
	public int refreshTime;
	private List<Base_plan_egg> listBase = new List<Base_plan_egg> ();
	private Dictionary<int, User_plan_egg> userData = new Dictionary<int, User_plan_egg> ();
	private List<User_plan_egg_item> userItems = new List<User_plan_egg_item> ();

	public event Action<EggGameData> onValueChanged;

	public void LoadRefreshTime (JsonData jsonData)
	{
		// int.Parse throws if the JSON value's text is not an integer.
		refreshTime = int.Parse (jsonData.ToString ());
	}

	/// <summary>
	/// Replaced by each reply.
	/// </summary>
	public void LoadBaseData (JsonData jsonData)
	{
		listBase = new List<Base_plan_egg> ();
		// A single object reply is treated as a one-element list; any other JSON kind leaves the
		// list empty.
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				listBase.Add (new Base_plan_egg (jsonData [i]));
			}
		} else if (jsonData.IsObject) {
			listBase.Add (new Base_plan_egg (jsonData));
		}
	}

	public void LoadUserData (JsonData jsonData)
	{
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				AddUserData (jsonData [i]);
			}
		} else {
			AddUserData (jsonData);
		}
	}

	private void AddUserData (JsonData jsonData)
	{
		// pid keys the record. An existing record is updated in place, so the same object stays in
		// the dictionary.
		int pid = (int)jsonData ["pid"];
		if (userData.ContainsKey (pid)) {
			userData [pid].SetData (jsonData);
		} else {
			userData.Add (pid, new User_plan_egg (jsonData));
		}
		// Fires once per record, so an array of 3 records raises 3 events.
		Changed (pid);
	}

	public void LoadUserEggItem (JsonData jsonData)
	{
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				AddUserEggItem (jsonData [i]);
			}
		} else {
			AddUserEggItem (jsonData);
		}
	}

	private void AddUserEggItem (JsonData jsonData)
	{
		User_plan_egg_item item = new User_plan_egg_item (jsonData);
		// An item is identified by pid and itemId together. A new object is parsed first just to
		// read those two keys.
		User_plan_egg_item have = GetUserEggItem (item.pid, item.itemId);
		if (have != null) {
			have.SetData (jsonData);
		} else {
			userItems.Add (item);
		}
		Changed (item.pid);
	}

	private void Changed (int pid)
	{
		if (onValueChanged != null) {
			onValueChanged (GetGameData (pid));
		}
	}

	public User_plan_egg GetUserData (int pid)
	{
		User_plan_egg ue;
		userData.TryGetValue (pid, out ue);
		return ue;
	}

	public User_plan_egg_item GetUserEggItem (int pid, int itemId)
	{
		// Linear search; returns null when no item matches.
		return userItems.Find (d => d.pid == pid && d.itemId == itemId);
	}

	public EggGameData GetGameData (int pid)
	{
		EggGameData data = new EggGameData ();
		data.pid = pid;
		// Base entries are filtered by pid on every call. userData is null when the plan has no
		// record, and costDic gets one num per held itemId of this plan.
		data.ListBaseData = listBase.FindAll (d => d.pid == pid);
		data.userData = GetUserData (pid);
		foreach (User_plan_egg_item item in userItems.FindAll (d => d.pid == pid)) {
			data.costDic [item.itemId] = item.num;
		}
		return data;
	}

	public void Destroy ()
	{
		onValueChanged = null;
	}
}
