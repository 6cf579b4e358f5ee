using System;
using System.Collections.Generic;
using DB;
using LitJson;
using M;

/// <summary>
/// The player's gem bag (user_gem), one row per gem id, and the base_gem table.
/// </summary>
public class Port_gem : IPort
{
	private List<Base_gem> listBaseGem = null;
	private Dictionary<int, User_gem> queue = new Dictionary<int, User_gem> ();
	private List<User_gem> queueNotSort = new List<User_gem> ();

	public event Action<User_gem> onValueChanged;

	public List<Base_gem> ListBaseGem{
		get {
			if (listBaseGem == null) {
				listBaseGem = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_gem> ("base_gem", "1");
			}
			return listBaseGem;
		}
	}

	public void Load (JsonData jsonData)
	{
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				AddUserGem (jsonData [i]);
			}
		} else {
			AddUserGem (jsonData);
		}
	}

	/// <summary>
	/// A known gem id updates its row in place; a count of 0 removes it from the bag.
	/// </summary>
	private void AddUserGem (JsonData jsonData)
	{
		int gid = (int)jsonData ["gid"];
		User_gem ug;
		if (queue.ContainsKey (gid)) {
			ug = queue [gid];
			ug.SetData (jsonData);
		} else {
			ug = new User_gem (jsonData);
			queue.Add (gid, ug);
			queueNotSort.Add (ug);
		}
		if (ug.num <= 0) {
			queue.Remove (gid);
			queueNotSort.Remove (ug);
		}
		if (onValueChanged != null) {
			onValueChanged (ug);
		}
	}

	public List<User_gem> GetAllUserGem ()
	{
		return queueNotSort;
	}

	public User_gem GetUserGemByGid (int gid)
	{
		User_gem ug;
		queue.TryGetValue (gid, out ug);
		return ug;
	}

	/// <summary>
	/// A gem that is not in the bag, e.g. one set in an equip.
	/// </summary>
	public User_gem GetNewUserGem (int gid, int num, int uid = 0)
	{
		return new User_gem (uid, gid, num);
	}

	/// <summary>
	/// Gems in the bag whose base type is one of the comma separated types.
	/// </summary>
	public List<User_gem> GetTypeUserGem (string types)
	{
		List<string> listType = new List<string> (string.IsNullOrEmpty (types) ? new string[0] : types.Split (','));
		return queueNotSort.FindAll (d => d.num > 0 && d.BaseGem != null && listType.Contains (d.BaseGem.type.ToString ()));
	}

	/// <summary>
	/// The gems set in the given equips, one entry per gem id with the count added up.
	/// </summary>
	public List<User_gem> GetUserGemByEquips (List<User_equip> equips)
	{
		List<User_gem> list = new List<User_gem> ();
		foreach (User_equip ue in equips) {
			foreach (User_gem g in ue.Gems.Values) {
				User_gem have = list.Find (d => d.gid == g.gid);
				if (have != null) {
					have.num += g.num;
				} else {
					list.Add (g.Copy ());
				}
			}
		}
		return list;
	}

	public void Destroy ()
	{
		onValueChanged = null;
		listBaseGem = null;
		queue.Clear ();
		queueNotSort.Clear ();
	}
}
