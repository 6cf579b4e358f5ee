/*
 * Holds a single dig-activity record. Load creates it on the first call and refreshes it
 * afterwards, raising onValueChanged each time. Destory clears both the record and the listener.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 描述：副本活动端口
/// </summary>
public class Port_copyActivity_dig
{
	public Action<User_copyActivity_dig> onValueChanged;
	public User_copyActivity_dig userVo;

	public Port_copyActivity_dig()
	{
	}

	#region 副本信息

	public void Load(JsonData jsonData)
	{
		if (userVo != null)
		{
			userVo.setData(jsonData);
		}
		else
		{
			userVo = new User_copyActivity_dig(jsonData);
		}

		if (onValueChanged != null)
		{
			onValueChanged(userVo);
		}
	}

	public void Destory()
	{
		userVo = null;
		onValueChanged = null;
	}

	public bool IsCanBuyExTimes()
	{
		// Extra buys are allowed only while a record exists and its buytimes is below the
		// num_buy_dig limit.
		int maxTimes = DataPort.BaseInit.num_buy_dig;
		if (userVo != null)
		{
			if (userVo.buytimes < maxTimes)
			{
				return true;
			}
		}


		return false;
	}


	#endregion
}
