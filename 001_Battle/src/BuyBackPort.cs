/*
 * Holds the player's buy-back records, merged by id from server JSON, and the buy-back item table,
 * loaded from the database on first use. Load accepts an array or a single object and sends each
 * item to AddUserAchieve, which raises onValueChanged for both updates and additions.
 */
using System;
using LitJson;
using System.Collections.Generic;
public class BuyBackPort
{
	private List<User_buyback> queue;      //玩家购买回购数据
	private List<Base_buyback> listBase;   // 回购道具配置表数据

	public BuyBackPort ()
	{
		
	}

	public event Action<User_buyback> onValueChanged;

	~BuyBackPort(){
		onValueChanged = null;
	}

	public void Load(JsonData jsonData){
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				AddUserAchieve (jsonData [i]);
			}
		} else {
			AddUserAchieve (jsonData);
		}
	}

	private void AddUserAchieve(JsonData jsonData)
	{
		// The list is created on the first record, so before any Load UserBuyback returns null.
		if (queue == null) {
			queue = new List<User_buyback> ();
		}
		int t = int.Parse(jsonData ["id"].ToString());
		// A linear scan updates the first entry with a matching id and returns; only an unseen id
		// is appended.
		for(int i=0;i<queue.Count;i++){
			if(queue[i].id == t){
				queue [i].SetData (jsonData);
				if (onValueChanged != null) {
					onValueChanged (queue [i]);
				}
				return;
			}
		}
		queue.Add (new User_buyback (jsonData));
		if (onValueChanged != null) {
			onValueChanged (queue [queue.Count - 1]);
		}
	}

	/// <summary>
	///玩家购买的数据
	/// </summary>
	/// <value>The user buyback.</value>
	public List<User_buyback> UserBuyback{
		get{
			if (queue != null) {
				return queue;
			}
			return null;
		}
	}

	/// <summary>
	///是否有可回购的道具
	/// </summary>
	/// <returns><c>true</c>, if buy back was hased, <c>false</c> otherwise.</returns>
	public bool HasBuyBack(){
		if (queue == null) {
			return false;
		}
		if (queue.Count == 0) {
			return false;
		}
		for (int i = 0; i < queue.Count; i++) {
			// An item counts only if it is not yet taken and not overdue.
			if (queue[i].isGet== false && queue[i].overdue() == false) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// 回购按钮是否显示
	/// </summary>
	/// <returns><c>true</c>, if buy back was hased, <c>false</c> otherwise.</returns>
	public bool isBuyBackBtnShow(){
		if (queue == null) {
			return false;
		}
		if (queue.Count == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	///得到回购道具配置表数据
	/// </summary>
	/// <value>The list base.</value>
	public List<Base_buyback> ListBase{
		get{
			// Cached after the first query; a null result is queried again on the next access.
			if (listBase != null) {
				return listBase;
			}
			listBase = DB.DBManager.I.DBH.SelectDB<Base_buyback> ("base_buyback", "1", string.Empty);
			return listBase;
		}
	}
}
