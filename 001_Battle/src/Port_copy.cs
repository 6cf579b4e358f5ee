/*
 * Keeps the player's copy records received as JSON and answers progress queries over them. Load
 * accepts one object or an array. Each record is checked against base_copy, then either updated in
 * place or appended, with keys mapping the copy ID to its index in queue, and onValueChanged fires
 * for each stored record. The queries scan queue by chapter and copy type to find stars, open
 * state, completion and the furthest copy, and some also query base_copy. GoFightApi sends the
 * fight-start request over the socket.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Port_copy
{
	public Action<User_copy> onValueChanged;
	/// <summary>
	/// Maps a copy ID to that record's index in queue. Entries are only ever appended, so a stored
	/// index stays valid.
	/// </summary>
	private Dictionary<int, int> keys = new Dictionary<int, int>();
	private List<User_copy> queue = new List<User_copy>();

	// 儲存副本表
	private List<Base_copy> listBaseCopy;

	public Port_copy()
	{
	}

	~Port_copy()
	{
		onValueChanged = null;
	}

	public List<Base_copy> ListBaseCopy
	{
		get
		{
			if (listBaseCopy == null)
			{
				// Loaded on first access and cached for the life of the port.
				listBaseCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_copy>("base_copy", "1", string.Empty);
			}

			return listBaseCopy;
		}
	}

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

	private void AddUserCopy(JsonData jsonData)
	{
		int CopyID = (int) jsonData["copyID"];

		// A record whose copyID has no base_copy row is dropped without raising onValueChanged.
		Base_copy BaseCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + CopyID, string.Empty);
		if (BaseCopy == null)
		{
			return;
		}

		if (keys.ContainsKey(CopyID))
		{
			// Updating the existing object in place means references already handed out by
			// GetSection or GetCopyAll see the new data.
			User_copy userVo = queue[keys[CopyID]];
			userVo.setData(jsonData);

			if (onValueChanged != null)
			{
				onValueChanged(userVo);
			}
		}
		else
		{
			// queue.Count is read before the Add, so it equals the index the new record is about
			// to take.
			keys.Add(CopyID, queue.Count);

			User_copy userVo = new User_copy(jsonData);

			queue.Add(userVo);

			if (onValueChanged != null)
			{
				onValueChanged(userVo);
			}
		}
	}

	public List<User_copy> GetCopyAll()
	{
		return queue;
	}

	/// <summary>
	/// Sums starNum over the records whose base row has this part and type; records with no
	/// baseData are skipped.
	/// </summary>
	public int GetAllStar(int partID, int copyType)
	{
		int allStar = 0;

		User_copy item;
		int i = 0;
		for (i = 0; i < queue.Count; i++)
		{
			item = queue[i];
			if (item.baseData != null && item.baseData.part == partID && item.baseData.type == copyType)
			{
				allStar += item.starNum;
			}
		}

		return allStar;
	}

	public User_copy GetCopyBuyID(int _cid)
	{
		// A linear scan from the end by copyID; it gives the same record as GetSection, which uses
		// the keys index instead.
		for (int i = queue.Count - 1; i >= 0; i--)

		{
			User_copy userVo = queue[i];
			if (userVo.copyID == _cid)
			{
				return userVo;
			}
		}

		return null;
	}

	///key为副本ID，不是chapterID
	public User_copy GetSection(int section)
	{
		if (keys.ContainsKey(section))
		{
			return queue[keys[section]];
		}

		return null;
	}

	public void OpenQuickCopy(string cid)
	{
	}

	public bool isOpenCopyID(int cid)
	{
		for (int i = 0; i < queue.Count; i++)
		{
			User_copy userVo = queue[i];
			if (userVo.copyID == cid)
			{
				return true;
			}
		}

		return false;
	}

	public bool isOpenChapterID(int cid, int copyType = 1)
	{
		for (int i = 0; i < queue.Count; i++)
		{
			User_copy userVo = queue[i];
			if (userVo.chapter == cid && userVo.copyType == copyType)
			{
				return true;
			}
		}

		return false;
	}

	///副本是否通关
	public bool isPassChapterID(int chapter, int copyType = 1)
	{
		// Compares the chapter's base rows with the player's records. Fewer records than rows
		// gives false. Equal counts give false if any matching record has isPass 0. More records
		// than rows gives true. Example: 5 rows and 5 records, one of them with isPass 0, gives
		// false.
		List<Base_copy> baseCopyList =
			M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_copy>("base_copy", "part=" + chapter + " and type=" + copyType, string.Empty);

		List<User_copy> passCopyList =
			queue.FindAll(delegate(User_copy p) { return p.chapter == chapter && p.copyType == copyType; });
		if (passCopyList != null)
		{
			if (baseCopyList.Count > passCopyList.Count)
			{
				return false;
			}
			else if (baseCopyList.Count == passCopyList.Count)
			{
				for (int i = 0; i < queue.Count; i++)
				{
					User_copy userVo = queue[i];
					if (userVo.chapter == chapter && userVo.copyType == copyType && userVo.isPass == 0)
					{
						return false;
					}
				}
			}
		}
		else
		{
			return false;
		}

		return true;
	}

	///通关最新的副本
	public User_copy getLastCopy(int copyType, bool isComplete = false)
	{
		// Keeps the record with the highest chapter, and within the same chapter the highest
		// baseData.pass. For example, (chapter 2, pass 3) loses to (chapter 3, pass 1). With
		// isComplete set, only records with isPass 1 count. Returns null when nothing matches.
		User_copy lastCopy = null;
		for (int i = 0; i < queue.Count; i++)
		{
			if (queue[i].copyType == copyType)
			{
				if (!isComplete || (isComplete && queue[i].isPass == 1))
				{
					if (lastCopy == null || (lastCopy != null
					                         && (lastCopy.chapter < queue[i].chapter
					                             || (lastCopy.chapter == queue[i].chapter
					                                 && lastCopy.baseData.pass < queue[i].baseData.pass))))
					{
						lastCopy = queue[i];
					}
				}
			}
		}

		return lastCopy;
	}

	///通关最新的副本 没拉去到副本返回null
	public User_copy getLastCopyB(int copyType, bool isComplete = false)
	{
		User_copy lastCopy = null;
		for (int i = 0; i < queue.Count; i++)
		{
			if (queue[i].copyType == copyType)
			{
				if (!isComplete || (isComplete && queue[i].isPass == 1))
				{
					if (lastCopy == null || (lastCopy != null
					                         && (lastCopy.chapter < queue[i].chapter
					                             || (lastCopy.chapter == queue[i].chapter
					                                 && lastCopy.baseData.pass < queue[i].baseData.pass))))
					{
						// Same ranking as getLastCopy, but a better candidate is taken only if its
						// openLv is at most the user's current level; otherwise the previous best
						// stays.
						if (queue[i].baseData.openLv <= DataPort.user.data.lv)
						{
							lastCopy = queue[i];
						}
					}
				}
			}
		}

		return lastCopy;
	}

	public bool isPassAll(int chapter, int type = 1)
	{
		// Because of "order by pass desc", the first row is the chapter's final pass. The chapter
		// counts as done if any passed record reaches that pass.
		Base_copy bcVoLast = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copy>("base_copy",
			"part=" + chapter + " and type=" + type + " order by pass desc", string.Empty);

		int len = queue.Count - 1;
		for (int i = len; i >= 0; i--)
		{
			User_copy userVo = queue[i];
			if (userVo.chapter == chapter && userVo.copyType == type && userVo.isPass == 1 &&
			    userVo.baseData.pass >= bcVoLast.pass)
			{
				return true;
			}
		}

		return false;
	}

	public List<FightEnemy> GetEnemysInCopy(Base_copy data)
	{
		List<FightEnemy> listInFight = new List<FightEnemy>();
		List<FightEnemy> listBossInFight = new List<FightEnemy>();
		// Reads only the first fight's waves. Enemies are de-duplicated by eid separately for
		// regular and boss lists, and the first occurrence is kept.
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
							// Setting i far below zero ends the search loop right after the first
							// match.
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

		// Bosses are appended after all regular enemies, so they always come last in the result.
		if (listBossInFight.Count > 0)
		{
			listInFight.AddRange(listBossInFight);
		}

		return listInFight;
	}

	#region api

	/// <summary>
	/// 副本战斗前调用，服务器记录进入战斗状态
	/// </summary>
	/// <param name="cid">副本ID</param>
	/// <param name="cb">回调</param>
	public void GoFightApi(int cid, Action<JsonData> cb)
	{
		JsonData reqData = new JsonData();
		// The request body carries only the copy ID under "cid"; the callback receives the
		// server's JsonData reply.
		reqData["cid"] = ((JsonData) cid);

		SocketController.api("Copy.goFight", reqData, cb, true);
	}

	/// <summary>
	/// 判断这个副本是不是副本章节中的最后一个
	/// </summary>
	/// <param name="cid">副本ID</param>
	public bool IsLastInPart(int cid)
	{
		Base_copy currData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + cid, string.Empty);
		// A nextPass of 0 means no copy follows, so this one is last. Otherwise it is last only if
		// the next copy belongs to a different part.
		if (currData.nextPass == 0)
		{
			return true;
		}

		Base_copy nextData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + currData.nextPass, string.Empty);
		if (nextData.part != currData.part)
		{
			return true;
		}

		return false;
	}

	#endregion
}
