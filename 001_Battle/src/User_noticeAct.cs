/*
 * Per-user notice setting with an auto flag and a datetime. SetData parses each optional key from
 * its text, so numbers and numeric strings both work.
 */
using System;
using LitJson;

public class User_noticeAct
{
	public User_noticeAct()
	{}

	public User_noticeAct(JsonData data)
	{
		SetData (data);
	}

	public int uid { get; set; }

	public int isAuto { get; set; }

	public int datetime { get; set; }

	public void SetData(JsonData data)
	{
		if (data.Keys.Contains("uid"))
		{
			uid = int.Parse(data["uid"].ToString());
		}

		if (data.Keys.Contains("isAuto"))
		{
			isAuto = int.Parse(data["isAuto"].ToString());
		}

		if (data.Keys.Contains("datetime"))
		{
			datetime = int.Parse(data["datetime"].ToString());
		}
	}
}
