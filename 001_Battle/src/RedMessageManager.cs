/*
 * Keeps RedMessageData entries and two name-to-int tables, all keyed by string. Init must run
 * before any other method, because it is the only place the dictionaries are created. Calling Init
 * again discards every stored entry.
 */
using System.Collections.Generic;

public class RedMessageManager
{
	public Dictionary<string, RedMessageData> dicRedMessageData;

	public Dictionary<string, int> dicHasRed;

	public Dictionary<string, int> dicOneHasRed;

	public void Init()
	{
		dicRedMessageData = new Dictionary<string, RedMessageData>();
		dicHasRed = new Dictionary<string, int>();
		dicOneHasRed = new Dictionary<string, int>();
	}

	/// <summary>
	/// Type 0 writes into dicHasRed and type 1 into dicOneHasRed. The value overwrites any earlier
	/// one; the add step only creates a missing key first.
	/// </summary>
	public void HandlerNewDic(string name, int value, int type = 0)
	{
		Dictionary<string, int> dictionary = null;
		switch (type)
		{
		case 0:
			dictionary = dicHasRed;
			break;
		case 1:
			dictionary = dicOneHasRed;
			break;
		}
		if (!dictionary.ContainsKey(name))
		{
			dictionary.Add(name, 0);
		}
		dictionary[name] = value;
	}

	public void AddData(string redMessageEvent, RedMessageData data)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent] = data;
		}
		else
		{
			dicRedMessageData.Add(redMessageEvent, data);
		}
	}

	/// <summary>
	/// Calls OnDestroy on the entry before removing it, so its callback is cleared even if other
	/// code still holds the object. False means the key was absent.
	/// </summary>
	public bool Remove(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent].OnDestroy();
			dicRedMessageData.Remove(redMessageEvent);
			return true;
		}
		return false;
	}

	public RedMessageData Find(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			return dicRedMessageData[redMessageEvent];
		}
		return null;
	}

	public void UpdateMessageByName(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent].UpdateData();
		}
	}

	public void OnDestroy()
	{
	}
}
