/*
 * Tracks activity-copy records, their attempt counts and server-sent opening windows. Load and
 * LoadNum use the same upsert pattern: a dictionary maps an ID to the record's index in its list,
 * existing records are refreshed with setData and new ones are appended, and the matching event
 * fires in both cases. LoadShowTime rebuilds per-type groups of time windows, sorts each group by
 * start time and raises OnTimeShowChange. IsTimeOpen and IsCopyActivityTimeOpen combine the
 * version's open mode with these windows and the server time. GetWeeks turns window start times
 * into a list of weekdays.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 描述：副本活动端口
/// </summary>
public class Port_copyActivity
{
	public Action<User_copyActivity> onValueChanged;
	public Action<User_copyActNum> onValueChangedNum;
	public Action<Dictionary<int, User_copyActivity_showGroup>> OnTimeShowChange;
	/// <summary>
	/// Maps copyID to the record's index in queue; entries are only appended.
	/// </summary>
	private Dictionary<int, int> keys = new Dictionary<int, int>();
	private List<User_copyActivity> queue = new List<User_copyActivity>();

	/// <summary>
	/// A separate index for the count records, keyed by their "id" field, pointing into queueNum.
	/// </summary>
	private Dictionary<int, int> keysNum = new Dictionary<int, int>();
	private List<User_copyActNum> queueNum = new List<User_copyActNum>();
	/// <summary>
	/// Groups of show windows by activity type. Groups are cleared and refilled but never removed.
	/// </summary>
	private Dictionary<int, User_copyActivity_showGroup> dicShow = new Dictionary<int, User_copyActivity_showGroup>();

	public Port_copyActivity()
	{
	}

	~Port_copyActivity()
	{
		onValueChanged = null;
		OnTimeShowChange = null;
	}

	#region 副本信息

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserCopy(jsonData[i]);
			}
		}
		else
		{
			AddUserCopy(jsonData);
		}
	}

	public void LoadShowTime(JsonData jd)
	{
		foreach (var VARIABLE in dicShow.Values)
		{
			// Clearing every group first means a type missing from the new payload keeps an empty
			// group. IsTimeOpen then reports it closed.
			VARIABLE.Clear();
		}

		if (jd.IsArray)
		{
			for (int i = 0; i < jd.Count; i++)
			{
				LoadActivityShowTime(jd[i]);
			}
		}
		else
		{
			LoadActivityShowTime(jd);
		}

		foreach (var VARIABLE in dicShow.Values)
		{
			// Sorting ascending by start time makes GetWeeks list weekdays in time order.
			VARIABLE.listShowGroup.Sort((x, y) => x.st.CompareTo(y.st));
		}

		OnTimeShowChange?.Invoke(dicShow);
	}

	private void LoadActivityShowTime(JsonData jd)
	{
		int type = (int) jd["type"];
		User_copyActivity_showGroup ucsg;
		if (!dicShow.ContainsKey(type))
		{
			ucsg = new User_copyActivity_showGroup();
			dicShow.Add(type, ucsg);
		}
		else
		{
			ucsg = dicShow[type];
		}

		ucsg.AddData(jd);
	}

	private void AddUserCopy(JsonData jsonData)
	{
		int CopyID = (int) jsonData["copyID"];

		// Unlike Port_copy, there is no base table lookup here, so every incoming record is
		// stored.
		if (keys.ContainsKey(CopyID))
		{
			User_copyActivity userVo = queue[keys[CopyID]];
			userVo.setData(jsonData);

			if (onValueChanged != null)
			{
				onValueChanged(userVo);
			}
		}
		else
		{
			keys.Add(CopyID, queue.Count);

			User_copyActivity userVo = new User_copyActivity(jsonData);

			queue.Add(userVo);

			if (onValueChanged != null)
			{
				onValueChanged(userVo);
			}
		}
	}

	public List<User_copyActivity> GetCopyAll()
	{
		return queue;
	}

	public User_copyActivity GetCopyLast()
	{
		if (queue.Count == 0)
		{
			return null;
		}

		// Picks the record with the highest baseData.pass. The scan runs from the end with a
		// strict >, so on a tie the record with the higher index wins. If no pass is above 0,
		// index 0 is returned.
		int maxPass = 0;
		int maxIndex = 0;
		for (int i = queue.Count - 1; i >= 0; i--)
		{
			if (queue[i].baseData.pass > maxPass)
			{
				maxIndex = i;
				maxPass = queue[i].baseData.pass;
			}
		}

		return queue[maxIndex];
	}

	public User_copyActivity GetCopyBuyID(int _cid)
	{
		for (int i = queue.Count - 1; i >= 0; i--)
		{
			User_copyActivity userVo = queue[i];
			if (userVo.copyID == _cid)
			{
				return userVo;
			}
		}

		return null;
	}

	/// <summary>
	/// Collects every record in the chapter, in reverse queue order; the list is empty, never null,
	/// when none match.
	/// </summary>
	public List<User_copyActivity> GetCopyBuyChapterID(int _cid)
	{
		List<User_copyActivity> result = new List<User_copyActivity>();
		for (int i = queue.Count - 1; i >= 0; i--)
		{
			if (queue[i].chapter == _cid)
			{
				result.Add(queue[i]);
			}
		}

		return result;
	}

	///key为副本ID，不是chapterID
	public User_copyActivity GetSection(int section)
	{
		if (keys.ContainsKey(section))
		{
			return queue[keys[section]];
		}

		return null;
	}

	public bool isOpenCopyID(int cid)
	{
		for (int i = 0; i < queue.Count; i++)
		{
			User_copyActivity userVo = queue[i];
			if (userVo.copyID == cid)
			{
				return true;
			}
		}

		return false;
	}

	public bool isOpenChapterID(int cid)
	{
		for (int i = 0; i < queue.Count; i++)
		{
			User_copyActivity userVo = queue[i];
			if (userVo.chapter == cid)
			{
				return true;
			}
		}

		return false;
	}

	public List<FightEnemy> GetEnemysInCopy(Base_copyActivity data)
	{
		List<FightEnemy> listInFight = new List<FightEnemy>();
		List<FightEnemy> listBossInFight = new List<FightEnemy>();
		foreach (FightWave fw in data.fData.jData.listFights[0].listWave)
		{
			foreach (FightEnemy fe in fw.listEnemy)
			{
				//boss
				if (fe.boss == true)
				{
					bool isCha = false;
					for (int i = ((listBossInFight.Count) - 1); i >= 0; i--)
					{
						if (listBossInFight[i].eid == fe.eid)
						{
							isCha = true;
							i = -10000;
						}
					}

					if (isCha == false)
					{
						listBossInFight.Add(fe);
					}
				}
				else
				{
					bool isCha = false;
					for (int i = ((listInFight.Count) - 1); i >= 0; i--)
					{
						if (listInFight[i].eid == fe.eid)
						{
							isCha = true;
							i = -10000;
						}
					}

					if (isCha == false)
					{
						listInFight.Add(fe);
					}
				}
			}
		}

		if (listBossInFight.Count > 0)
		{
			listInFight.AddRange(listBossInFight);
		}

		return listInFight;
	}

	public void GoFightApi(int cid, Action<JsonData> cb)
	{
		JsonData reqData = new JsonData();
		reqData["cid"] = ((JsonData) cid);

		SocketController.api("CopyActivity.goFight", reqData, cb, true);
	}

	#endregion

	#region 副本次数

	public void LoadNum(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserCopyNum(jsonData[i]);
			}
		}
		else
		{
			AddUserCopyNum(jsonData);
		}
	}

	private void AddUserCopyNum(JsonData jsonData)
	{
		int CopyID = (int) jsonData["id"];

		if (keysNum.ContainsKey(CopyID))
		{
			User_copyActNum userVo = queueNum[keysNum[CopyID]];
			userVo.setData(jsonData);

			if (onValueChangedNum != null)
			{
				onValueChangedNum(userVo);
			}
		}
		else
		{
			keysNum.Add(CopyID, queueNum.Count);

			User_copyActNum userVo = new User_copyActNum(jsonData);

			queueNum.Add(userVo);

			if (onValueChangedNum != null)
			{
				onValueChangedNum(userVo);
			}
		}
	}

	public List<User_copyActNum> GetCopyAllNum()
	{
		return queueNum;
	}

	public User_copyActNum GetCopyNumBuyChapter(int _cid)
	{
		// Returns the first count record for the chapter, or null if there is none.
		for (int i = 0; i < queueNum.Count; i++)
		{
			if (queueNum[i].chapter == _cid)
			{
				return queueNum[i];
			}
		}

		return null;
	}

	#endregion

	public bool IsTimeOpen(int type)
	{
		// In Open mode every type is open. In Setting mode a type is open only while the server
		// time lies in [st, et) of one of its windows. For example, with st 100 and et 200, a time
		// of 200 is already closed. Any other mode is closed.
		switch (VersionInit.Instance.versionVo.copyActivityTimeType)
		{
			case VersionEnum.CopyActivityOpenType.Open:
				return true;
			case VersionEnum.CopyActivityOpenType.Setting:
				var ucsg = GetUserCopyActivityShowGroup(type);
				if (ucsg != null)
				{
					int nt = Singleton.Instance.curServerTime;
					for (int i = 0; i < ucsg.listShowGroup.Count; i++)
					{
						if (nt >= ucsg.listShowGroup[i].st && nt < ucsg.listShowGroup[i].et)
						{
							return true;
						}
					}

					return false;
				}
				else
				{
					return false;
				}
			default:
				return false;
		}
	}

	public User_copyActivity_showGroup GetUserCopyActivityShowGroup(int type)
	{
		if (dicShow.ContainsKey(type))
		{
			return dicShow[type];
		}

		return null;
	}

	public bool IsCopyActivityTimeOpen(CopyActivTimeOpenType catoy)
	{
		if (VersionInit.Instance.versionVo.copyActivityTimeType == VersionEnum.CopyActivityOpenType.Open)
		{
			return true;
		}
		else if (VersionInit.Instance.versionVo.copyActivityTimeType == VersionEnum.CopyActivityOpenType.Setting)
		{
			// Maps each activity kind to its show-window type number; Gulf asks the chest port
			// instead.
			switch (catoy)
			{
				case CopyActivTimeOpenType.Gold:
					return IsTimeOpen(3);
				case CopyActivTimeOpenType.Kill:
					return IsTimeOpen(2);
				case CopyActivTimeOpenType.Magic:
					return IsTimeOpen(1);
				case CopyActivTimeOpenType.Boar:
					return IsTimeOpen(4);
				case CopyActivTimeOpenType.Rune:
					return IsTimeOpen(5);
				case CopyActivTimeOpenType.Gulf:
					return (DataPort.chest.IsTimeOpenChest());
			}
		}

		// Modes other than Open and Setting, and kinds not listed in the switch, count as open
		// here, whereas IsTimeOpen returns false for them.
		return true;
	}

	public string GetWeeks(User_copyActivity_showGroup ucsg)
	{
		string weeks = string.Empty;
		if (ucsg != null)
		{
			for (int i = 0; i < ucsg.listShowGroup.Count; i++)
			{
				int tempSt = ucsg.listShowGroup[i].st;
				// Each window start is converted to a DateTime so that its weekday can be named.
				// Both language branches append the same text.
				DateTime temp = Func.GetDateTime(tempSt);
				string week = Func.Week2String(temp.DayOfWeek);
				switch (VersionInit.Instance.versionVo.languageType)
				{
					case VersionEnum.LanguageType.en:
					case VersionEnum.LanguageType.ko:
						weeks = weeks + week + ",";
						break;
					default:
						weeks = weeks + week + ",";
						break;
				}
			}

			// Drops the trailing comma, so "A,B," becomes "A,B". The result is empty when ucsg is
			// null or has no windows.
			if (weeks.Length > 0)
			{
				weeks = weeks.Substring(0, weeks.Length - 1);
			}
		}

		return weeks;
	}
}
