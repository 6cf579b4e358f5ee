/*
 * Stores user achievement records by id from server JSON and tracks whether any record has status
 * 1. Load takes an array or a single object and passes each item to AddUserAchieve. That method
 * updates a known id in place and raises onValueChanged, or stores an unknown id silently.
 * isAchieveComplete is set by an update carrying status 1, and after a Load it is recomputed over
 * all records while it is set.
 */
using System;

using System.Collections.Generic;
using LitJson;
public class AchievePort
{
	/// <summary>
	/// 成就增加时发送事件
	/// </summary>
	public event Action<User_achieve> onValueChanged;
	public event Action<bool> onValueChangedMsg;
	private Dictionary<int, User_achieve> queue = new Dictionary<int, User_achieve> ();
	public bool isAchieveComplete;
	/// <summary>
	/// 析构
	/// </summary>
	~AchievePort ()
	{
		onValueChanged = null;
		onValueChangedMsg = null;
	}
	public void Load (JsonData jsonData)
	{
		if (jsonData.IsArray) {
			for (int i = 0;i<jsonData.Count;i++) {
				AddUserAchieve (jsonData [i]);
			}
		} else {
			AddUserAchieve (jsonData);
		}
		// Only a set flag is rechecked, so onValueChangedMsg here reports only a change from true
		// to false, such as when the status-1 record is updated to another status.
		if (isAchieveComplete) {
			checkAchieve ();
			if (!isAchieveComplete && onValueChangedMsg != null) {
				onValueChangedMsg (isAchieveComplete); 
			}
		}
	}

	private void AddUserAchieve (JsonData jsonData)
	{                        
		int t = (int)jsonData ["id"];
		if (queue.ContainsKey (t)) {
			User_achieve u = queue [t];
			u.SetData (jsonData);
			if (onValueChanged != null) {
				onValueChanged (u);
			}
			if (!isAchieveComplete && u.status == 1) {
				isAchieveComplete = true;
				if (onValueChangedMsg != null) {
					onValueChangedMsg (isAchieveComplete); 
				}
			}
		} else {
			// A new id raises no event and does not change isAchieveComplete until the next
			// recheck.
			queue.Add (t, new User_achieve (jsonData));
		}
	}
	public void checkAchieve ()
	{
		isAchieveComplete = false;
		foreach (User_achieve e in queue.Values) {
			if (e.status == 1) {
				isAchieveComplete = true;
				break;
			}
		}
	}
	public User_achieve GetUserAchieve (int id)
	{
		if (queue.ContainsKey (id)) {
			return queue [id];
		}
		return null;
	}

	public User_achieve GetUserAchieveIndex (int index)
	{
		int i = 0;
		foreach (User_achieve e in queue.Values) {
			if (i == index) {
				return e;
			}
			i++;
		}
		return null;
	}
	public List<User_achieve> GetUserAll ()
	{
		List<User_achieve> v = new List<User_achieve> ();
		foreach (User_achieve u in queue.Values) {
			v.Add (u);
		}
		return v;
	}

	public Dictionary<int,User_achieve> GetUserAchieves(){
		return queue;
	}

}
