/*
 * Keeps the player's single puzzle record and the puzzle base table, which is loaded on first use.
 * Load ignores arrays; a single object updates the existing record or creates one, then fires
 * onValueChanged. IsRedTip and GetBaseBuyIndex read from this state.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PuzzlePort
{
	public event System.Action<User_puzzle> onValueChanged;
	/// <summary>
	/// 拼图数据
	/// </summary>
	private User_puzzle queue;
	
	public PuzzlePort()
	{

	}
	
	~PuzzlePort()
	{
		onValueChanged = null;
	}
	
	/// <summary>
	/// 加载用户拼图数据
	/// </summary>
	public void Load(JsonData jsonData)
	{
		if (!jsonData.IsArray)
		{
			AddUserAchieve(jsonData);
		}
	}
	
	private void AddUserAchieve(JsonData jsonData)
	{
		if (queue != null)
		{
			queue.SetData(jsonData);
		}
		else 
		{
			queue = new User_puzzle(jsonData);
		}
		if (onValueChanged != null)
		{
			onValueChanged(queue);
		}
	}
	
	/// <summary>
	/// 获得玩家拼图数据
	/// </summary>
	public User_puzzle UserPuzzle
	{
		get
		{
			if (queue != null)
				return queue;
			return null;
		}
	}

	/// <summary>
	/// 红点
	/// </summary>
	public bool IsRedTip {
		get {
			if(UserPuzzle==null)
				return false;
			// Returns true as soon as any status is "1". Otherwise it returns true only when no
			// status is "0" and isGet is 0, read through DataPort.puzzle. Example: ["2","2"] with
			// isGet 0 gives true; ["2","0"] gives false.
			string[] strs = UserPuzzle.status;
			bool isCan = true;
			for (int i = 0; i < strs.Length; i++)
				if(strs[i].Equals("0"))
					isCan=false;
				else if(strs[i].Equals("1"))
					return true;
			return DataPort.puzzle.UserPuzzle.isGet==0 && isCan;
		}
	}

	/// <summary>
	/// 按序号获得拼图关卡数据
	/// </summary>
	public Base_puzzle GetBaseBuyIndex(int index)
	{
		// index is 0-based and sort is 1-based, so index 0 finds sort 1. The result is null when
		// no row matches.
		int _index = index+1;
		List<Base_puzzle> list = ListBase;
		return list.Find(p => p.sort == _index);
	}
	private List<Base_puzzle> listBase;
	/// <summary>
	/// 关卡数据
	/// </summary>
	public List<Base_puzzle> ListBase
	{
		get
		{
			if (listBase!=null)
				return listBase;
            listBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_puzzle>("base_puzzle", "1", string.Empty);
			return listBase;
		}
	}
}
