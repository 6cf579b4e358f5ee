using System;
using System.Collections;
using LitJson;

/// <summary>
/// The player's sign-in record: daily, weekly and monthly signs (counts, claim states per entry
/// and the time of the last sign), VIP extra signs (signNum) and the monthly total boxes
/// (addUpStatus).
/// </summary>
public class User_sign
{
	public User_sign (JsonData data)
	{
		daysStatus = weekStatus = mthStatus = addUpStatus = new string[0];
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int daysSignNum{ get; set; }
	public string[] daysStatus{ get; set; }
	public int daysTime{ get; set; }
	public int weekSignNum{ get; set; }
	public string[] weekStatus{ get; set; }
	public int weekTime{ get; set; }
	public int mthSignNum{ get; set; }
	public string[] mthStatus{ get; set; }
	public int signNum{ get; set; }
	public string[] addUpStatus{ get; set; }

	/// <summary>
	/// The month sign state of a day (1-based): 0 not signed, 1 signed; days past the list are 0.
	/// </summary>
	public int GetStatusDaysBuyMth (int day)
	{
		if (day < 1 || day > mthStatus.Length) {
			return 0;
		}
		return int.Parse (mthStatus [day - 1]);
	}

	/// <summary>
	/// True when a day of this month before today (server time) was not signed and can be made up.
	/// </summary>
	public bool GetHasBuLingBuyMth ()
	{
		int today = DateTimeOffset.FromUnixTimeSeconds (Singleton.Instance.curServerTime).ToLocalTime ().Day;
		for (int day = 1; day < today; day++) {
			if (GetStatusDaysBuyMth (day) == 0) {
				return true;
			}
		}
		return false;
	}

	private static int Int (JsonData data, string key)
	{
		return data [key] != null ? int.Parse (data [key].ToString ()) : 0;
	}

	private static string[] Arr (JsonData data, string key)
	{
		string s = data [key] != null ? data [key].ToString () : string.Empty;
		return string.IsNullOrEmpty (s) ? new string[0] : s.Split (',');
	}

	public void SetData (JsonData data)
	{
		IDictionary jsonDictionary = data;
		id = (int)data ["id"];
		if (jsonDictionary.Contains ("uid")) uid = Int (data, "uid");
		if (jsonDictionary.Contains ("daysSignNum")) daysSignNum = Int (data, "daysSignNum");
		if (jsonDictionary.Contains ("daysStatus")) daysStatus = Arr (data, "daysStatus");
		if (jsonDictionary.Contains ("daysTime")) daysTime = Int (data, "daysTime");
		if (jsonDictionary.Contains ("weekSignNum")) weekSignNum = Int (data, "weekSignNum");
		if (jsonDictionary.Contains ("weekStatus")) weekStatus = Arr (data, "weekStatus");
		if (jsonDictionary.Contains ("weekTime")) weekTime = Int (data, "weekTime");
		if (jsonDictionary.Contains ("mthSignNum")) mthSignNum = Int (data, "mthSignNum");
		if (jsonDictionary.Contains ("mthStatus")) mthStatus = Arr (data, "mthStatus");
		if (jsonDictionary.Contains ("signNum")) signNum = Int (data, "signNum");
		if (jsonDictionary.Contains ("addUpStatus")) addUpStatus = Arr (data, "addUpStatus");
	}
}
