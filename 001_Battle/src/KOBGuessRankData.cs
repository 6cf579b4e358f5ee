using System.Collections.Generic;
using LitJson;

/// <summary>
/// 王者之战竞猜排名数据
/// </summary>
public class KOBGuessRankData
{
	/// <summary>
	/// 表16强用户列表
	/// </summary>
	public List<FSUserVo> listUsers;

	/// <summary>
	/// 用于暂时记录竞猜的ID，进入界面的时候是上次竞猜的用户
	/// </summary>
	public List<int> listUsersB;

	/// <summary>
	/// 下注的数量，如果用户已经下注，该数量下注的数量，如果用户未下注，该数量为0
	/// </summary>
	public int numBet;

	/// <summary>
	/// 用户状态 0未下注  1已下注
	/// </summary>
	public int flagBet;

	/// <summary>
	/// 用户最低下注数量
	/// </summary>
	public int betMin;

	/// <summary>
	/// 用户最高下注数量
	/// </summary>
	public int betMax;

	/// <summary>
	/// 每次下注增减数量
	/// </summary>
	public int betEach;

	/// <summary>
	/// Every field is required; a missing key or non-numeric value throws and stops the load.
	/// </summary>
	public void SetData(JsonData data)
	{
		int i = 0, n = data["users"].Count;
		listUsers = new List<FSUserVo>();
		for (i = 0; i < n; i++)
		{
			FSUserVo fsUserVo = new FSUserVo();
			fsUserVo.SetData(data["users"][i]);
			listUsers.Add(fsUserVo);
		}

		listUsersB = new List<int>();
		n = data["usersB"].Count;
		for (i = 0; i < n; i++)
		{
			listUsersB.Add(int.Parse(data["usersB"][i].ToString()));
		}

		numBet = int.Parse(data["numBet"].ToString());
		flagBet = int.Parse(data["flagBet"].ToString());
		betMin = int.Parse(data["betMin"].ToString());
		betMax = int.Parse(data["betMax"].ToString());
		betEach = int.Parse(data["betEach"].ToString());
	}
}
