/*
 * Reads, writes and deletes PlayerPrefs strings under keys that join a user id with a name in
 * braces; uid 42 and name "x" give "42{x}".
 */
using UnityEngine;

public class RedMessageDataManager
{
	public static string GetFromLocal(string data, int uid = -1)
	{
		// With uid -1 the logged-in user's id is used, and with no user the key keeps -1. The same
		// rule applies in each method.
		int num = -1;
		if (uid == -1 && DataPort.user.GetUser() != null)
		{
			num = DataPort.user.GetUser().uid;
		}
		else
		{
			num = uid;
		}
		return PlayerPrefs.GetString(num + "{" + data + "}", "");
	}

	public static void Save2Local(string name, string data, int uid = -1)
	{
		int num = -1;
		if (uid == -1 && DataPort.user.GetUser() != null)
		{
			num = DataPort.user.GetUser().uid;
		}
		else
		{
			num = uid;
		}
		PlayerPrefs.SetString(num + "{" + name + "}", data);
	}

	public void ClearData(string name, int uid = -1)
	{
		int num = -1;
		if (uid == -1 && DataPort.user.GetUser() != null)
		{
			num = DataPort.user.GetUser().uid;
		}
		else
		{
			num = uid;
		}
		PlayerPrefs.DeleteKey(num + "{" + name + "}");
	}
}
