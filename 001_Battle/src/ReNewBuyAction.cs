/*
 * Watches server time against the day's action windows and asks the server for fresh action data
 * when the current window changes. Awake builds boundary offsets from day start: 5, then each
 * window's timeS+5 and timeE+5. Start runs ReFresh every second. ReFresh finds the interval
 * containing the current server time and records it on the first match. On a later change it calls
 * "ActionGet.getActionData" at most once per 60 seconds, and the reply triggers OnServerCallBack.
 * AddBuyAction attaches an instance to the Singleton object only if none exists.
 */
using GM;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ReNewBuyAction : MonoBehaviour
{
	public static ReNewBuyAction Instance;
	private List<int> listTimerRefresh =  new List<int>();
	public Action OnServerCallBack;
	private int toJavaTime;
	private int currentTimerIndex = -1;
	

	private void Awake()
	{
		Instance = this;
		/*******************购买体力信息从后台获取****************/
		Base_actionGet base_actionGet = new Base_actionGet();
		base_actionGet.property = DataPort.BaseInit.actionPro;
		int len = DataPort.actionGet.userActivityAction.status.Length;
		if (listTimerRefresh != null) listTimerRefresh.Clear();
		for (int i = 0; i < len; i++)
		{
			int timeS = int.Parse( base_actionGet.propertyData[i+""]["timeS"].ToString())+5;
			int timeE = int.Parse( base_actionGet.propertyData[i+""]["timeE"].ToString())+5;
			listTimerRefresh.Add(timeS);
			listTimerRefresh.Add(timeE);
		}
		// The leading 5 makes the span from day start to the first window an interval too. For
		// example, timeS 3600 and timeE 7200 give [5, 3605, 7205].
		listTimerRefresh.Insert(0,5);
	}

	// Start is called before the first frame update
	void Start()
	{
		InvokeRepeating("UpdateTime", 0, 1);
	}

	private void UpdateTime()
	{
		ReFresh();
	}

	public void ReFresh()
	{
		//计算是不是在铲内
		//判断要不要刷新
		//登录服务器获取数据
		try
		{
			if (DataPort.user == null && DataPort.BaseInit == null)
			{
				return;
			}

			int tempTimeByServer = Singleton.Instance.curServerTime;
			int tempTimeDayZero = Singleton.Instance.dayZero;
			int len = listTimerRefresh.Count - 1;

			if (MainController.instance == null)
			{
				return;
			}
			if (len <= 0)
			{
				return;
			}

			for (int i = 0; i < len; i++)
			{
				// Intervals are open at the start and closed at the end, offset by dayZero. With
				// dayZero 0 and the list above, time 3700 matches i = 1.
				if (tempTimeByServer > listTimerRefresh[i] + tempTimeDayZero && tempTimeByServer <= listTimerRefresh[i + 1] + tempTimeDayZero)
				{
					if (currentTimerIndex ==-1)
					{
						currentTimerIndex = i;
						break;
					}
					if (currentTimerIndex != i)
					{
						// Within 60 seconds of the last request it returns without updating
						// currentTimerIndex, so the change is picked up on a later tick.
						if (Singleton.Instance.curServerTime - toJavaTime < 60)
						{
							return;
						}
						toJavaTime = Singleton.Instance.curServerTime;
						SocketController.api("ActionGet.getActionData", new LitJson.JsonData(), serverCallBack);
						currentTimerIndex = i;
					}
				}
			}
		}
		catch
		{
			// Any exception in a tick is logged here and goes no further.
			Debug.Log("baocuo");
		}
	}

	private void serverCallBack(LitJson.JsonData jd)
	{
		if (OnServerCallBack != null)
		{
			OnServerCallBack();
		}
	}

	public static void AddBuyAction()
	{
		if (Instance)
		{
			return;
		}
		Singleton.Instance.gameObject.AddComponent<ReNewBuyAction>();
	}

	void OnDestroy()
	{
		CancelInvoke();
		Instance = null;
		OnServerCallBack = null;
	}
}

public class ActionTimer
{
	public int timeStart;
	public int timeEnd;
	public int isCallServer;
	public bool called;
}
