/*
 * Holds the player's star-box records from server JSON, keyed by record id, and answers chapter
 * queries against the base_area_starBox table. Load feeds one object or an array through
 * AddUserStarBox, which either merges into an existing record or adds a new one, then raises
 * onValueChange. GetBaseStarByCid reads the static box definitions, and MaxStar depends on that
 * query's ascending star order. GetUserStarBoxByCid searches only records already received through
 * Load.
 */
using GM;
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using M;

public class StarBoxPort : IPort
{
	/// <summary>
	/// Star-box records keyed by the JSON "id"; AddUserStarBox keeps at most one record per id.
	/// </summary>
	Dictionary<int,User_star_box> queue = new Dictionary<int, User_star_box>();
	public StarBoxPort()
	{
	}
	public event Action<User_star_box> onValueChange;
	
	~StarBoxPort(){
		onValueChange = null;
	}
	public  void Load(JsonData jsonData)
	{
		if(jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserStarBox(jsonData[i]);
			}
		}else{
			AddUserStarBox(jsonData);
		}
	}
	void AddUserStarBox(JsonData jsonData){
		// The explicit LitJson cast needs "id" to be stored as an int in the JSON.
		int id = (int)jsonData["id"];
		if(queue.ContainsKey(id)){
			User_star_box items = queue[id];
			items.SetData(jsonData);
			if (onValueChange != null) {
				// An update passes the changed record to listeners.
				onValueChange(items);
			}
		}else{
			queue.Add(id, new User_star_box(jsonData));
			if (onValueChange != null) {
				// A new record is signalled with null, so listeners must treat null as "something
				// was added" and not as a record.
				onValueChange(null);
			}
		}
	}
	/**
	 * 通过关卡ID（cid）和难度（copyType）获取对应的所有宝箱
	 * */
	public  List<Base_area_starBox> GetBaseStarByCid(int chapter = 1,int copyType = 1)// copyType为1时为简单模式关卡，为2时为困难模式
	{
		// The " star ASC" ordering matters, because MaxStar takes the last row as the highest
		// star.
		return DBManager.I.DBH.SelectDB<Base_area_starBox>("base_area_starBox", "cid=" + chapter  + " and copyType=" + copyType, " star ASC");
	}

	public int MaxStar(int chapter,int copyType)
	{
		List<Base_area_starBox> list = GetBaseStarByCid(chapter,copyType);
		// Needs at least one row for the chapter and difficulty; with rows at stars 3, 6 and 9 the
		// last row gives 9.
		Base_area_starBox star = list[list.Count - 1];
		return star.star;
	}

	/**
	 * 通过关卡ID（cid）获取已经领取的宝箱
	 * 需要关卡ID（cid） + 难度(copyType = 1简单, 2难度)
	 * */
	public  User_star_box GetUserStarBoxByCid(int chapter = 1,int copyType = 1) // copyType为1时为简单模式关卡，为2时为困难模式
	{
		User_star_box items = null;
		// There is no break, so with several matches the last one met in dictionary order wins;
		// with no match the result stays null.
		foreach(User_star_box ust in queue.Values)
		{
			if(ust.chapter == chapter && ust.copyType == copyType){
				items = ust;
			}
		}
		return items;
	}
	public void Destroy()
	{
		onValueChange = null;
	}

}
