/*
 * GulfTreasureReNew checks every two seconds whether the chest display's end time has fallen
 * behind the server clock. When it has, it asks the server for Chest.getTime and calls
 * OnActionCall on a non-null reply. GulfTreasureTip only shows the explain text whose eid is 5.
 */
using DB;
using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;


public class GulfTreasureReNew : MonoBehaviour
{	
	bool isToJava;
	int toJavaTime;
	public static LimitGiftReNew instance;
	public Action OnActionCall;
	
	void Start()
	{
		InvokeRepeating("UpdateTime", 0, 2f);
	}
	

	void UpdateTime()
	{
		if(DataPort.user == null || DataPort.chest.userChestShow == null || isToJava)
			return;
		if(MainController.instance == null)
		   return;

		if(DataPort.chest.userChestShow.et < Singleton.Instance.curServerTime)
		{
			toSeverAction();
		}
	}

	void toSeverAction()
	{
		// Allows at most one request per 60 units of curServerTime, and only one request in flight
		// at a time.
		if(Singleton.Instance.curServerTime - toJavaTime < 60)
		   return;
		if(isToJava)
		   return;
		isToJava = true;
		toJavaTime = Singleton.Instance.curServerTime;
		var data = new JsonData();
		SocketController.api("Chest.getTime", data, cbSever, false);
	}


	void cbSever(JsonData p)
	{
		// The flag clears before the null check, so a failed reply still allows a retry once the
		// throttle window has passed.
		isToJava = false;
		if(p == null)
		   return;
		if(OnActionCall != null)
		{
			OnActionCall();
		}
	}

	void OnDestroy()
	{
		if (IsInvoking("UpdateTime"))
		{
			CancelInvoke("UpdateTime");	
		}
	}


	public static void AddCompAction()
	{
		if (instance)
		{
			return;
		}
		Singleton.Instance.gameObject.AddComponent<GulfTreasureReNew>();
	}
	
	
	
}

public class GulfTreasureTip : MonoBehaviour
{
	[SerializeField]Text gulfTxt;
	
	Base_explain baseExplain;
	
	void Start()
	{
		if (baseExplain == null)
		{
			baseExplain = DBManager.I.DBH.SelectFirstDB<Base_explain>("base_explain", "eid = 5");
		}
		UpdateUI();
	}

	void UpdateUI()
	{
		gulfTxt.text = baseExplain.content;
	}
}
